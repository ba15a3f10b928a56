/*
 * Tree node for a central unit that can nest further central units as well as units. The
 * constructor shows the wait cursor and records whether the provider reports central-unit-unit
 * children. LoadChildren fetches both kinds and adds them in a fixed order. Nested central units
 * come first, each again a CentralUnitViewModel that can nest in turn, followed by
 * UnitLiteViewModel nodes.
 */
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources;

namespace DaldaLia.M5.Desktop.ViewModels
{
  public class CentralUnitViewModel : TreeViewItemViewModel
  {
    #region Fields

    private readonly CentralUnitModel _centralUnit;
    private readonly IWaitCursor _waitCursor;
    private readonly IProvider _provider;

    #endregion //Fields

    public CentralUnitViewModel(IProvider provider, TreeViewItemViewModel parent, CentralUnitModel centralUnit, IWaitCursor waitCursor) : base(parent)
    {
      _centralUnit = centralUnit;
      _waitCursor = waitCursor;
      _provider = provider;

      _waitCursor.Show();
      ChildRelationModel childRelation = _provider.GetChildRelation(centralUnit, ChildRelationObjectTypes.CentralUnitUnit);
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
      _waitCursor.Show();

      // This overload takes the model and returns the central units nested under this one; they
      // are listed before any units.
      foreach (CentralUnitModel centralUnit in _provider.GetCentralUnits(_centralUnit))
      {
        Children.Add(new CentralUnitViewModel(_provider, this, centralUnit, _waitCursor));
      }

      // Units are fetched by the central unit's Id and appended after the nested central units.
      foreach (UnitLiteModel unit in _provider.GetUnits(_centralUnit.Id))
      {
        Children.Add(new UnitLiteViewModel(_provider, this, unit, _waitCursor));
      }
    }

    public override object GetModelObject()
    {
      return _centralUnit;
    }
  }
}
