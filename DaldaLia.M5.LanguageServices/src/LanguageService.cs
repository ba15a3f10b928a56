using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DaldaLia.M5.LoggingContract;
using System.Text;
using System.Globalization;

namespace DaldaLia.M5.LanguageServices
{
  public class LanguageService : ILanguageService
  {
    private readonly List<LanguageInfo> _installedLanguages;
    private readonly ILogger _logger;
    private IntPtr _currentLanguageFilePointer = IntPtr.Zero;
    private LanguageInfo _currentLanguage;
    public LanguageService( ILogger logger )
    {
      _logger = logger;
      _installedLanguages = LanguageFileHelper.LoadLanguageFiles( logger );
      SetDefaultLanguage();
    }

    private void SetDefaultLanguage()
    {
      // Set Swedish as default language if it is available, otherwise use the first installed language.
      if ( _installedLanguages.Any( languageInfo => ( languageInfo.Language == Language.Swedish ) ) )
      {
        SetCurrentLanguage( Language.Swedish );
      }
      else
      {
        CurrentLanguage = _installedLanguages[0];
      }
    }

    /// <summary>
    /// Gets the list of supported languages.
    /// </summary>
    public ReadOnlyCollection<LanguageInfo> SupportedLanguages
    {
      get
      {
        // The wrapper reflects the internal list rather than a snapshot of it.
        return new ReadOnlyCollection<LanguageInfo>( _installedLanguages );
      }
    }

    /// <summary>
    /// Gets or sets the currently set language.
    /// </summary>
    public LanguageInfo CurrentLanguage
    {
      get => _currentLanguage;
      set
      {
        // Setting the same language again reloads nothing and raises no event.
        if ( value == _currentLanguage )
        {
          return;
        }

        // The previous library is freed before the new one is loaded, so this instance holds at
        // most one handle.
        if ( _currentLanguageFilePointer != IntPtr.Zero )
        {
          WinApi.FreeLibrary( _currentLanguageFilePointer );
          _currentLanguageFilePointer = IntPtr.Zero;
        }

        _currentLanguage = value;
        // A language with no file (the default when none is installed) loads nothing.
        _currentLanguageFilePointer = _currentLanguage.FullPath == null ? IntPtr.Zero : WinApi.LoadLibrary( _currentLanguage.FullPath );

        _logger.Info( "Current language set to: " + $"'{_currentLanguage.Name}'/[{_currentLanguage.Language}] in {_currentLanguage.FileName} v{_currentLanguage.Version}" );

        // The event is raised only after the new library is loaded, so handlers that call GetText
        // get the new language.
        LanguageChanged?.Invoke( this, new EventArgs() );
      }
    }

    /// <summary>
    /// Sets the current language.
    /// </summary>
    /// <param name="language">The language to set as current.</param>
    public void SetCurrentLanguage( Language language )
    {
      foreach ( LanguageInfo info in SupportedLanguages )
      {
        if ( info.Language == language )
        {
          CurrentLanguage = info;
          return;
        }
      }
      throw new ApplicationException( $"The language '{language}' is not installed on the computer and cannot be set." );
    }

    /// <summary>
    /// Gets a translated string value based on the ID (enum) and with substituted parameters.
    /// Strings in resource files needs to be a .NET string, eg. use %s for string parameters.
    /// No value set for parameter will result in 'NA'.
    /// </summary>
    /// <typeparam name="TEnum">An enum type.</typeparam>
    /// <param name="id">The ID to translate.</param>
    /// <param name="parameters">The parameters to substitute to the format string.</param>
    /// <returns>A translated format string.</returns>
    public string GetText<TEnum>( TEnum id, params object[] parameters )
    {
      StringBuilder sb = new StringBuilder( 2000 );

      // With no library loaded, or when LoadString returns 0 because the ID has no string in the
      // current library, the enum name is returned in its place. The ID is converted to uint, so an
      // enum value outside the uint range throws.
      if ( _currentLanguageFilePointer != IntPtr.Zero && WinApi.LoadString( _currentLanguageFilePointer, (uint)Convert.ChangeType( id, typeof( uint ) ), sb, sb.Capacity + 1 ) != 0 )
      {
        // The count must start at 0 so that placeholders are numbered from {0}.
        int numArgsInFormat = 0;
        string format = CreateDotNetFormattedString( sb.ToString(), ref numArgsInFormat );
        // Extra "NA" arguments keep string.Format from throwing when the text has more %s than the
        // caller passed. For example, "On the %s %s, %s" with one argument is formatted with ["x",
        // "NA", "NA"].
        if ( numArgsInFormat > parameters.Length )
        {
          List<object> newParameters = parameters.ToList();
          for ( int i = 0; i < numArgsInFormat - parameters.Length; i++ )
          {
            newParameters.Add( "NA" );
          }
          parameters = newParameters.ToArray();
        }
        return string.Format( format, parameters );
      }
      return id.ToString();
    }

    /// <summary>
    /// Creates a .NET formatted string by replacing all instances of %s to {i} starting at index 0.
    /// Example: string "On the %s %s, %s" will be converted to "On the {0} {1}, {2}" and the index is set to 3
    /// </summary>
    /// <param name="text">The .NET formattable string to translate.</param>
    /// <param name="index">The index used in the substitution.</param>
    /// <returns>The .NET formattable string.</returns>
    private static string CreateDotNetFormattedString( string text, ref int index )
    {
      int firstInstance = text.IndexOf( "%s", StringComparison.Ordinal );
      // %s was found, replace from where we found it
      if ( firstInstance != -1 )
      {
        // Remove the first instance of the format identifier
        text = text.Remove( firstInstance, "%s".Length );
        // Insert the equivalent index and use by invariant culture.
        text = text.Insert( firstInstance, "{" + index.ToString( CultureInfo.InvariantCulture ) + "}" );
        // Increment the identifier index
        index = index + 1;
        // Recursively check next identifier.
        return CreateDotNetFormattedString( text, ref index );
      }
      // No more instances of %s to handle, break and return
      return text;
    }

    public event EventHandler LanguageChanged;
  }
}
