using System;
using System.Reflection;

namespace SystemResources
{
    public static class ApplicationVersion
    {
        /// <summary>
        /// The version of the running program (of the calling assembly where the host has no entry assembly).
        /// </summary>
        public static Version GetAssemblyVersion()
        {
            return (Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).GetName().Version;
        }
    }
}
