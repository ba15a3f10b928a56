/*
 * Tree node for a terminal bus unit, created by UnitLiteViewModel, exposing the wrapped model's
 * name and unit type for display. GetModelObject returns that model. Its constructor makes no
 * provider call and only stores the provider, model and wait cursor.
 */
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources;

namespace DaldaLia.M5.Desktop.ViewModels
{
  public class TerminalBusUnitViewModel : TreeViewItemViewModel
  {
    #region Fields

    private readonly IProvider _provider;
    private readonly TerminalBusUnitModel _terminalBusUnitModel;
    private readonly IWaitCursor _waitCursor;

    #endregion //Fields

    public TerminalBusUnitViewModel(IProvider provider, TreeViewItemViewModel parent, TerminalBusUnitModel terminalBusUnitModel, IWaitCursor waitCursor) : base(parent)
    {
      _provider = provider;
      _terminalBusUnitModel = terminalBusUnitModel;
      _waitCursor = waitCursor;
    }

    #region Properties

    public string Name
    {
      get
      {
        return _terminalBusUnitModel.Name;
      }
    }

    public Unit.UnitType UnitType
    {
      get
      {
        return _terminalBusUnitModel.UnitType;
      }
    }

    #endregion //Properties

    public override object GetModelObject()
    {
      return _terminalBusUnitModel;
    }
  }
}
