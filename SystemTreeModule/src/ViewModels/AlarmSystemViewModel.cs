/*
 * Tree node for an alarm system whose children are alarm area nodes. The constructor records
 * through SetHasChild whether the provider reports alarm-area children. LoadChildren then shows
 * the wait cursor and builds the child list. It puts one locally built entry covering all areas
 * first, followed by one node per area the provider returns. Every child receives the same
 * provider, wait cursor, language service and logger.
 */
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources;

namespace DaldaLia.M5.Desktop.ViewModels
{
  public class AlarmSystemViewModel : TreeViewItemViewModel
  {
    private enum TextTranslations
    {
      /// <summary>
      /// Key handed to ILanguageService.GetText to obtain the display name of the combined entry.
      /// </summary>
      AllAlarmAreas = 59650,
    }

    #region Fields

    private readonly AlarmSystemModel _alarmSystem;
    private readonly IWaitCursor _waitCursor;
    private readonly ILanguageService _languageService;
    private readonly IProvider _provider;

    private readonly ILogger _logger;

    #endregion //Fields

    public AlarmSystemViewModel(IProvider provider, TreeViewItemViewModel parent, AlarmSystemModel alarmSystem, IWaitCursor waitCursor, ILanguageService languageService, ILogger logger)
      : base(parent)
    {
      _provider = provider;
      _alarmSystem = alarmSystem;
      _waitCursor = waitCursor;
      _languageService = languageService;
      _logger = logger;

      ChildRelationModel childRelation = _provider.GetChildRelation(alarmSystem, ChildRelationObjectTypes.AlarmArea);
      SetHasChild(childRelation.HasChildren);
    }

    protected override void LoadChildren()
    {
      _waitCursor.Show();

      // The combined entry is not fetched from the provider but built here with Id -1 and a
      // translated name. The true flag passed with it sets it apart from the real areas, which are
      // passed false.
      AlarmAreaModel alarmArea = new AlarmAreaModel
                                 {
                                   Id = -1,
                                   Name = _languageService.GetText(TextTranslations.AllAlarmAreas)
                                 };

      Children.Add(new AlarmAreaViewModel(_provider, this, _alarmSystem, alarmArea, true, _waitCursor, _languageService, _logger));

      foreach (BaseModel alarmAreaModel in _provider.GetChildren(_alarmSystem, ChildRelationObjectTypes.AlarmArea))
      {
        // GetChildren returns BaseModel items, so each is cast; an item of another type would
        // throw InvalidCastException here.
        Children.Add(new AlarmAreaViewModel(_provider, this, _alarmSystem, (AlarmAreaModel)alarmAreaModel, false, _waitCursor, _languageService, _logger));
      }
    }

    #region Properties

    public string Name
    {
      get
      {
        return _alarmSystem.Name;
      }
    }

    public override object GetModelObject()
    {
      return _alarmSystem;
    }

    #endregion //Properties

    #region Properties

    public string CentralUnitConnectionName
    {
      get
      {
        // Requires CentralUnitConnection to be set on the model; a null connection makes this
        // getter throw.
        return _alarmSystem.CentralUnitConnection.Name;
      }
    }

    #endregion //Properties
  }
}
