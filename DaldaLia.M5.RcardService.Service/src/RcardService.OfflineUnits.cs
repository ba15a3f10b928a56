/*
 * Builds the encrypted binary blobs sent to offline units of two device generations and takes in
 * the encrypted log data they return. GetOfflineUnitBinaryData loads the unit and uses its Type to
 * pick either the Gen1 or the Gen2 builders for identification, factory reset, log request,
 * optional deployment and update data. It then maps warning and COM error codes to response error
 * codes. SetOfflineUnitBinaryLogData decrypts an uploaded log, trims it, unpacks it and stores it.
 * Gen1 blobs use the domain key parsed from a comma-separated string, while Gen2 blobs use
 * per-unit keys from a 160-byte table of ten 16-byte keys. Most packets are 32-byte frames whose
 * first four bytes hold a CRC32 computed while those bytes are zero, encrypted with AES-CBC, zero
 * padding and the shared _iv.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using System.Xml.Linq;
using AutoMapper;
using DaldaLia.M5.AesEncryption;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardService.Messages.OfflineUnits;
using SystemResources;
using DaldaLia.M5.BusinessObjects.Enum;
using System.Security.Cryptography;

#endregion

namespace DaldaLia.M5.RcardService.Service
{
    public partial class RcardService : IAlarmService, IEventService, IRcardService, IRControlService, IGeneralService,
                                IAttendanceService, IDrawingService, IRaSystemService, IUnitService, IVideoSystemService,
                                IOfflineUnitService, IAdminBinService, IDatabaseService, IElsWebAdminService, IDisposable
    {
        /// <summary>
        /// A request that fails validation is returned as ValidateRequest left it. Otherwise the
        /// response carries either the built blobs or the error code and flags set by the switch
        /// and catch blocks below.
        /// </summary>
        public OfflineUnitBinaryDataResponse GetOfflineUnitBinaryData(OfflineUnitBinaryDataRequest request)
        {
            OfflineUnitBinaryDataResponse response = new OfflineUnitBinaryDataResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                string sync;
                // The unit is loaded first because its Type selects every builder that follows.
                OfflineUnit offlineUnit = _offlineUnitDao.GetUnitById(_rcardSystemDao.RaSystemConnection, request.OfflineUnitId);

                // These defaults describe success. The warning switch and the catch blocks
                // overwrite them on the other paths.
                response.IsDeviceConfigValid = true;
                response.ErrorCode = 0;

                // Types other than the two generations return a failure response here, before any
                // deployment or update data is built.
                if (offlineUnit.Type == OfflineUnitType.OT_NT_9680) // "Gen1" device version
                {
                    response.IdentificationData = CreateIdentificationData(offlineUnit);
                    response.FactoryResetRequest = CreateFactoryResetRequestBlob();
                    response.LogDataRequest = CreateLogRequestBlob(offlineUnit);
                }
                else if (offlineUnit.Type == OfflineUnitType.OT_NT_9780) // "Gen2" device version
                {
                    response.IdentificationData = CreateIdentificationDataGen2(offlineUnit);
                    response.FactoryResetRequest = CreateFactoryResetRequestBlobGen2(offlineUnit);
                    response.LogDataRequest = CreateLogRequestBlobGen2(offlineUnit);
                }
                else
                {
                    return CreateFailureResponse(response, $"Unit type {offlineUnit.Type} is no offline unit");
                }

                // Passed by ref into the update builder, which takes it from GetOfflineUpdateData.
                // A non-zero value is mapped after the builders run.
                int warning = 0;

                if (request.IncludeDeploymentData)
                {
                    // Only the raw key string is checked for emptiness here. GetDomainKey parses
                    // it later and throws if it is malformed.
                    if (_domainDao.GetDomainKeyById(_rcardSystemDao.RaSystemConnection, request.DomainId).Length == 0)
                    {
                        return CreateFailureResponse(response, "No domain key exists for the domain. Domain configuration is neccessary");
                    }

                    // Only Gen1 and Gen2 units get this far, so the else branch serves Gen2.
                    if (offlineUnit.Type == OfflineUnitType.OT_NT_9680) // "Gen1" device version
                    {
                        response.DeploymentData = CreateDeploymentData(offlineUnit);
                    }
                    else
                    {
                        response.DeploymentData = CreateDeploymentDataGen2(offlineUnit);
                    }
                }

                if (offlineUnit.Type == OfflineUnitType.OT_NT_9680) // "Gen1" device version
                {
                    // sync comes from GetOfflineUpdateData and is returned as SyncStamp.
                    // SetOfflineUnitBinaryLogData later passes a request.SyncStamp on to
                    // SetOfflineLogData.
                    response.UpdateData = CreateUpdateData(offlineUnit, out sync, ref warning);
                    response.SyncStamp = sync;
                }
                else // "Gen2" device version
                {
                    response.UpdateData = CreateUpdateDataGen2(offlineUnit, out sync, ref warning);
                    response.SyncStamp = sync;
                }

                if (warning != 0)
                {
                    // Three known warnings map to error codes -4, -5 and -6 while the config stays
                    // valid. Any other non-zero warning has no case, so ErrorCode stays 0.
                    switch (warning)
                    {
                        case -1610346425: // invalid keyswitch
                            response.IsDeviceConfigValid = true;
                            response.ErrorCode = -4;
                            break;
                        case -1610346424: // persons exceed maximum memory size
                            response.IsDeviceConfigValid = true;
                            response.ErrorCode = -5;
                            break;
                        case -1610346423: // persons are not sorted alphabetically
                            response.IsDeviceConfigValid = true;
                            response.ErrorCode = -6;
                            break;
                    }
                }
            }
            catch (COMException ex)
            {
                // The first two codes mark the device config invalid with -3, and the third sets
                // ErrorNotAuthorized with -2. Any other code gives -1 and is handed to
                // CreateFailureResponse.
                switch (ex.ErrorCode)
                {
                    case -2147467259:
                    case -1610346428:
                        response.IsDeviceConfigValid = false;
                        response.ErrorCode = -3;
                        break;

                    case -1610346480:
                        response.ErrorNotAuthorized = true;
                        response.ErrorCode = -2;
                        break;

                    default:
                        response.ErrorCode = -1;
                        CreateFailureResponse(response, ex);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Covers non-COM exceptions, including the "Data blob is too big" exception thrown
                // by the update builders.
                response.ErrorCode = -1;
                CreateFailureResponse(response, ex);
            }

            return response;
        }

        /// <summary>
        /// Decrypts and unpacks the uploaded log, then stores it together with the sync stamp and
        /// version fields. For Gen2 units it also finishes the offline commit.
        /// </summary>
        public OfflineUnitBinaryLogDataResponse SetOfflineUnitBinaryLogData(OfflineUnitBinaryLogDataRequest request)
        {
            OfflineUnitBinaryLogDataResponse response = new OfflineUnitBinaryLogDataResponse(request.RequestId);
            if (!ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // Stays empty when LogDataLength is zero or the unit type is neither generation.
                // The empty array is still passed to SetOfflineLogData.
                var logData = new byte[] { };
                _log.Debug($"Binary log data received for device with id {request.OfflineUnitId}");
                var offlineUnit = _offlineUnitDao.GetUnitById(_rcardSystemDao.RaSystemConnection, request.OfflineUnitId);
                if (request.LogDataLength > 0)
                {
                    if (offlineUnit.Type == OfflineUnitType.OT_NT_9680) // "Gen1" device version
                    {
                        var domainKey = GetDomainKey(offlineUnit.DomainId);

                        //first block
                        byte[] block1Buf = new byte[32];
                        // The first 32 bytes are decrypted on their own and only the first 14
                        // plaintext bytes are kept. The rest of the upload, from byte 32 on, is
                        // decrypted as a second CBC stream with the same IV. For example, a
                        // 96-byte upload yields 14 + 64 = 78 merged bytes.
                        Array.Copy(request.LogData, block1Buf, 32);
                        var block1 = RcoAesEncryption.Decrypt(block1Buf, domainKey, _iv, PaddingMode.Zeros, CipherMode.CBC);

                        byte[] blockN = new byte[14];
                        Array.Copy(block1, blockN, 14);

                        //remaining blocks
                        block1Buf = new byte[request.LogData.Length - 32];
                        Array.Copy(request.LogData, 32, block1Buf, 0, request.LogData.Length - 32);

                        var data = RcoAesEncryption.Decrypt(block1Buf, domainKey, _iv, PaddingMode.Zeros, CipherMode.CBC);

                        //merge the two data sets
                        List<byte> mergedData = new List<byte>();
                        mergedData.AddRange(blockN);
                        mergedData.AddRange(data);

                        // Trims the merged data to the declared length, so trailing padding bytes
                        // are dropped. Example: 78 merged bytes with LogDataLength 70 lose 8 bytes
                        // from index 70. Shorter data is left unchanged.
                        if (mergedData.Count > request.LogDataLength)
                        {
                            mergedData.RemoveRange(request.LogDataLength, mergedData.Count - request.LogDataLength);
                        }

                        // The unit address comes from the request, not from the loaded unit.
                        logData = UnpackLogData(request.OfflineUnitAddress, mergedData.ToArray());
                    }
                    else if (offlineUnit.Type == OfflineUnitType.OT_NT_9780) // "Gen2" device version
                    {
                        // Each stored key is tried in list order. The first key whose merged data
                        // UnpackLogData accepts without throwing is used.
                        var offlineUnitKeyLs = GetOfflineUnitKeyList(offlineUnit);
                        Exception unpackError = null;

                        foreach (var offlineUnitKey in offlineUnitKeyLs)
                        {
                            //first block
                            byte[] block1Buf = new byte[32];
                            Array.Copy(request.LogData, block1Buf, 32);
                            var block1 = RcoAesEncryption.Decrypt(block1Buf, offlineUnitKey, _iv, PaddingMode.Zeros, CipherMode.CBC);

                            byte[] blockN = new byte[14];
                            Array.Copy(block1, blockN, 14);

                            //remaining blocks
                            block1Buf = new byte[request.LogData.Length - 32];
                            Array.Copy(request.LogData, 32, block1Buf, 0, request.LogData.Length - 32);

                            var data = RcoAesEncryption.Decrypt(block1Buf, offlineUnitKey, _iv, PaddingMode.Zeros, CipherMode.CBC);

                            //merge the two data sets
                            List<byte> mergedData = new List<byte>();
                            mergedData.AddRange(blockN);
                            mergedData.AddRange(data);

                            if (mergedData.Count > request.LogDataLength)
                            {
                                mergedData.RemoveRange(request.LogDataLength, mergedData.Count - request.LogDataLength);
                            }

                            try
                            {
                                logData = UnpackLogData(request.OfflineUnitAddress, mergedData.ToArray());
                                // Clearing the error here keeps a failure from an earlier key from
                                // being rethrown after a later key succeeds.
                                unpackError = null;
                                break;
                            }
                            catch (Exception ex)
                            {
                                unpackError = ex;
                            }
                        }

                        if (unpackError != null)
                        {
                            // When every key fails, the exception from the last key is rethrown.
                            // The outer catch turns it into a failure response, and nothing is
                            // stored.
                            throw unpackError;
                        }
                    }               
                }

                // This runs before FinishOfflineCommit, so the commit only happens if storing the
                // log did not throw.
                _rcard5000.SetOfflineLogData(_rcardSystemDao.RaSystemConnection, request.OfflineUnitId, logData, request.SyncStamp, request.ReaderOptions, request.BootloaderVersion, request.HardwareRevision, request.FirmwareVersion);

                if (offlineUnit != null && (offlineUnit.Type == OfflineUnitType.OT_NT_9780))
                {
                    _rcard5000.FinishOfflineCommit(_rcardSystemDao.RaSystemConnection, request.OfflineUnitId);
                }
            }
            catch (Exception ex)
            {
                CreateFailureResponse(response, ex);
            }
            return response;
        }


        /// <summary>
        /// Builds a 32-byte Gen1 reset frame. Unlike the other Gen1 blobs, it is returned
        /// unencrypted.
        /// </summary>
        private static byte[] CreateFactoryResetRequestBlob()
        {
            // The seed is the current tick count truncated to int, so random bytes 4..7 vary from
            // call to call.
            Random random = new Random((int)DateTime.Now.Ticks);

            byte[] data = new byte[32]; //size = 32

            //data[0..3] = CRC32
            Array.Copy(BitConverter.GetBytes(((uint)random.Next(int.MinValue, int.MaxValue))), 0, data, 4, 4);  //random data[4..7]
            Array.Copy(BitConverter.GetBytes(0x08030000), 0, data, 8, 4);       //command data[8..11]
            Array.Copy(BitConverter.GetBytes(0x0802E800), 0, data, 12, 4);      //command data[12..15]
            Array.Copy(BitConverter.GetBytes(0), 0, data, 16, 4);               //empty data[16..19]
            Array.Copy(BitConverter.GetBytes(0x00010000), 0, data, 20, 4);      //size data[20..23] 
            Array.Copy(BitConverter.GetBytes(0x00001800), 0, data, 24, 4);      //writeBlob = 0x00001800
            Array.Copy(BitConverter.GetBytes(0), 0, data, 28, 4);               //empty data[28..31]

            // The CRC covers all 32 bytes while bytes 0..3 are still zero, and is then written
            // into those bytes.
            Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(data)), 0, data, 0, 4);    //crc of the whole block

            return data;
        }

        /// <summary>
        /// Returns null if the key lookup reports a non-zero result or the table is not exactly 160
        /// bytes. Key 0 is always kept. From key 1 on, the list stops at the first key whose first
        /// four bytes are zero. Example: if keys 0 to 2 are set and key 3 starts with four zero
        /// bytes, three keys are returned, even if keys 4 to 9 are set.
        /// </summary>
        private List<byte[]> GetOfflineUnitKeyList(OfflineUnit offlineUnit)
        {
            int result = 0;
            var keys = _rcard5000.GetOfflineUnitKeys(_rcardSystemDao.RaSystemConnection, offlineUnit.Id, ref result);
            if (result != 0 || keys.Length != 16 * 10)
            {
                return null;
            }

            List<byte[]> offlineUnitKeyList = new List<byte[]>();
            for (int i = 0; i < 10; i++)
            {
                byte[] offlineUnitKey = new byte[16];
                Array.Copy(keys, i * 16, offlineUnitKey, 0, 16);
                if (i > 0)
                {
                    if (offlineUnitKey[0] == 0 &&
                        offlineUnitKey[1] == 0 &&
                        offlineUnitKey[2] == 0 &&
                        offlineUnitKey[3] == 0)
                    {
                        break;
                    }
                    offlineUnitKeyList.Add(offlineUnitKey);
                }
                else
                {
                    offlineUnitKeyList.Add(offlineUnitKey);
                }
            }

            return offlineUnitKeyList;
        }

        /// <summary>
        /// Reserves ten UnitResetSize slots and fills one per stored key, each encrypted under that
        /// key. Slots after the last filled one stay zero.
        /// </summary>
        private byte[] CreateFactoryResetRequestBlobGen2(OfflineUnit offlineUnit)
        {
            byte[] data = new byte[UnitResetSize * 10];

            var offlineUnitKeyList = GetOfflineUnitKeyList(offlineUnit);

            int keyIndex = 0;
            foreach (var offlineUnitKey in offlineUnitKeyList)
            {
                var unitResetData = GetUnitResetGen2(offlineUnitKeyList, offlineUnitKey);
                // Only blocks of exactly UnitResetSize are copied, and only they advance keyIndex,
                // so the filled slots stay contiguous.
                if (unitResetData.Length == UnitResetSize)
                {
                    Array.Copy(unitResetData, 0, data, keyIndex * UnitResetSize, UnitResetSize);
                    keyIndex++;
                }
            }

            return data;
        }

        /// <summary>
        /// Writes one 32-byte record per reset key at offset index × 32, all encrypted with
        /// unitKey. It then writes a trailing record holding the key count at offset 320, so
        /// UnitResetSize must be at least 352. Example: with 3 keys the records sit at 0, 32 and
        /// 64, bytes 96 to 319 stay zero, and the count record uses random bytes 12 to 15.
        /// </summary>
        private byte[] GetUnitResetGen2(List<byte[]> resetKeys, byte[] unitKey)
        {
            byte[] dataBytes = new byte[UnitResetSize];
            int randomIndex = 0;

            // 44 bytes give four random bytes to each of up to ten key records, plus four for the
            // count record. Any other length makes the method return null.
            var rndBytes = _rcard5000.GetRandomData(_rcardSystemDao.RaSystemConnection, 44);
            if (rndBytes.Length != 44)
            {
                return null;
            }

            byte keyIndex = 0;
            foreach (var k in resetKeys)
            {
                var resetData = new byte[32];

                //uint32 DataPackSize      // [0-3]    CRC or other integrity data
                //uint32 Rnd1;             //[4-7]     random data
                //uint8  KeyIndex;         //[8]       Key index: 0-9
                //uint8  ResetKey[16];     //[9-24]    Reset key

                System.Array.Copy(rndBytes, randomIndex, resetData, 4, 4);
                randomIndex += 4;

                resetData[8] = keyIndex;

                System.Array.Copy(k, 0, resetData, 9, 16);

                System.Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(resetData)), 0, resetData, 0, 4);

                // Each 32-byte record is encrypted separately with the same IV, and exactly 32
                // ciphertext bytes are copied into its slot.
                System.Array.Copy(RcoAesEncryption.Encrypt(resetData, unitKey, _iv, PaddingMode.Zeros, CipherMode.CBC),
                    0, dataBytes, (keyIndex) * 32, 32);

                keyIndex++;
            }

            var fillData = new byte[32];

            //uint32 DataPackSize      // [0-3]    CRC or other integrity data
            //uint32 Rnd1;             //[4-7]     random data
            //uint8  KeyIndex;         //[8]       Key count

            System.Array.Copy(rndBytes, randomIndex, fillData, 4, 4);

            // GetBytes on an Int16 returns two bytes. Only the first is copied, which is the low
            // byte holding the key count on little-endian hosts.
            System.Array.Copy(BitConverter.GetBytes((Int16)keyIndex), 0, fillData, 8, 1);

            System.Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(fillData)), 0, fillData, 0, 4);

            System.Array.Copy(RcoAesEncryption.Encrypt(fillData, unitKey, _iv, PaddingMode.Zeros, CipherMode.CBC),
                0, dataBytes, 320, 32);

            return dataBytes;
        }

        /// <summary>
        /// Builds the same per-key records as GetUnitResetGen2, but with no count record and no
        /// fixed slots. The output is 32 bytes per key, encrypted with unitKey.
        /// </summary>
        private byte[] GetUnitDeployPrepareGen2(OfflineUnit offlineUnit, byte[] unitKey)
        {
            List<byte> lsBytes = new List<byte>();

            var offlineUnitKeyList = GetOfflineUnitKeyList(offlineUnit);

            int randomIndex = 0;

            var rndBytes = _rcard5000.GetRandomData(_rcardSystemDao.RaSystemConnection, 40);
            // 40 random bytes cover four bytes for each of up to ten keys. A different length
            // returns null.
            if(rndBytes.Length != 40)
            {
                return null;
            }

            byte keyIndex = 0;
            foreach (var k in offlineUnitKeyList)
            {
                var resetData = new byte[32];

                //uint32 DataPackSize      // [0-3]    CRC or other integrity data
                //uint32 Rnd1;             //[4-7]     random data
                //uint8  KeyIndex;         //[8]       Key index: 0-9
                //uint8  ResetKey[16];     //[9-24]    Reset key

                System.Array.Copy(rndBytes, randomIndex, resetData, 4, 4);
                randomIndex += 4;

                resetData[8] = keyIndex;

                System.Array.Copy(k, 0, resetData, 9, 16);

                System.Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(resetData)), 0, resetData, 0, 4);

                lsBytes.AddRange(RcoAesEncryption.Encrypt(resetData, unitKey, _iv, PaddingMode.Zeros, CipherMode.CBC));

                keyIndex++;
            }

            return lsBytes.ToArray();
        }

        /// <summary>
        /// Builds a 22-byte Gen1 log request frame, computes its CRC over the frame with bytes 0..3
        /// zero, and encrypts it with the domain key.
        /// </summary>
        private byte[] CreateLogRequestBlob(OfflineUnit offlineUnit)
        {
            Random random = new Random((int)DateTime.Now.Ticks);

            byte[] data = new byte[22]; 

            Array.Copy(BitConverter.GetBytes(((uint)random.Next(int.MinValue, int.MaxValue))), 0, data, 4, 4);  //random data[4..7]
            Array.Copy(BitConverter.GetBytes(((ushort)offlineUnit.Address)), 0, data, 8, 2);                    //address data[8..9]
            Array.Copy(BitConverter.GetBytes(2), 0, data, 10, 4);       //command data[10..13]
            Array.Copy(BitConverter.GetBytes((int)BlobAddress.Events), 0, data, 14, 4);       //getBlob = 0x08030000
            Array.Copy(BitConverter.GetBytes((int)BlobSize.Events), 0, data, 18, 4);       //size = 0x10000 

            Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(data)), 0, data, 0, 4);    //crc of [4..21]

            var domainKey = GetDomainKey(offlineUnit.DomainId);
            return RcoAesEncryption.Encrypt(data, domainKey, _iv, PaddingMode.Zeros, CipherMode.CBC);
        }

        /// <summary>
        /// Builds the Gen2 log request once for key index 0 and once for key index 1, and
        /// concatenates them. The buffer is sized from the first part, so both parts must have the
        /// same length.
        /// </summary>
        private byte[] CreateLogRequestBlobGen2(OfflineUnit offlineUnit)
        {
            var data1 = CreateLogRequestBlobGen2_ForKey(offlineUnit, 0);
            var data2 = CreateLogRequestBlobGen2_ForKey(offlineUnit, 1);

            var data = new byte[data1.Length * 2];
            Array.Copy(data1, 0, data, 0, data1.Length);
            Array.Copy(data2, 0, data, data1.Length, data2.Length);

            return data;
        }

        private byte[] CreateLogRequestBlobGen2_ForKey(OfflineUnit offlineUnit, int keyIndex)
        {
            Random random = new Random((int)DateTime.Now.Ticks);

            byte[] data = new byte[22];

            Array.Copy(BitConverter.GetBytes(((uint)random.Next(int.MinValue, int.MaxValue))), 0, data, 4, 4);  //random data[4..7]
            Array.Copy(BitConverter.GetBytes(((ushort)offlineUnit.Address)), 0, data, 8, 2);                    //address data[8..9]
            Array.Copy(BitConverter.GetBytes(2), 0, data, 10, 4);       //command data[10..13]
            Array.Copy(BitConverter.GetBytes((int)BlobAddressGen2.Events), 0, data, 14, 4);       //getBlob = 0x08020000
            Array.Copy(BitConverter.GetBytes((int)BlobSizeGen2.Events), 0, data, 18, 4);       //size = 0x10000 

            Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(data)), 0, data, 0, 4);    //crc of [4..21]

            // The request for each index is encrypted with that index's unit key. If the key
            // lookup fails, GetOfflineUnitKey returns a one-byte array instead.
            var unitKey = GetOfflineUnitKey(offlineUnit.Id, keyIndex);

            return RcoAesEncryption.Encrypt(data, unitKey, _iv, PaddingMode.Zeros, CipherMode.CBC);
        }

        /// <summary>
        /// Pads the update data to a multiple of 20 and checks it against BlobSize.Settings. It
        /// sends a 32-byte header encrypted on its own, then one 32-byte package per 20-byte chunk.
        /// Example: 45 data bytes are padded to 60, which gives 3 packages, so the output is 32 +
        /// 96 encrypted bytes.
        /// </summary>
        private byte[] CreateUpdateData(OfflineUnit offlineUnit, out string syncStamp, ref int warning)
        {
            Random random = new Random();
            List<byte> lsBytes = new List<byte>();

            byte[] data = _rcard5000.GetOfflineUpdateData(_rcardSystemDao.RaSystemConnection, offlineUnit.Id, out syncStamp, ref warning);

            //the size of the packages need to be 20 bytes wide so that they can be XORed with 16 bytes from the offline unit
            var remData = data.Length % 20;
            if (remData > 0)
            {
                // Example: with 45 bytes, remData is 5 and the array grows by 15 zero bytes to 60.
                Array.Resize(ref data, (data.Length + (20 - remData)));
            }

            // The size check runs after padding, so the padded length is the one that counts.
            if (data.Length > (int)BlobSize.Settings)
            {
                throw new Exception($"Data blob is too big.");
            }
            
            byte[] subHeader = new byte[26];
            Array.Copy(BitConverter.GetBytes(((uint)random.Next(int.MinValue, int.MaxValue))), 0, subHeader, 4, 4);  //random data[4..7]
            Array.Copy(BitConverter.GetBytes(((ushort)offlineUnit.Address)), 0, subHeader, 8, 2);                    //address data[8..9]
            Array.Copy(BitConverter.GetBytes(2), 0, subHeader, 10, 4);                   //command data[10..13]
            Array.Copy(BitConverter.GetBytes((uint)BlobAddress.Settings), 0, subHeader, 14, 4);    //setBlob = 0x0802E800
            Array.Copy(BitConverter.GetBytes((uint)data.Length), 0, subHeader, 18, 4);   //size = dynamic data length
            // The header CRC covers the padded data, including the added zero bytes.
            Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(data)), 0, subHeader, 22, 4);    //crc of the data

            List<byte> clearText = new List<byte>();

            // Moves the 26-byte header into a 32-byte frame and writes the frame CRC into bytes
            // 0..3.
            subHeader = CreateStandardMessage(subHeader);
            var domainKey = GetDomainKey(offlineUnit.DomainId);
            lsBytes.AddRange(RcoAesEncryption.Encrypt(subHeader, domainKey, _iv, PaddingMode.Zeros, CipherMode.CBC));

            for (int i = 0; i < data.Length; i += 20)
            {
                // Because the data was padded, every chunk here is 20 bytes, so each subheader is
                // 30 bytes. Empty data produces no packages.
                int dataLength = Math.Min(20, (data.Length - i));

                byte[] subheader = new byte[10 + dataLength];

                Array.Copy(BitConverter.GetBytes((uint)random.Next(int.MinValue, int.MaxValue)), 0, subheader, 4, 4);  //random data[4..7]
                Array.Copy(BitConverter.GetBytes((ushort)offlineUnit.Address), 0, subheader, 8, 2);                    //address data[8..9]
                Array.Copy(data, i, subheader, 10, dataLength);

                //each package is 32 bytes wide
                // [0..3]   = CRC
                // [4..7]   = random
                // [8..9]   = address
                // [10..29] = content
                // [30..31] = empty

                byte[] package = new byte[32];

                // The CRC is computed over the 30-byte subheader only, so package bytes 30..31 are
                // not covered.
                subheader[0] = subheader[1] = subheader[2] = subheader[3] = 0;      //make room for the CRC32
                package[0] = package[1] = package[2] = package[3] = 0;              //make room for the CRC32

                Array.Copy(subheader, 0, package, 0, subheader.Length);       //fill package data

                Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(subheader)),
                    0, package, 0, 4);     //calc checksum over the subheader

                clearText.AddRange(package);
            }

            // All packages are encrypted in one CBC call, separately from the header, so each
            // package's ciphertext depends on the packages before it.
            lsBytes.AddRange(RcoAesEncryption.Encrypt(clearText.ToArray(), domainKey, _iv, PaddingMode.Zeros, CipherMode.CBC));

            return lsBytes.ToArray();
        }

        /// <summary>
        /// Builds the update data once for key 0 and once for key 1, and concatenates the two
        /// parts. The syncStamp returned is the one from the second call, and warning holds
        /// whatever that call leaves in it. The buffer size assumes both parts have the same
        /// length.
        /// </summary>
        private byte[] CreateUpdateDataGen2(OfflineUnit offlineUnit, out string syncStamp, ref int warning)
        {
            var lsBytes1 = CreateUpdateDataGen2_ForKey(offlineUnit, out syncStamp, ref warning, 0);
            var lsBytes2 = CreateUpdateDataGen2_ForKey(offlineUnit, out syncStamp, ref warning, 1);

            var lsBytes = new byte[lsBytes1.Length * 2];
            Array.Copy(lsBytes1, 0, lsBytes, 0, lsBytes1.Length);
            Array.Copy(lsBytes2, 0, lsBytes, lsBytes1.Length, lsBytes2.Length);
            return lsBytes;
        }

        /// <summary>
        /// Follows the same steps as CreateUpdateData, but checks against the Gen2 size limit, uses
        /// the Gen2 settings address, and encrypts with the unit key at keyIndex.
        /// </summary>
        private byte[] CreateUpdateDataGen2_ForKey(OfflineUnit offlineUnit, out string syncStamp, ref int warning, int keyIndex)
        {
            Random random = new Random();
            List<byte> lsBytes = new List<byte>();

            byte[] data = _rcard5000.GetOfflineUpdateData(_rcardSystemDao.RaSystemConnection, offlineUnit.Id, out syncStamp, ref warning);

            //the size of the packages need to be 20 bytes wide so that they can be XORed with 16 bytes from the offline unit
            var remData = data.Length % 20;
            if (remData > 0)
            {
                Array.Resize(ref data, (data.Length + (20 - remData)));
            }

            if (data.Length > (int)BlobSizeGen2.Settings)
            {
                throw new Exception($"Data blob is too big.");
            }

            byte[] subHeader = new byte[26];
            Array.Copy(BitConverter.GetBytes(((uint)random.Next(int.MinValue, int.MaxValue))), 0, subHeader, 4, 4);  //random data[4..7]
            Array.Copy(BitConverter.GetBytes(((ushort)offlineUnit.Address)), 0, subHeader, 8, 2);                    //address data[8..9]
            Array.Copy(BitConverter.GetBytes(2), 0, subHeader, 10, 4);                   //command data[10..13]
            Array.Copy(BitConverter.GetBytes((uint)BlobAddressGen2.Settings), 0, subHeader, 14, 4);    //setBlob = 0x0801C000
            Array.Copy(BitConverter.GetBytes((uint)data.Length), 0, subHeader, 18, 4);   //size = dynamic data length
            Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(data)), 0, subHeader, 22, 4);    //crc of the data

            List<byte> clearText = new List<byte>();

            subHeader = CreateStandardMessage(subHeader);
            var unitKey = GetOfflineUnitKey(offlineUnit.Id, keyIndex);

            lsBytes.AddRange(RcoAesEncryption.Encrypt(subHeader, unitKey, _iv, PaddingMode.Zeros, CipherMode.CBC));

            for (int i = 0; i < data.Length; i += 20)
            {
                int dataLength = Math.Min(20, (data.Length - i));

                byte[] subheader = new byte[10 + dataLength];

                Array.Copy(BitConverter.GetBytes((uint)random.Next(int.MinValue, int.MaxValue)), 0, subheader, 4, 4);  //random data[4..7]
                Array.Copy(BitConverter.GetBytes((ushort)offlineUnit.Address), 0, subheader, 8, 2);                    //address data[8..9]
                Array.Copy(data, i, subheader, 10, dataLength);

                //each package is 32 bytes wide
                // [0..3]   = CRC
                // [4..7]   = random
                // [8..9]   = address
                // [10..29] = content
                // [30..31] = empty

                byte[] package = new byte[32];

                subheader[0] = subheader[1] = subheader[2] = subheader[3] = 0;      //make room for the CRC32
                package[0] = package[1] = package[2] = package[3] = 0;              //make room for the CRC32

                Array.Copy(subheader, 0, package, 0, subheader.Length);       //fill package data

                Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(subheader)),
                    0, package, 0, 4);     //calc checksum over the subheader

                clearText.AddRange(package);
            }

            lsBytes.AddRange(RcoAesEncryption.Encrypt(clearText.ToArray(), unitKey, _iv, PaddingMode.Zeros, CipherMode.CBC));

            return lsBytes.ToArray();
        }

        /// <summary>
        /// Passes through the raw key table and the lookup result without checking either.
        /// </summary>
        byte[] GetOfflineUnitKeys(OfflineUnit unit, ref int result)
        {
            return _rcard5000.GetOfflineUnitKeys(_rcardSystemDao.RaSystemConnection, unit.Id, ref result);
        }

        /// <summary>
        /// Copies a payload of at most 32 bytes into a zero-filled 32-byte frame, since Array.Copy
        /// throws on longer input. The payload's own bytes 0..3 are overwritten by the CRC of the
        /// frame.
        /// </summary>
        private static byte[] CreateStandardMessage(byte[] data)
        {
            byte[] dataBytes = new byte[32];

            //copy the payload content
            Array.Copy(data, 0, dataBytes, 0, data.Length);
            dataBytes[0] = dataBytes[1] = dataBytes[2] = dataBytes[3] = 0;

            //calculate the CRC
            Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(dataBytes)), 0, dataBytes, 0, 4);

            return dataBytes;
        }

        private byte[] CreateDeploymentData(OfflineUnit offlineUnit)
        {
            var packet = CreateStandardMessage(_rcard5000.GetOfflineDeploymentData(_rcardSystemDao.RaSystemConnection, offlineUnit.Id));

            // Gen1 deployment data is encrypted with the shared offline-unit key, not the domain
            // key.
            var unitKey = _offlineUnitSharedKey;

            return RcoAesEncryption.Encrypt(packet, unitKey, _iv, PaddingMode.Zeros, CipherMode.CBC);
        }

        /// <summary>
        /// Builds the deployment data for key indexes 0 and 1 and concatenates them. The buffer is
        /// sized from the first part.
        /// </summary>
        private byte[] CreateDeploymentDataGen2(OfflineUnit offlineUnit)
        {
            var deploymentData1 = CreateDeploymentDataGen2_ForKey(offlineUnit, 0);
            var deploymentData2 = CreateDeploymentDataGen2_ForKey(offlineUnit, 1);

            var deploymentData = new byte[deploymentData1.Length*2];
            Array.Copy(deploymentData1, 0, deploymentData, 0, deploymentData1.Length);
            Array.Copy(deploymentData2, 0, deploymentData, deploymentData1.Length, deploymentData2.Length);

            return deploymentData;
        }

        /// <summary>
        /// Lists the per-key records from GetUnitDeployPrepareGen2 first, then the deployment
        /// packet. Both are encrypted with the unit key at keyIndex.
        /// </summary>
        private byte[] CreateDeploymentDataGen2_ForKey(OfflineUnit offlineUnit, int keyIndex)
        {
            List<byte> lsBytes = new List<byte>();

            var unitKey = GetOfflineUnitKey(offlineUnit.Id, keyIndex);
            lsBytes.AddRange(GetUnitDeployPrepareGen2(offlineUnit, unitKey));

            var packet = CreateStandardMessage(_rcard5000.GetOfflineDeploymentData(_rcardSystemDao.RaSystemConnection, offlineUnit.Id));
            lsBytes.AddRange(RcoAesEncryption.Encrypt(packet, unitKey, _iv, PaddingMode.Zeros, CipherMode.CBC));

            return lsBytes.ToArray();
        }

        /// <summary>
        /// Parses the key string as comma-separated decimal byte values, for example "1,2,…,16".
        /// Only the first 16 entries are used. Fewer than 16 entries throws
        /// IndexOutOfRangeException, and a value outside 0..255 or a non-number throws
        /// ArgumentException.
        /// </summary>
        private byte[] GetDomainKey(int domainId)
        {
            var domainKeyString = _domainDao.GetDomainKeyById(_rcardSystemDao.RaSystemConnection, domainId);
            var domainKey = new byte[16];

            var bytes = domainKeyString.Split(',');
            for (int i = 0; i < domainKey.Length; i++)
            {
                if (!byte.TryParse(bytes[i], out domainKey[i]))
                {
                    throw new ArgumentException("Could not parse key");
                }
            }

            return domainKey;
        }

        /// <summary>
        /// The default index is 1. keyIndex must be between 0 and 9, or Array.Copy throws. A failed
        /// lookup or a table that is not 160 bytes returns a one-byte array instead of a 16-byte
        /// key.
        /// </summary>
        private byte[] GetOfflineUnitKey(int offlineUnitId, int keyIndex = 1)
        {
            int result = 0;
            var keys = _rcard5000.GetOfflineUnitKeys(_rcardSystemDao.RaSystemConnection, offlineUnitId, ref result);
            if (result != 0 || keys.Length != 16 * 10)
            {
                return new byte[1];
            }

            byte[] unitKey = new byte[16];
            Array.Copy(keys, keyIndex * 16, unitKey, 0, 16);


            return unitKey;
        }

    }
}
