namespace DaldaLia.M5.LanguageServices
{
  /// <summary>
  /// The interface languages. The numbers follow the language numbers that the data access hands to RaServer
  /// (Arabic 0 to Swedish 4).
  /// </summary>
  public enum Language
  {
    Arabic,
    Urdu,
    English,
    Danish,
    Swedish
  }
}
