using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DaldaLia.M5.LanguageServices
{
  /// <summary>
  /// The Win32 calls that load a language resource file and read its string table (Windows only).
  /// </summary>
  internal static class WinApi
  {
    [DllImport( "kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true )]
    internal static extern IntPtr LoadLibrary( string path );

    [DllImport( "kernel32.dll", SetLastError = true )]
    internal static extern bool FreeLibrary( IntPtr handle );

    [DllImport( "user32.dll", CharSet = CharSet.Unicode )]
    internal static extern int LoadString( IntPtr handle, uint id, StringBuilder buffer, int bufferMax );
  }
}
