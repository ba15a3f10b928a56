/*
 * Leaf tree node for one alarm input (an AlarmSectionModel), created by AlarmCentralUnitViewModel
 * and FolderViewModel. It never has children: the constructor passes false to SetHasChild and
 * LoadChildren adds nothing. Its properties read straight from the wrapped section model, with
 * Name and Portnumber shaping values for display.
 */
using System.Globalization;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.Desktop.ViewModels
{
  public class AlarmUnitInputViewModel : TreeViewItemViewModel
  {
    #region Fields

    private readonly IProvider _provider;
    private readonly AlarmSectionModel _sectionModel;

    #endregion //Fields

    public AlarmUnitInputViewModel(IProvider provider, TreeViewItemViewModel parent, AlarmSectionModel sectionModel) : base(parent)
    {
      _provider = provider;
      _sectionModel = sectionModel;

      SetHasChild(false);
    }

    public int AlarmAreaId
    {
      get
      {
        return _sectionModel.CompositeId.AlarmAreaId;
      }
    }

    #region Properties

    public string Name
    {
      get
      {
        // An empty section name falls back to the type name, so a section with Name "" shows its
        // TypeName instead.
        return _sectionModel.Name.Length > 0 ? _sectionModel.Name : _sectionModel.TypeName;
      }
    }

    public string Portnumber
    {
      get
      {
        // Virtual connections show no port. Otherwise the port number is wrapped in parentheses,
        // so port 3 gives "(3)". InvariantCulture keeps the digits independent of the user's
        // culture.
        return !IsVirtualConnection ? "(" + _sectionModel.InputPortNumber.ToString(CultureInfo.InvariantCulture) + ")" : "";
      }
    }

    public string Position
    {
      get
      {
        return _sectionModel.UnitPosition;
      }
    }

    public int AlarmAddress
    {
      get
      {
        return _sectionModel.AlarmAddress;
      }
    }

    public int InputPortNumber
    {
      get
      {
        return _sectionModel.InputPortNumber;
      }
    }

    #endregion //Properties

    protected override void LoadChildren()
    {
    }

    #region Properties

    public bool IsVirtualConnection
    {
      get
      {
        return _sectionModel.IsVirtualConnection;
      }
    }

    public string TypeName
    {
      get
      {
        return _sectionModel.TypeName;
      }
    }

    #endregion //Properties

    public override object GetModelObject()
    {
      return _sectionModel;
    }
  }
}
