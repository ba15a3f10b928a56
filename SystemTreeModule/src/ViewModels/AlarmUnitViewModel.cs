/*
 * Tree node for a unit seen within an alarm area, wrapping a UnitLiteModel together with the area
 * id. The constructor asks the provider whether the unit has alarm-section children and records
 * that through SetHasChild. LoadChildren builds no child nodes.
 */
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources;

namespace DaldaLia.M5.Desktop.ViewModels
{
  public class AlarmUnitViewModel : TreeViewItemViewModel
  {
    #region Fields

    private readonly IProvider _provider;
    private readonly UnitLiteModel _unitLite;
    private readonly int _alarmAreaId;

    #endregion //Fields

    public AlarmUnitViewModel(IProvider provider, TreeViewItemViewModel parent, UnitLiteModel unitLite, int alarmAreaId) : base(parent)
    {
      _provider = provider;
      _unitLite = unitLite;
      _alarmAreaId = alarmAreaId;

      // Checks for alarm sections specifically, not for terminal bus units as UnitLiteViewModel
      // does.
      ChildRelationModel childRelation = _provider.GetChildRelation(unitLite, ChildRelationObjectTypes.AlarmSection);
      SetHasChild(childRelation.HasChildren);
    }

    #region Properties

    public string Name
    {
      get
      {
        return _unitLite.Name;
      }
    }

    public string Position
    {
      get
      {
        return _unitLite.Position;
      }
    }

    public Unit.UnitType UnitType
    {
      get { return _unitLite.Type; }
    }

    #endregion //Properties

    protected override void LoadChildren()
    {
    }

    public override object GetModelObject()
    {
      return _unitLite;
    }
  }
}
