using System;

namespace DaldaLia.M5.LanguageServices
{
  /// <summary>
  /// An installed language: the language, its name and the resource file that holds its texts.
  /// </summary>
  public class LanguageInfo
  {
    public Language Language { get; set; }

    public string Name { get; set; }

    public string FileName { get; set; }

    public string FullPath { get; set; }

    public Version Version { get; set; }
  }
}
