using System;
using System.Collections.ObjectModel;

namespace DaldaLia.M5.LanguageServices
{
  /// <summary>
  /// Gives the texts of the user interface in the current language, and the languages to choose from.
  /// </summary>
  public interface ILanguageService
  {
    ReadOnlyCollection<LanguageInfo> SupportedLanguages { get; }

    LanguageInfo CurrentLanguage { get; set; }

    void SetCurrentLanguage( Language language );

    string GetText<TEnum>( TEnum id, params object[] parameters );

    event EventHandler LanguageChanged;
  }
}
