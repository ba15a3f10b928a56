/*
 * Root tree node for a domain: it is built with a null parent and its children are central unit
 * connection nodes. Construction shows the wait cursor and records via SetHasChild whether the
 * provider reports central-unit-connection children. LoadChildren later fetches the connections
 * for this domain. It wraps each in a CentralUnitConnectionViewModel that shares this node's
 * provider and wait cursor.
 */
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources;

namespace DaldaLia.M5.Desktop.ViewModels
{
  public class DomainViewModel : TreeViewItemViewModel
  {
    #region Fields

    private readonly DomainModel _domain;
    private readonly IWaitCursor _waitCursor;
    private readonly IProvider _provider;

    #endregion //Fields

    public DomainViewModel(IProvider provider, DomainModel domain, IWaitCursor waitCursor) : base(null)
    {
      _provider = provider;
      _domain = domain;
      _waitCursor = waitCursor;

      _waitCursor.Show();
      ChildRelationModel childRelation = provider.GetChildRelation(domain, ChildRelationObjectTypes.CentralUnitConnection);
      SetHasChild(childRelation.HasChildren);
    }

    #region Properties

    public string Name
    {
      get
      {
        return _domain.Name;
      }
    }

    #endregion //Properties

    protected override void LoadChildren()
    {
      _waitCursor.Show();

      // The domain model itself is passed, so the provider chooses the connections from it.
      foreach (CentralUnitConnectionModel centralUnitConnection in _provider.GetCentralUnitConnections(_domain))
      {
        Children.Add(new CentralUnitConnectionViewModel(_provider, this, centralUnitConnection, _waitCursor));
      }
    }

    public override object GetModelObject()
    {
      return _domain;
    }
  }
}
