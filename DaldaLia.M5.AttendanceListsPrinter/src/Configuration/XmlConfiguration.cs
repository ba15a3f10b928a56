/*
 * Loads the configuration file and validates it against an XSD schema embedded in the assembly
 * while reading it. It then builds the server settings and one list configuration per List
 * element. The schema is loaded before the reader is created, because validation runs during Load
 * and needs the schema already in the settings. A validation failure sets the process exit code
 * before the exception continues upward.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;

namespace DaldaLia.M5.AttendanceListsPrinter.Configuration
{
    class XmlConfiguration
    {
        public ServerConfiguration Server { get; set; }
        public List<ListConfiguration> ListConfigurations { get; set; }

        private XmlConfiguration()
        {            
        }

        public static XmlConfiguration Parse(string fileName)
        {
            var xmlConfiguration = new XmlConfiguration();
            var doc = OpenAndValidateXmlFile(fileName);

            var serverNode = doc.SelectSingleNode("/AttendanceList/Server");
            xmlConfiguration.Server = ServerConfiguration.Parse(serverNode);

            xmlConfiguration.ListConfigurations = new List<ListConfiguration>();
            // Each List element under the root becomes one entry, in document order, and a file
            // with none leaves an empty list.
            foreach (XmlNode node in doc.SelectNodes("/AttendanceList/List"))
            {
                var listConfiguration = ListConfiguration.Parse(node);
                xmlConfiguration.ListConfigurations.Add(listConfiguration);
            }

            return xmlConfiguration;
        }

        private static XmlDocument OpenAndValidateXmlFile(string configurationFile)
        {
            var xmlSettings = CreateValidationSettings();
            var xmlDocument = new XmlDocument();
            using (var reader = XmlReader.Create(configurationFile, xmlSettings))
            {
                try
                {
                    xmlDocument.Load(reader);
                }
                catch (XmlSchemaValidationException)
                {
                    // Recording the exit code here means callers that catch the exception still
                    // end with XmlValidationFailure. The bare throw keeps the original stack
                    // trace.
                    Environment.ExitCode = (int)ExitCode.XmlValidationFailure;
                    throw;
                }
            }

            return xmlDocument;
        }

        private static XmlReaderSettings CreateValidationSettings()
        {
            var xmlSettings = new XmlReaderSettings
            {
                ValidationType = ValidationType.Schema
            };

            var xmlSchema = LoadEmbeddedXmlSchema();
            xmlSettings.Schemas.Add(xmlSchema);

            return xmlSettings;
        }

        private static XmlSchema LoadEmbeddedXmlSchema()
        {
            using (var xmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(@"DaldaLia.M5.AttendanceListsPrinter.ConfigurationSchema.xsd"))
            {
                // GetManifestResourceStream returns null when no resource has exactly this name,
                // for example when the schema was not embedded under it.
                if (xmlStream == null)
                {
                    throw new FileNotFoundException("Failed to load the embedded XML schema");
                }

                return XmlSchema.Read(XmlReader.Create(xmlStream), null);
            }
        }
    }
}
