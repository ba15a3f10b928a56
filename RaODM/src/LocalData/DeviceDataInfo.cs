/*
 * Holds one reader's metadata and payloads, and converts the metadata to and from a dataInfo XML
 * document. ToXml writes the scalar fields and the payload paths under a blobs element; the byte
 * arrays themselves are not written. Parse reads that format back. Only id is required, and any
 * other missing element leaves its property at its default. The Has* properties report whether a
 * payload is present.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace DaldaLia.M5.ODM.LocalData
{
    public class DeviceDataInfo
    {
        /// <summary>
        /// Backing field for Type; the setter also chooses ImageSource.
        /// </summary>
        private string _Type;

        /// <summary>
        /// only use for storage, is not reset or stored in Blob file !!!
        /// </summary>
        public int Id { get; set; }

        public string AddressHeaderAndValue { get; set; }

        public string PositionHeaderAndValue { get; set; }

        public string Type
        {
            get {return _Type;}
            // Any value other than exactly "Mif800" (case-sensitive) gets the other icon. A null
            // value throws NullReferenceException at Equals.
            set { _Type = value;
                if (_Type.Equals("Mif800"))
                    ImageSource = @"/RaODM;component/Images/MIF88.ico";
                else
                    ImageSource = @"/RaODM;component/Images/MIF810.ico";
            }
        }

        public string ImageSource { get; set; }
 
        public UInt16 DeviceAddress { get; set; }

        public string Position { get; set; }

        public string DeviceName { get; set; }

        public int FirmwareVersion { get; set; }

        public int BootloaderVersion { get; set; }

        public int HardwareRevision { get; set; }

        public string SyncStamp { get; set; }

        public TimeSpan SystemTimeDifference { get; set; }

        public byte[] DeploymentData { get; set; }

        /// <summary>
        /// This and the other byte-array Has* checks treat both null and an empty array as absent;
        /// Count() on an array is its length.
        /// </summary>
        public bool HasDeploymentData
        {
            get
            {
                if (DeploymentData == null)
                {
                    return false;
                }
                return DeploymentData.Count() > 0;
            }
        }

        public string DeploymentDataPath { get; set; }

        public byte[] IdentificationData { get; set; }

        public bool HasIdentificationData
        {
            get
            {
                if (IdentificationData == null)
                {
                    return false;
                }
                return IdentificationData.Count() > 0;
            }
        }

        public string IdentificationDataPath { get; set; }

        public byte[] UpdateData { get; set; }

        public bool HasUpdateData
        {
            get
            {
                if (UpdateData == null)
                {
                    return false;
                }
                return UpdateData.Count() > 0;
            }
        }

        public string UpdateDataPath { get; set; }

        public byte[] LogDataRequest { get; set; }

        public bool HasLogDataRequest
        {
            get
            {
                if (LogDataRequest == null)
                {
                    return false;
                }
                return LogDataRequest.Count() > 0;
            }
        }

        public string LogDataRequestPath { get; set; }

        public byte[] FactoryResetData { get; set; }

        /// <summary>
        /// Unlike the other payload paths, this one is neither written by ToXml nor read by Parse.
        /// </summary>
        public string FactoryResetBlobPath { get; set; }

        public bool HasFactoryResetBlobRequest
        {
            get
            {
                if (FactoryResetData == null)
                {
                    return false;
                }
                return FactoryResetData.Count() > 0;
            }
        }

        public bool HasMicroSwitch { get; set; }

        public bool HasKeyboard { get; set; }

        public bool HasElectronicCylinder { get; set; }

        public int LogDataLength { get; set; }

        public bool ValidDeviceConfig { get; set; }

        public bool IsDeployed { get; set; }

        public byte[] LogData { get; set; }

        /// <summary>
        /// Unlike the other Has* checks, an empty LogData array counts as present here.
        /// </summary>
        public bool HasLogData { get { return LogData != null; } }

        static public DeviceDataInfo Parse(string xmlData)
        {
            var ret = new DeviceDataInfo();

            // XDocument.Parse throws XmlException on malformed text. If the root is not dataInfo,
            // dataInfo is null and the next line throws.
            var doc = XDocument.Parse(xmlData);
            var dataInfo = doc.Element("dataInfo");


            // id is the only required element: if it is missing, reading Value on null throws, and
            // text that is not a number makes Int32.Parse throw.
            ret.Id = Int32.Parse(dataInfo.Element("id").Value);
            if (dataInfo.Element("type") != null)
            {
                ret.Type = dataInfo.Element("type").Value;
            }
            if (dataInfo.Element("address") != null)
            {
                // UInt16.Parse throws OverflowException for values outside 0 to 65535.
                ret.DeviceAddress = UInt16.Parse(dataInfo.Element("address").Value);
            }

            if (dataInfo.Element("name") != null)
            {
                ret.DeviceName = dataInfo.Element("name").Value;
            }
            if (dataInfo.Element("pos") != null)
            {
                ret.Position = dataInfo.Element("pos").Value;
            }
         
            // The position header text is put in front of the raw value; for example, pos "A1"
            // becomes HeaderPosition followed by "A1".
            if (dataInfo.Element("pos") != null)
            {
                ret.PositionHeaderAndValue = UpdateReaderTexts.HeaderPosition + dataInfo.Element("pos").Value;
            }
          
            if (dataInfo.Element("syncStamp") != null)
            {
                ret.SyncStamp = dataInfo.Element("syncStamp").Value;
            }

            var keyBoardNode = dataInfo.Element("hasKeyboard");
            if (keyBoardNode != null)
            {
                // Boolean.Parse ignores case, so it accepts both "True" from bool.ToString() and
                // "true" from XElement's own formatting. Any other text throws FormatException.
                ret.HasKeyboard = Boolean.Parse(keyBoardNode.Value);
            }

            var cylinderNode = dataInfo.Element("hasElectronicCylinder");
            if (cylinderNode != null)
            {
                ret.HasElectronicCylinder = Boolean.Parse(cylinderNode.Value);
            }

            var node = dataInfo.Element("firmwareVersion");
            if (node != null)
            {
                ret.FirmwareVersion = int.Parse(node.Value);
            }

            node = dataInfo.Element("bootloaderVersion");
            if (node != null)
            {
                ret.BootloaderVersion = int.Parse(node.Value);
            }

            node = dataInfo.Element("hardwareRevision");
            if (node != null)
            {
                ret.HardwareRevision = int.Parse(node.Value);
            }

            // This element name must match ToXml exactly, letter for letter, or the flag is
            // silently skipped on load.
            node = dataInfo.Element("deviceConfignValid");
            if (node != null)
            {
                ret.ValidDeviceConfig = Boolean.Parse(node.Value);
            }


            node = dataInfo.Element("isDeployed");
            if (node != null)
            {
                ret.IsDeployed = Boolean.Parse(node.Value);
            }


            node = dataInfo.Element("hasMicroSwitch");
            if (node != null)
            {
                ret.HasMicroSwitch = Boolean.Parse(node.Value);
            }

            // Stays zero when the element is absent.
            ret.SystemTimeDifference = new TimeSpan();
            var timeDifferenceNode = dataInfo.Element("systemTimeDifference");
            if (timeDifferenceNode != null)
            {
                // ToXml writes TimeSpan.ToString(), which uses the invariant constant format, for
                // example "01:30:00". Parsing with the invariant culture reads it back to the same
                // value.
                ret.SystemTimeDifference = TimeSpan.Parse(timeDifferenceNode.Value,
                    CultureInfo.InvariantCulture);
            }

            // Only the paths and the log length are read; every byte-array payload is still null
            // after Parse.
            var blobs = dataInfo.Element("blobs");

            if (blobs != null)
            {
                if (blobs.Element("DeploymentBlob") != null)
                {
                    ret.DeploymentDataPath = blobs.Element("DeploymentBlob").Value;
                }

                if (blobs.Element("IdentificationBlob") != null)
                {
                    ret.IdentificationDataPath = blobs.Element("IdentificationBlob").Value;
                }

                if (blobs.Element("UpdateBlob") != null)
                {
                    ret.UpdateDataPath = blobs.Element("UpdateBlob").Value;
                }

                if (blobs.Element("LogDataRequestBlob") != null)
                {
                    ret.LogDataRequestPath = blobs.Element("LogDataRequestBlob").Value;
                }

                // LogDataLength sits inside blobs rather than at the top level, to match where
                // ToXml writes it.
                if (blobs.Element("LogDataLength") != null)
                {
                    ret.LogDataLength = int.Parse(blobs.Element("LogDataLength").Value);
                }
            }


            return ret;
        }

        public string ToXml()
        {
            // Null strings, such as an unset DeviceName, produce empty elements, which Parse reads
            // back as "" rather than null. A null Type therefore returns as "", which gets the
            // non-Mif800 icon. Values of type bool passed directly, such as ValidDeviceConfig, are
            // written lowercase ("true"), while the ones that go through ToString() come out as
            // "True".
            var doc = new XDocument(new XElement("dataInfo",
                                                 new XElement("id", Id),
                                                 new XElement("type", Type),
                                                 new XElement("address", DeviceAddress),
                                                 new XElement("name", DeviceName),
                                                 new XElement("pos", Position),
                                                 new XElement("syncStamp", SyncStamp),
                                                 new XElement("systemTimeDifference", SystemTimeDifference.ToString()),
                                                 new XElement("hasKeyboard", HasKeyboard.ToString()),
                                                 new XElement("hasElectronicCylinder", HasElectronicCylinder.ToString()),    
                                                 new XElement("firmwareVersion",
                                                              FirmwareVersion.ToString(CultureInfo.InvariantCulture)),
                                                 new XElement("bootloaderVersion",
                                                              BootloaderVersion.ToString(CultureInfo.InvariantCulture)),
                                                 new XElement("hardwareRevision",
                                                              HardwareRevision.ToString(CultureInfo.InvariantCulture)),
                                                 new XElement("deviceConfignValid", ValidDeviceConfig),
                                                 new XElement("isDeployed", IsDeployed),
                                                 new XElement("hasMicroSwitch", HasMicroSwitch.ToString()),
                                                 new XElement("blobs",
                                                              new XElement("DeploymentBlob", DeploymentDataPath),
                                                              new XElement("IdentificationBlob", IdentificationDataPath),
                                                              new XElement("UpdateBlob", UpdateDataPath),
                                                              new XElement("LogDataRequestBlob", LogDataRequestPath),
                                                              new XElement("LogDataLength", LogDataLength)
                                                     )
                                     ));


            // XDocument.ToString() returns indented XML without an XML declaration.
            return doc.ToString();
        }
    }
}
