/*
 * Counts how often each feature of each module is used, keeping one integer per feature in an
 * INI-format file named after the running application under the user settings directory. Each call
 * reads the stored count through the Win32 profile functions, adds one and writes it back, and any
 * exception is logged rather than thrown.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using ApplicationConfiguration;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.UsageCounterContract;

namespace DaldaLia.M5.UsageCounter
{
    public class UsageCounterToIniFile : IUsageCounter
    {
        private readonly ILogger _logger;
        private readonly IApplicationConfiguration _applicationConfiguration;

        [DllImport("kernel32.dll", ExactSpelling = false, SetLastError = false)]
        private static extern int GetPrivateProfileIntA(string lpApplicationName, string lpKeyName, int nDefault, string lpFileName);

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string value, string filePath);

        public UsageCounterToIniFile(ILogger logger, IApplicationConfiguration applicationConfiguration)
        {
            _logger = logger;
            _applicationConfiguration = applicationConfiguration;
        }

        public void IncrementUsage<TEnum, TFeature>(TEnum module, TFeature feature)
        {
            var userSettingsDirectory = _applicationConfiguration.UserSettingsDirectory;

            // With no settings directory configured, the use is not counted and nothing is logged.
            if (string.IsNullOrEmpty(userSettingsDirectory)) return;

            // A host with no entry assembly (a web host) counts under the caller's assembly.
            var entryAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
            var entryName = entryAssembly.GetName().Name;

            // For example, an entry assembly named Shop writes to "Shop Usage.log".
            var path = Path.Combine(userSettingsDirectory, $"{entryName} Usage.log");

            try
            {
                // The module value names the INI section and the feature value names the key, so
                // counts are grouped per module.
                var section = module.ToString();
                var key = feature.ToString();
                
                // A missing file, section or key reads as the default 0, so the first use stores
                // 1.
                var lastUsageValue = GetPrivateProfileIntA(section, key, 0, path);
                var usageValueIncremented = lastUsageValue + 1;
                // The invariant culture keeps the stored digits independent of the user's locale.
                WritePrivateProfileString(section, key, usageValueIncremented.ToString(CultureInfo.InvariantCulture), path);
            }
            catch (Exception exception)
            {
                _logger.Error($"An unhandled error occured in UsageCounterToIniFile, trying to write to file '{path}'");
                _logger.Error(exception);
            }
        }
    }
}
