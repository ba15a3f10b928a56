using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DaldaLia.M5.Desktop.ViewModels
{
  /// <summary>
  /// Base of the tree nodes. A node's children are loaded from the service when it is first expanded; until then a
  /// node that has children holds one placeholder child, so that the tree shows its expander.
  /// </summary>
  public abstract class TreeViewItemViewModel : INotifyPropertyChanged
  {
    private static readonly TreeViewItemViewModel PlaceholderChild = new Placeholder();

    private bool _isExpanded;
    private bool _isSelected;

    protected TreeViewItemViewModel(TreeViewItemViewModel parent)
    {
      Parent = parent;
      Children = new ObservableCollection<TreeViewItemViewModel>();
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public TreeViewItemViewModel Parent { get; private set; }

    public ObservableCollection<TreeViewItemViewModel> Children { get; private set; }

    /// <summary>
    /// Expanding the node the first time puts its children in place of the placeholder.
    /// </summary>
    public bool IsExpanded
    {
      get { return _isExpanded; }
      set
      {
        if (value == _isExpanded) return;
        _isExpanded = value;
        OnPropertyChanged();
        if (_isExpanded && Children.Remove(PlaceholderChild))
          LoadChildren();
      }
    }

    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        if (value == _isSelected) return;
        _isSelected = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Says whether the node has children not loaded yet: true gives it the placeholder child.
    /// </summary>
    public void SetHasChild(bool hasChild)
    {
      if (hasChild && !Children.Contains(PlaceholderChild))
        Children.Add(PlaceholderChild);
      else if (!hasChild)
        Children.Remove(PlaceholderChild);
    }

    protected virtual void LoadChildren()
    {
    }

    /// <summary>
    /// The model a drag from this node hands to the drop target; null for a node that stands for no model.
    /// </summary>
    public virtual object GetModelObject()
    {
      return null;
    }

    private void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private sealed class Placeholder : TreeViewItemViewModel
    {
      public Placeholder() : base(null)
      {
      }
    }
  }
}
