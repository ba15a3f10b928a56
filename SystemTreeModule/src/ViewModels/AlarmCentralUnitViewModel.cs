/*
 * Tree node for a central unit shown within one alarm area. Its children are that unit's alarm
 * inputs that belong to the same area. The constructor asks the provider whether alarm-unit
 * children exist and passes the answer to SetHasChild. The child nodes are only built in
 * LoadChildren, each an AlarmUnitInputViewModel wrapping one AlarmSectionModel.
 */
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources;

namespace DaldaLia.M5.Desktop.ViewModels
{
  public class AlarmCentralUnitViewModel : TreeViewItemViewModel
  {
    #region Fields

    /// <summary>
    /// Area filter kept so that LoadChildren asks for this unit's inputs within that area only.
    /// </summary>
    private readonly int _alarmAreaId;
    private readonly CentralUnitModel _centralUnit;
    private readonly IProvider _provider;

    #endregion //Fields

    public AlarmCentralUnitViewModel(IProvider provider, TreeViewItemViewModel parent, CentralUnitModel centralUnit, int alarmAreaId) : base(parent)
    {
      _provider = provider;
      _centralUnit = centralUnit;
      _alarmAreaId = alarmAreaId;

      ChildRelationModel childRelation = _provider.GetChildRelation(centralUnit, ChildRelationObjectTypes.AlarmUnit);
      SetHasChild(childRelation.HasChildren);
    }

    #region Properties

    public string Name
    {
      get
      {
        return _centralUnit.Name;
      }
    }

    public string Position
    {
      get
      {
        return _centralUnit.Position;
      }
    }

    #endregion //Properties

    protected override void LoadChildren()
    {
      // The results are filtered by both the central unit's Id and the stored area id.
      foreach (AlarmSectionModel alarmSection in _provider.GetUnitsInputsByAlarmArea(_centralUnit.Id, _alarmAreaId))
      {
        Children.Add(new AlarmUnitInputViewModel(_provider, this, alarmSection));
      }
    }

    public override object GetModelObject()
    {
      return _centralUnit;
    }
  }
}
