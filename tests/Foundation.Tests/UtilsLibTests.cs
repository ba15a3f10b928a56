/*
 * Tests the UtilsLib helpers. ClientTool's registration-number hashes must give fixed expected
 * outputs, and empty text for null or empty input. SmtpMail sends through a minimal SMTP server
 * that runs on a loopback socket in a background task and records every line it receives. SmtpMail
 * reports fixed error texts for an unknown security option and for a server that never answers.
 * EPLXMLExport builds and saves an XML document whose file name, timestamp and number formats are
 * checked through LINQ to XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Xml.Linq;
using DaldaLia.M5.UtilsLib;
using Xunit;

namespace Foundation.Tests
{
    public class UtilsLibTests
    {
        [Fact]
        public void RegistrationNumbersHashToEightDigits()
        {
            var tool = new ClientTool();
            Assert.Equal("14206568", tool.ConvertRegNumberToHashID("ABC123"));
            Assert.Equal("29002114", tool.ConvertRegNumberToHashID("199001011234"));
            Assert.Equal("03402114", tool.ConvertRegNumberToHashID_24Bit("199001011234"));
            Assert.Equal("", tool.ConvertRegNumberToHashID(null));
            Assert.Equal("", tool.ConvertRegNumberToHashID_24Bit(""));
        }

        [Fact]
        public void SendsMailToSmtpServer()
        {
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint
            // when the mail client is configured.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var received = new List<string>();
            var server = Task.Run(() =>
            {
                // The server serves exactly one client and records each line before deciding how
                // to answer it.
                using (var client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream()))
                using (var writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true })
                {
                    // The greeting is sent first because an SMTP client waits for it before
                    // sending EHLO.
                    writer.WriteLine("220 localhost ESMTP");
                    bool data = false;
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        received.Add(line);
                        // In data mode lines are only recorded; a lone dot ends the message and is
                        // acknowledged with 250.
                        if (data)
                        {
                            if (line == ".") { data = false; writer.WriteLine("250 queued"); }
                            continue;
                        }
                        if (line.StartsWith("EHLO")) writer.WriteLine("250 localhost");
                        else if (line == "DATA") { data = true; writer.WriteLine("354 go ahead"); }
                        else if (line == "QUIT") { writer.WriteLine("221 bye"); break; }
                        else writer.WriteLine("250 ok");
                    }
                }
            });

            var mail = new SmtpMail();
            // Sending before any configuration returns false instead of throwing.
            Assert.False(mail.btEx2SmtpSend("a@b.c", "x", "s", "b"));
            Assert.True(mail.btEx2SmtpConfigure("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "m5@example.org", "", 0, false));
            // Two recipients separated by a semicolon must each produce their own RCPT TO line;
            // the client's error text is shown if the send fails.
            Assert.True(mail.btEx2SmtpSend("a@example.org; b@example.org", "R-Card M5", "Alarm", "Door forced"), mail.btEx2ErrorMsg());
            // The bounded wait keeps a stuck server task from hanging the run.
            server.Wait(10000);
            listener.Stop();

            Assert.Contains("RCPT TO:<a@example.org>", received);
            Assert.Contains("RCPT TO:<b@example.org>", received);
            Assert.Contains(received, l => l.StartsWith("MAIL FROM:<m5@example.org>"));
            Assert.Contains("Subject: Alarm", received);
            Assert.Contains("Door forced", received);
        }

        [Fact]
        public void SendFailsWithMessageOnBadOptionOrSilentServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;

            var mail = new SmtpMail();
            // The result of configure is not checked; the unsupported option 9 is reported by the
            // send that follows, through btEx2ErrorMsg.
            mail.btEx2SmtpConfigure("127.0.0.1", port, "m5@example.org", "", 9, false);
            Assert.False(mail.btEx2SmtpSend("a@example.org", "x", "s", "b"));
            Assert.Equal("Unsupported security option: 9", mail.btEx2ErrorMsg());

            // The listener is started but never accepts, so no greeting ever arrives and the
            // client gives the timeout message checked below.
            mail.btEx2SmtpConfigure("127.0.0.1", port, "m5@example.org", "", 0, false);
            Assert.False(mail.btEx2SmtpSend("a@example.org", "x", "s", "b"));
            Assert.Equal("Timeout, failed to connect to host/port", mail.btEx2ErrorMsg());
            listener.Stop();
        }

        [Fact]
        public void ExportsPersonalliggare()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var export = new EPLXMLExport();
            // The creation stamp is given as yyyyMMddHHmmss. It appears as 2024-01-31_235959 in
            // the file name and as 2024-01-31T23:59:59 in the metadata.
            export.CreateExportDocSKV("20240131235959", "5.1");
            // The first argument becomes part of the file name, and the dashed organisation number
            // is saved as 5566778899, without its dash.
            export.CreateWorkPlaceSKV("A.B", "Builder", "556677-8899");
            // The number 19700101-1234 is expected back as 197001011234 under Rattelse/UtfordAv.
            export.SetAdjustmentSKV(7, 0, "Admin", "19700101-1234");
            export.AddEventSKV(8, "20240131120000", "Worker", "198001011234", "", "", "", "", "");

            var file = export.SaveExportDocSKV(dir);

            Assert.Equal(Path.Combine(dir, "EPL_A.B_2024-01-31_235959.xml"), file);
            XNamespace pl = "se/skatteverket/ke/pl/1.1";
            var doc = XDocument.Load(file);
            Assert.Equal("2024-01-31T23:59:59", (string)doc.Root.Element(pl + "Metadata").Element(pl + "Skapad").Element(pl + "TidpunktSkapad"));
            var workPlace = doc.Root.Element(pl + "ArbetsplatsBygg");
            Assert.Equal("5566778899", (string)workPlace.Element(pl + "Byggherre").Element(pl + "Organisationsnummer"));
            var activity = workPlace.Element(pl + "Aktivitetslogg").Element(pl + "Aktivitet");
            // The numeric first argument of AddEventSKV becomes the AktivitetsID attribute of the
            // activity.
            Assert.Equal("8", (string)activity.Attribute("AktivitetsID"));
            Assert.Equal("197001011234", (string)activity.Element(pl + "Rattelse").Element(pl + "UtfordAv").Element(pl + "Identitetsnummer"));
        }
    }
}
