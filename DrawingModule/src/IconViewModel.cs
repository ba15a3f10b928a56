/*
 * Wraps one DrawingItemIconModel as an editable copy. Name, description and image are copied out
 * on construction and changed through notifying properties; only SaveChanges writes them back, and
 * RevertChanges copies the model values over the edits again. Images are cloned in both
 * directions, so the model's image object and the edited one are never the same instance. IsDirty
 * is recomputed after each edit by comparing the text fields with the model and by a flag that
 * records any image change.
 */
using System.Drawing;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.Desktop
{
    public class IconViewModel : NotificationObject
    {
        private readonly DrawingItemIconModel _drawingItemIcon;
        private string _description;
        private string _name;
        private Image _icon;
        private bool _isDirty;
        private bool _iconChanged;

        internal IconViewModel(DrawingItemIconModel drawingItemIcon)
        {
            _drawingItemIcon = drawingItemIcon;
            CopyDataToViewModel();
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (_description == value)
                    return;
                _description = value;
                RaisePropertyChanged(() => Description);
                RecalculateDirtyFlag();
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                RaisePropertyChanged(() => Name);
                RecalculateDirtyFlag();
            }
        }

        public Image Icon
        {
            get { return _icon; }
            set
            {
                if (_icon != null && _drawingItemIcon.ItemIcon != null)
                {
                    //check image hash
                    if (_icon.GetHashCode().CompareTo(_drawingItemIcon.ItemIcon.GetHashCode()) == 0)
                        return;
                }
                // Any assignment that gets past the check counts as an image change, even if the
                // picture looks the same, until a save or reload clears the flag.
                _icon = value;
                _iconChanged = true;

                RaisePropertyChanged(() => Icon);
                RaisePropertyChanged(() => IconInfo);
                RecalculateDirtyFlag();
            }
        }

        private void CopyDataToViewModel()
        {
            Description = _drawingItemIcon.Description;
            Icon = _drawingItemIcon.ItemIcon != null ? (Image)_drawingItemIcon.ItemIcon.Clone() : null;
            Name = _drawingItemIcon.Name;
            // The Icon setter above marked the image as changed, so the flag is cleared here
            // before recalculating; without this reset, a freshly loaded icon would report dirty.
            _iconChanged = false;
            RecalculateDirtyFlag();
        }

        public string IconInfo
        {
            get { return string.Format("Bilden har dimensionerna {0}x{1}", Icon.Height, Icon.Width); }
        }

        private void CopyDataToModel()
        {
            _drawingItemIcon.Description = Description;
            // A new image is cloned back into the model.
            _drawingItemIcon.ItemIcon = Icon != null ? (Image)Icon.Clone() : null;
            _drawingItemIcon.Name = Name;

            RaisePropertyChanged(() => IconModel);
        }

        /// <summary>
        /// Name, description and any image change since the last load or save count toward
        /// dirtiness.
        /// </summary>
        private void RecalculateDirtyFlag()
        {
            // When both name and description are null, no branch runs, and IsDirty keeps its
            // previous value unless the image changed.
            if (_name != null && _description != null)
            {
                IsDirty = !_description.Equals(_drawingItemIcon.Description) || !_name.Equals(_drawingItemIcon.Name);
            }
            else if (_description == null && _name != null)
            {
                IsDirty = !_name.Equals(_drawingItemIcon.Name);
            }
            else if (_description != null && _name == null)
            {
                IsDirty = !_description.Equals(_drawingItemIcon.Description);
            }            
            if (_iconChanged)
                IsDirty = true;
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                if (_isDirty == value)
                    return;
                _isDirty = value;
                RaisePropertyChanged(() => IsDirty);                
            }
        }

        public DrawingItemIconModel IconModel
        {
            get { return _drawingItemIcon; }
        }

        /// <summary>
        /// Writes the edits into the model and clears both flags directly, since the values now
        /// match the model.
        /// </summary>
        public void SaveChanges()
        {
            CopyDataToModel();
            _iconChanged = false;
            IsDirty = false;
        }

        public void RevertChanges()
        {
            // Copies the model values back over the edits; IsDirty is updated through the
            // property setters it calls and a final recalculation.
            CopyDataToViewModel();

        }
    }
}
