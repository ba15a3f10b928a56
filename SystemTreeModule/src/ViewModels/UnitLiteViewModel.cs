/*
 * Tree node for a unit under a central unit, whose children are terminal bus unit nodes. The
 * constructor shows the wait cursor and records via SetHasChild whether the provider reports
 * terminal-bus-unit children. LoadChildren shows the cursor again and fetches the terminal bus
 * units by the unit's Id. It wraps each in a TerminalBusUnitViewModel sharing this node's provider
 * and wait cursor.
 */
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources;

namespace DaldaLia.M5.Desktop.ViewModels
{
  public class UnitLiteViewModel : TreeViewItemViewModel
  {
    #region Fields

    private readonly UnitLiteModel _unit;
    private readonly IWaitCursor _waitCursor;
    private readonly IProvider _provider;

    #endregion //Fields

    public UnitLiteViewModel(IProvider provider, TreeViewItemViewModel parent, UnitLiteModel unit, IWaitCursor waitCursor) : base(parent)
    {
      _unit = unit;
      _waitCursor = waitCursor;
      _provider = provider;

      _waitCursor.Show();
      // The relation checked here is terminal bus units, matching the kind of node LoadChildren
      // builds.
      ChildRelationModel childRelation = _provider.GetChildRelation(unit, ChildRelationObjectTypes.TerminalBusUnit);
      SetHasChild(childRelation.HasChildren);
    }

    #region Properties

    public string Position
    {
      get
      {
        return _unit.Position;
      }
    }

    public string Name
    {
      get
      {
        return _unit.Name;
      }
    }

    public Unit.UnitType UnitType
    {
      get { return _unit.Type; }
    }

    #endregion //Properties

    protected override void LoadChildren()
    {
      _waitCursor.Show();

      foreach (TerminalBusUnitModel terminalBusUnit in _provider.GetTerminalBusUnits(_unit.Id))
      {
        Children.Add(new TerminalBusUnitViewModel(_provider, this, terminalBusUnit, _waitCursor));
      }
    }

    public override object GetModelObject()
    {
      return _unit;
    }
  }
}
