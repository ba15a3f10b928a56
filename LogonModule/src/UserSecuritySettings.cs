/*
 * Persists the user's remembered systems and the last-used server and system names in an XML file
 * under the configured user settings directory. LoadSelectedSystems resets every property to empty
 * and then fills it from the file if one exists. SaveSelectedSystem rewrites the whole file from
 * the current properties. Both use one layout: a root element with three name attributes, and one
 * system element per entry holding the service address as its text. SelectedRcardSystems is null
 * until the first load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Practices.Prism.ViewModel;
using System.Xml.Linq;
using ApplicationConfiguration;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.Desktop
{
    public class UserSecuritySettings : NotificationObject
    {
        private readonly IApplicationConfiguration _applicationConfiguration;
        
        private string SettingsFolder
        {
            get { return _applicationConfiguration.UserSettingsDirectory;}
        }

        private string SelectedRcardSystemsFile
        {
            get
            {
                return Path.Combine(SettingsFolder, "SelectedRcardSystems.xml");
            }
        }

        /// <summary>
        /// Creates the settings directory if it is missing, so SaveSelectedSystem can write without
        /// checking.
        /// </summary>
        public UserSecuritySettings(IApplicationConfiguration applicationConfiguration)
        {
            _applicationConfiguration = applicationConfiguration;

            if (!Directory.Exists(SettingsFolder))
                Directory.CreateDirectory(SettingsFolder);
        }

        public string ServerName { get; set; }

        public List<RcardSystemInfo> SelectedRcardSystems { get; set; }

        public string LastServerName { get; set; }

        public string LastSystemName { get; set; }

        #region Public Methods

        /// <summary>
        /// Starts from empty values, so nothing from an earlier load survives. Without a file, the
        /// list is empty and the names are empty strings. A malformed file makes XDocument.Load
        /// throw after this reset, which leaves the properties empty.
        /// </summary>
        public void LoadSelectedSystems()
        {
            SelectedRcardSystems = new List<RcardSystemInfo>();
            LastServerName = "";
            LastSystemName = "";
            ServerName = "";

             if(File.Exists(SelectedRcardSystemsFile))
             {
                    var doc = XDocument.Load(SelectedRcardSystemsFile);
                    // Root attributes are optional; each missing one keeps its empty default.
                    var attribute = doc.Root.Attribute("ServerName");
					if (attribute != null)
					{
						ServerName = attribute.Value;
					}

					attribute = doc.Root.Attribute("LastSystemName");
					if (attribute != null)
					{
						LastSystemName = attribute.Value;
					}

					attribute = doc.Root.Attribute("LastServerName");
					if (attribute != null)
					{
						LastServerName = attribute.Value;
					}

                    // Descendants finds system elements at any depth, not only directly under the
                    // root.
                    foreach(var sys in doc.Descendants("system"))
                    {
                        // The explicit string cast gives null when SystemName is absent, whereas a
                        // missing Identity becomes an empty string.
                        var systemModel = new RcardSystemModel
                                              {
                                                   
                                                  SystemName = (string)sys.Attribute("SystemName"),
                                              };

                        string identity = "";

                        var identityAttribute = sys.Attribute("Identity");
						if (identityAttribute != null)
						{
							identity = identityAttribute.Value;
						}

                        // The element's text is the service address, and a missing ServiceVersion
                        // stays null. Every loaded entry is marked selected.
                        var rcardSystemInfo = new RcardSystemInfo(sys.Value,
                            (string)sys.Attribute("ServiceVersion"),
                            systemModel,
                            identity)
                            {
                                IsSelected = true
                            };

                        SelectedRcardSystems.Add(rcardSystemInfo);
                    }
             
            }
        }

        /// <summary>
        /// Rewrites the whole file in the layout LoadSelectedSystems reads. SelectedRcardSystems
        /// must be non-null; a null name, Identity or ServiceVersion is written as empty.
        /// </summary>
        public void SaveSelectedSystem()
        {
            var doc = new XDocument();

            var systems = new XElement("rcardsystems");
            systems.Add(new XAttribute("ServerName", ServerName ?? ""));
            systems.Add(new XAttribute("LastSystemName", LastSystemName ?? ""));
            systems.Add(new XAttribute("LastServerName", LastServerName ?? ""));
           

            // Entries are written in list order under a root named rcardsystems; IsSelected is not
            // stored.
            foreach(var sys in SelectedRcardSystems)
            {
                systems.Add(new XElement("system", 
                    sys.ServiceAddress,
                    new XAttribute("SystemName", sys.SystemName ?? ""),
                    new XAttribute("Identity", sys.Identity ?? ""),
                    new XAttribute("ServiceVersion", sys.ServiceVersion ?? "")));

            }

            doc.Add(systems);
            // Overwrites any existing file at that path.
            doc.Save(SelectedRcardSystemsFile);
        }

        #endregion Public Methods
    }
}
