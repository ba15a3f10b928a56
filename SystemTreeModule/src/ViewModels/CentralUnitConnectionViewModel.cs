/*
 * Tree node for a central unit connection, sitting under a domain node. Its children are
 * CentralUnitViewModel nodes for the central units on this connection. The constructor shows the
 * wait cursor before asking the provider whether central-unit children exist. LoadChildren shows
 * the cursor again before fetching the units by connection id. The same provider and wait cursor
 * are handed down to each child.
 */
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources;

namespace DaldaLia.M5.Desktop.ViewModels
{
  internal class CentralUnitConnectionViewModel : TreeViewItemViewModel
  {
    #region Fields

    private readonly CentralUnitConnectionModel _centralUnitConnection;
    private readonly IWaitCursor _waitCursor;
    private readonly IProvider _provider;

    #endregion //Fields

    public CentralUnitConnectionViewModel(IProvider provider, TreeViewItemViewModel parent, CentralUnitConnectionModel centralUnitConnection, IWaitCursor waitCursor) : base(parent)
    {
      _centralUnitConnection = centralUnitConnection;
      _waitCursor = waitCursor;
      _provider = provider;

      _waitCursor.Show();
      ChildRelationModel childRelation = _provider.GetChildRelation(centralUnitConnection, ChildRelationObjectTypes.CentralUnit);
      SetHasChild(childRelation.HasChildren);
    }

    #region Properties

    public string Name
    {
      get
      {
        return _centralUnitConnection.Name;
      }
    }

    #endregion //Properties

    protected override void LoadChildren()
    {
      _waitCursor.Show();

      // Looked up by the connection's Id, whereas the domain level passes its whole model to the
      // provider.
      foreach (CentralUnitModel centralUnit in _provider.GetCentralUnits(_centralUnitConnection.Id))
      {
        Children.Add(new CentralUnitViewModel(_provider, this, centralUnit, _waitCursor));
      }
    }

    public override object GetModelObject()
    {
      return _centralUnitConnection;
    }
  }
}
