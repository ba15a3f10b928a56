using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.LanguageServices
{
  /// <summary>
  /// Finds the installed language files: one Win32 resource DLL per language, named after the language
  /// (Languages\Swedish.dll, Languages\English.dll, ...) in the program's folder.
  /// </summary>
  internal static class LanguageFileHelper
  {
    internal static List<LanguageInfo> LoadLanguageFiles( ILogger logger )
    {
      var languages = new List<LanguageInfo>();
      foreach ( Language language in Enum.GetValues( typeof( Language ) ) )
      {
        var fullPath = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Languages", language + ".dll" );
        if ( !File.Exists( fullPath ) )
        {
          continue;
        }
        var fileVersion = FileVersionInfo.GetVersionInfo( fullPath );
        languages.Add( new LanguageInfo
        {
          Language = language,
          Name = language.ToString(),
          FileName = Path.GetFileName( fullPath ),
          FullPath = fullPath,
          Version = new Version( fileVersion.FileMajorPart, fileVersion.FileMinorPart, fileVersion.FileBuildPart, fileVersion.FilePrivatePart )
        } );
        logger.Debug( "Found language file " + fullPath );
      }
      // With no language file installed the default language stands without a file, and every text shows its id.
      if ( languages.Count == 0 )
      {
        logger.Error( "No language files found in " + Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Languages" ) );
        languages.Add( new LanguageInfo { Language = Language.Swedish, Name = Language.Swedish.ToString() } );
      }
      return languages;
    }
  }
}
