/*
 * Stores domain settings in DomainSettings.xml inside a RaODM-files folder under the user settings
 * directory, as domain elements under a domains root whose current_object attribute holds the
 * selected key. Each public method loads the file again, and each change saves the whole document
 * back, so no state is kept between calls apart from the folder path. Domains are matched by the
 * text of their domain_key element. Reads build a StoredDomainModel from the child elements and
 * expect every domain element to carry all the children they read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ApplicationConfiguration;

namespace DaldaLia.M5.ODM.LocalData
{
    public class XmlUtil
    {
        private const string XmlDomains = "domains";
        private const string XmlCurrentObjectKey = "current_object";
        private const string XmlDomain = "domain";
        private const string XmlDomainDownloadedDateTime = "saved_stamp";
        private const string XmlDomainId = "domain_id";
        private const string XmlObjectKey = "domain_key";
        private const string XmlDomainName = "domain_name";
        private const string XmlFolderName = "folder_name";
        private const string XmlSystemName = "system_name";
        private const string XmlHostName = "host_name";

        /// <summary>
        /// Folder holding the settings file; the constructor creates it so that later saves have a
        /// place to write.
        /// </summary>
        private readonly string _baseDirectory;

        public XmlUtil(IApplicationConfiguration configuration)
        {
            _baseDirectory = Path.Combine(configuration.UserSettingsDirectory, "RaODM-files");
            Directory.CreateDirectory(_baseDirectory);
        }

        /// <summary>
        /// Returns the first domain whose key equals objectKey, or null when none does;
        /// string.Equals compares ordinally and case-sensitively.
        /// </summary>
        public StoredDomainModel LoadDomainData(string objectKey)
        {
            var node = GetXmlDoc().Descendants(XmlDomain).FirstOrDefault(x => x.Element(XmlObjectKey).Value.Equals(objectKey));
            // Convert.ToDateTime parses with the current culture, which also reads the ISO 8601
            // form SaveDomain writes for the stamp.
            return node == null ? null : new StoredDomainModel
                                             {
                                                 DomainId = Convert.ToInt32(node.Element(XmlDomainId).Value),
                                                 ObjectKey = node.Element(XmlObjectKey).Value,
                                                 CreatedDateTime = Convert.ToDateTime(node.Element(XmlDomainDownloadedDateTime).Value),
                                                 DomainName = node.Element(XmlDomainName).Value,
                                                 FolderName = node.Element(XmlFolderName).Value,
                                                 RcardSystemName = node.Element(XmlSystemName).Value,
                                                 ServerName = node.Element(XmlHostName).Value
                                             };
        }
        /// <summary>
        /// Works like LoadDomainData but matches on folder_name; when several domains share a
        /// folder name, the first one in file order is returned.
        /// </summary>
        public StoredDomainModel LoadDomainDataByFolderName(string folderName)
        {
            var node = GetXmlDoc().Descendants(XmlDomain).FirstOrDefault(x => x.Element(XmlFolderName).Value.Equals(folderName));
            return node == null ? null : new StoredDomainModel
                                             {
                                                 DomainId = Convert.ToInt32(node.Element(XmlDomainId).Value),
                                                 ObjectKey = node.Element(XmlObjectKey).Value,
                                                 CreatedDateTime = Convert.ToDateTime(node.Element(XmlDomainDownloadedDateTime).Value),
                                                 DomainName = node.Element(XmlDomainName).Value,
                                                 FolderName = node.Element(XmlFolderName).Value,
                                                 RcardSystemName = node.Element(XmlSystemName).Value,
                                                 ServerName = node.Element(XmlHostName).Value
                                             };
        }

        /// <summary>
        /// Removes every domain element with the model's key, not just the first, and saves the
        /// file even when none matched.
        /// </summary>
        public void RemoveDomain(StoredDomainModel storedDomainModel)
        {
            var xmlDoc = GetXmlDoc();
            xmlDoc.Descendants(XmlDomain).Where(element => element.Element(XmlObjectKey).Value.Equals(storedDomainModel.ObjectKey)).Remove();
            SetXmlData(xmlDoc);
        }

        /// <summary>
        /// Marks the model's key as current, then adds a full domain element for a new key. For a
        /// key already stored, only saved_stamp is updated, and the other stored fields keep their
        /// old values.
        /// </summary>
        public void SaveDomain(StoredDomainModel odmDomainModel)
        {
            var xmlDoc = GetXmlDoc();
            xmlDoc.Element(XmlDomains).Attribute(XmlCurrentObjectKey).Value = odmDomainModel.ObjectKey;

            var node = xmlDoc.Descendants(XmlDomain).Where(element => element.Element(XmlObjectKey).Value.Equals(odmDomainModel.ObjectKey)).FirstOrDefault();
            if (node == null)
            {
                xmlDoc.Element(XmlDomains).Add(new XElement(XmlDomain,
                                                            new XElement(XmlDomainId, odmDomainModel.DomainId),
                                                            new XElement(XmlObjectKey, odmDomainModel.ObjectKey),
                                                            new XElement(XmlDomainName, odmDomainModel.DomainName),
                                                            new XElement(XmlDomainDownloadedDateTime, odmDomainModel.CreatedDateTime),
                                                            new XElement(XmlFolderName, odmDomainModel.FolderName),
                                                            new XElement(XmlSystemName, odmDomainModel.RcardSystemName),
                                                            new XElement(XmlHostName, odmDomainModel.ServerName))
                    );
            }
            else
            {
                node.Element(XmlDomainDownloadedDateTime).SetValue(odmDomainModel.CreatedDateTime);
            }
            SetXmlData(xmlDoc);
        }

        /// <summary>
        /// Loads the file if it exists; otherwise it returns an unsaved document holding only the
        /// root with its current_object attribute, and nothing is written until SetXmlData.
        /// </summary>
        private XDocument GetXmlDoc()
        {
            XDocument xmlDoc;

            if (File.Exists(Path.Combine(_baseDirectory, "DomainSettings.xml")))
            {
                xmlDoc = XDocument.Load(Path.Combine(_baseDirectory, "DomainSettings.xml"));
            }
            else
            {
                xmlDoc = new XDocument();
                xmlDoc.Add(new XElement(XmlDomains, new XAttribute(XmlCurrentObjectKey, "")));
            }

            return xmlDoc;
        }

        /// <summary>
        /// Overwrites the whole file with the given document.
        /// </summary>
        private void SetXmlData(XDocument document)
        {
            string path = Path.Combine(_baseDirectory, "DomainSettings.xml");

            document.Save(path);
        }

        private void DeleteXmlData()
        {
            File.Delete(Path.Combine(_baseDirectory, "DomainSettings.xml"));
        }

        /// <summary>
        /// Returns the keys in file order; ToList reads them all at once, so the caller gets a
        /// finished list.
        /// </summary>
        public IEnumerable<string> GetObjectKeysFromXml()
        {
            var domainElements = GetXmlDoc().Descendants(XmlDomain);
            var results = domainElements.Select(x => x.Element(XmlObjectKey).Value);
            return results.ToList();
        }

        /// <summary>
        /// Reads the root's current_object attribute, as last written by SaveDomain or
        /// SetSelectedObjectKey.
        /// </summary>
        public string GetCurrentObjectKey()
        {
            return GetXmlDoc().Element(XmlDomains).Attribute(XmlCurrentObjectKey).Value;
        }

        /// <summary>
        /// Only the attribute changes; there is no check that a domain with that key exists.
        /// </summary>
        public void SetSelectedObjectKey(string objectKey)
        {
            XDocument xmlDocument = GetXmlDoc();
            xmlDocument.Element(XmlDomains).Attribute(XmlCurrentObjectKey).Value = objectKey;
            SetXmlData(xmlDocument);
        }

        /// <summary>
        /// Expects a domain with the key to exist: with none, FirstOrDefault yields null and the
        /// Element call throws instead of returning null.
        /// </summary>
        public string GetFolderName(string objectKey)
        {
            return GetXmlDoc().Descendants(XmlDomain)
                .Where(n => n.Element(XmlObjectKey).Value.Equals(objectKey))
                .FirstOrDefault().Element(XmlFolderName).Value;
        }
    }
}
