/*
 * Tests the ODM's local data layer on a temporary store built by StoreHelper. A saved domain
 * reloads with its readers and blobs only under its password, and a wrong password or a flipped
 * byte in a blob fails the integrity check. The password check accepts anything while the store is
 * empty. AesAndHmacEncryption round-trips both bytes and strings, and SecureDataStorage hands out
 * blobs by reader address and file type. TestResultManager persists results and reloads the latest
 * ten.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DaldaLia.M5.AesEncryption;
using DaldaLia.M5.ODM.InternalDeviceTest;
using DaldaLia.M5.ODM.LocalData;
using Xunit;

namespace ODM.Tests
{
    public class LocalStoreTests
    {
        [Fact]
        public void A_saved_domain_unlocks_with_its_password_and_gives_back_its_readers_and_blobs()
        {
            using (var store = new StoreHelper())
            {
                // SaveDomain stores one reader at address 1 whose blobs come from
                // StoreHelper.Blob, so the loaded blobs can be compared with freshly built ones.
                var saved = store.SaveDomain("hemligt");
                store.Repository.SetSelectedDomain(saved.ObjectKey);

                var loaded = store.Repository.LoadDomains(StoreHelper.Password("hemligt")).Single();
                var reader = loaded.DeviceDataInfos.Single();

                // The expected key joins the server name, system name and domain id that
                // SaveDomain sets: srv, sys and 3.
                Assert.Equal("srv_sys_3", loaded.ObjectKey);
                Assert.Equal("Kontor", loaded.DomainName);
                Assert.Equal(saved.ObjectKey, store.Repository.GetSelectedDomain());
                Assert.Equal((ushort)1, reader.DeviceAddress);
                Assert.Equal("Mif800", reader.Type);
                Assert.Equal("Dörr 1", reader.DeviceName);
                Assert.Equal(StoreHelper.Blob(2, 70), reader.DeploymentData);
                Assert.Equal(StoreHelper.Blob(5, 33), reader.FactoryResetData);
                // The saved reader carries no log data, so it comes back null rather than as an
                // empty array.
                Assert.Null(reader.LogData);
                Assert.False(store.Repository.IsAllEmpty());
                // Saving also writes the domain settings file into a RaODM-files subfolder of the
                // settings directory.
                Assert.True(File.Exists(Path.Combine(store.Folder, "RaODM-files", "DomainSettings.xml")));
            }
        }

        [Fact]
        public void The_store_is_refused_with_a_wrong_password_or_a_changed_blob()
        {
            using (var store = new StoreHelper())
            {
                var saved = store.SaveDomain("hemligt");
                // A wrong password makes VerifyDataIntegrity return false, while LoadDomains
                // throws; Assert.Throws demands the exact Exception type, not a subclass.
                Assert.False(store.Repository.VerifyDataIntegrity(StoreHelper.Password("fel!")));
                Assert.Throws<Exception>(() => store.Repository.LoadDomains(StoreHelper.Password("fel!")));

                var blob = Path.Combine(store.Repository.DomainPath(saved), "UpdateBlob-1.blob");
                var bytes = File.ReadAllBytes(blob);
                // Flipping all eight bits of the middle byte must fail the check even under the
                // right password.
                bytes[bytes.Length / 2] ^= 0xFF;
                File.WriteAllBytes(blob, bytes);
                Assert.False(store.Repository.VerifyDataIntegrity(StoreHelper.Password("hemligt")));
            }
        }

        [Fact]
        public void The_password_prompt_takes_any_password_for_a_new_store_and_only_its_own_for_a_stored_one()
        {
            using (var store = new StoreHelper())
            {
                var storage = new DataStorageFactory(store.Repository);
                // With nothing stored yet there is nothing to compare against, so any password
                // passes.
                Assert.True(storage.CheckPassword(StoreHelper.Password("nytt")));

                store.SaveDomain("hemligt");
                Assert.False(storage.CheckPassword(StoreHelper.Password("fel!")));
                Assert.True(storage.CheckPassword(StoreHelper.Password("hemligt")));
                // A refused password leaves the store intact, and it still loads with the right
                // one.
                Assert.Equal("Kontor", store.Repository.LoadDomains(StoreHelper.Password("hemligt")).Single().DomainName);
            }
        }

        [Fact]
        public void Encrypted_files_read_back_only_with_their_password()
        {
            var encryption = new AesAndHmacEncryption();
            var data = Encoding.ASCII.GetBytes("RaODM0123456789abcdef");
            var cipher = encryption.Encrypt(data, StoreHelper.Password("1234"));

            // The first 32 bytes are skipped; after them the ciphertext must not repeat the
            // plaintext.
            Assert.False(cipher.Skip(32).Take(data.Length).SequenceEqual(data));
            Assert.Equal(data, encryption.Decrypt(cipher, StoreHelper.Password("1234")));
            // Byte decryption with a wrong password throws DecryptionFailedException, while the
            // string overload below returns null instead.
            Assert.Throws<DecryptionFailedException>(() => encryption.Decrypt(cipher, StoreHelper.Password("4321")));
            Assert.Equal("<dataInfo/>", encryption.Decrypt(encryption.Encrypt("<dataInfo/>", StoreHelper.Password("1234")), StoreHelper.Password("1234")));
            Assert.Null(encryption.Decrypt(encryption.Encrypt("<dataInfo/>", StoreHelper.Password("1234")), StoreHelper.Password("12345")));
        }

        [Fact]
        public void The_test_modes_read_the_blobs_of_address_1_from_the_store_locked_with_1234()
        {
            using (var store = new StoreHelper())
            {
                // The domain is saved under 1234 because the test modes read the store with that
                // password.
                store.SaveDomain("1234");
                var storage = new SecureDataStorage(StoreHelper.Logger, store.Configuration, store.Encryption, store.Repository);

                Assert.Equal(StoreHelper.Blob(2, 70), storage.GetData(StoreHelper.Password("1234"), 1, OdmFileType.DeploymentBlob));
                Assert.Equal(StoreHelper.Blob(1, 40), storage.GetData(StoreHelper.Password("1234"), 1, OdmFileType.IdentifyBlob));
                // No reader is stored at address 2, so the lookup returns null instead of
                // throwing.
                Assert.Null(storage.GetData(StoreHelper.Password("1234"), 2, OdmFileType.DeploymentBlob));
            }
        }

        [Fact]
        public void Test_results_are_kept_with_their_steps_and_errors_and_the_last_ten_are_listed()
        {
            using (var store = new StoreHelper())
            {
                var manager = new TestResultManager(store.Configuration, StoreHelper.Logger);
                // Eleven results are added so that the oldest one falls outside the latest ten.
                for (var i = 0; i < 11; i++)
                {
                    var item = new TestItem("reader-" + i)
                    {
                        DeploymentStatus = TestStatus.Passed,
                        ManualTestStatus = TestStatus.Passed,
                        AutomaticTestStatus = i == 10 ? TestStatus.Failed : TestStatus.Passed,
                        ResetStatus = TestStatus.Passed
                    };
                    // Only the last item fails, and it carries one error text, so both its status
                    // and its errors can be checked after the reload.
                    if (i == 10)
                    {
                        item.TestErrors.Add("Enheten har tappat tiden");
                    }
                    Assert.True(manager.AddTestResult(item));
                }

                // A fresh manager has to read the results from disk, which shows they were
                // persisted rather than kept in memory.
                var results = new TestResultManager(store.Configuration, StoreHelper.Logger).Load10LatestResult();

                Assert.Equal(10, results.Count);
                // Results come back oldest first: reader-0 is dropped, reader-1 heads the list and
                // reader-10 ends it.
                Assert.Equal("reader-1", results.First().DevicePath);
                Assert.True(results.First().Passed);
                var last = results.Last();
                Assert.Equal("reader-10", last.DevicePath);
                // A single failed step, the automatic test, is enough to make Passed false.
                Assert.False(last.Passed);
                Assert.Equal(TestStatus.Failed, last.AutomaticTestStatus);
                Assert.Equal("Enheten har tappat tiden", last.TestErrors.Single());
            }
        }
    }
}
