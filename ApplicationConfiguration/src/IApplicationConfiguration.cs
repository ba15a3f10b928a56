/*
 * Declares application identity, settings folders and string key/value access; implementers expect
 * SetApplicationDetails before other members return values.
 */
using System;

namespace ApplicationConfiguration
{
	public interface IApplicationConfiguration
	{
		string ApplicationName { get; }

		Version ApplicationVersion { get; }

		string UserSettingsDirectory { get; }
		string GlobalSettingsDirectory { get; }

		void SetApplicationDetails(string productName, string applicationName, Version version);

		void SetValue(string key, string value);
		string GetValue(string key, string defaultValue);
	}
}
