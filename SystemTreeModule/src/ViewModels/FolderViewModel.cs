/*
 * Tree node grouping alarm inputs under a Name set by the caller. The caller fills
 * AlarmSectionModels, and LoadChildren turns each AlarmSectionModel entry into an
 * AlarmUnitInputViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources;

namespace DaldaLia.M5.Desktop.ViewModels
{
  public class FolderViewModel : TreeViewItemViewModel
  {
    private readonly IProvider _provider;

    public FolderViewModel(IProvider provider, TreeViewItemViewModel parent) : base(parent)
    {
      _provider = provider;

      AlarmSectionModels = new List<BaseModel>();
    }

    public List<BaseModel> AlarmSectionModels { get; set; }

    public string Name { get; set; }

    protected override void LoadChildren()
    {
      // ToList iterates over a copy, so changes to the list during the loop do not break
      // enumeration. Entries of other BaseModel types are skipped.
      foreach (BaseModel alarmSectionModel in AlarmSectionModels.ToList())
      {
        if (alarmSectionModel is AlarmSectionModel)
        {
          Children.Add(new AlarmUnitInputViewModel(_provider, this, (AlarmSectionModel)alarmSectionModel));
        }
      }
    }
  }
}
