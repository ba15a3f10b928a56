/*
 * Keeps per-user string settings in an XML file and works out a per-user and a machine-wide
 * settings folder. One of the two Set…Details methods must run first. It fills the name, version
 * and directory properties, creates any missing folders and derives UserSettingsFile from them.
 * After that, SetValue and GetValue each load that file, or create it. SetValue saves the whole
 * file back after every change.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ApplicationConfiguration
{
	public class ApplicationConfiguration
		: IApplicationConfiguration
	{
		public string ProductName { get; private set; }
		public string ApplicationName { get; private set; }

		public Version ApplicationVersion { get; private set; }

		public string UserSettingsDirectory { get; private set; }

		public string GlobalSettingsDirectory { get; private set; }

		public string UserSettingsFile { get; private set; }

		public void SetApplicationDetails(string productName, string applicationName, Version version)
		{
			ProductName = productName;
			ApplicationName = applicationName;
			ApplicationVersion = version;


			// A relative path placed under both roots, so user and global settings share the same
			// company/product layout.
			string companyProductFolder = Path.Combine("Contoso Ltd", ProductName);

			string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			UserSettingsDirectory = Path.Combine(localAppData, companyProductFolder);
			if (!Directory.Exists(UserSettingsDirectory))
			{
				Directory.CreateDirectory(UserSettingsDirectory);
			}

			string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			GlobalSettingsDirectory = Path.Combine(commonAppData, companyProductFolder);
			if (!Directory.Exists(GlobalSettingsDirectory))
			{
				Directory.CreateDirectory(GlobalSettingsDirectory);
			}

			// For example, ApplicationName "Editor" gives "Editor user.config" inside
			// UserSettingsDirectory.
			UserSettingsFile = Path.Combine(UserSettingsDirectory, $"{ApplicationName} user.config");
		}

		public void SetOdmApplicationDetails(string productName, string applicationName, Version version)
		{
			ProductName = productName;
			ApplicationName = applicationName;
			ApplicationVersion = version;


			string companyProductFolder = Path.Combine("Contoso Ltd", ProductName);

			// Matches SetApplicationDetails except that user settings go under the user's
			// documents folder rather than local application data.
			string documentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			UserSettingsDirectory = Path.Combine(documentsFolder, companyProductFolder);
			if (!Directory.Exists(UserSettingsDirectory))
			{
				Directory.CreateDirectory(UserSettingsDirectory);
			}

			string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			GlobalSettingsDirectory = Path.Combine(commonAppData, companyProductFolder);
			if (!Directory.Exists(GlobalSettingsDirectory))
			{
				Directory.CreateDirectory(GlobalSettingsDirectory);
			}

			UserSettingsFile = Path.Combine(UserSettingsDirectory, $"{ApplicationName} user.config");
		}

		public void SetValue(string key, string value)
		{
			var document = GetOrCreateSettingsFile();

			var root = document.Root;
			// Key must be a valid XML element name or the name conversion throws; SingleOrDefault
			// throws if the file holds the key twice.
			var valueElement = root.Elements(key).SingleOrDefault(element => element.Name == key);

			if (valueElement == null)
			{
				// Only newly added entries get the type attribute; existing elements keep theirs
				// when their value is replaced.
				root.Add(new XElement(key, new XAttribute("type", "string"), value));
			}
			else
			{
				valueElement.Value = value;
			}

			document.Save(UserSettingsFile);
		}

		public string GetValue(string key, string defaultValue)
		{
			var document = GetOrCreateSettingsFile();

			var root = document.Root;
			var valueElement = root.Elements(key).SingleOrDefault(element => element.Name == key);

			if (valueElement != null)
			{
				return valueElement.Value;
			}

			// A missing key returns the default without writing it to the file.
			return defaultValue;
		}

		private XDocument GetOrCreateSettingsFile()
		{
			// Even a first read creates the file, with an empty usersettings root, so GetValue can
			// write to disk.
			if (!File.Exists(UserSettingsFile))
			{
				var document = new XDocument(new XElement("usersettings"));
				document.Save(UserSettingsFile);
				return document;
			}

			return XDocument.Load(UserSettingsFile);
		}
	}
}
