/*
 * Runs an icon library editor. It loads every drawing item icon from the drawing provider into
 * DrawingIcons as IconViewModel wrappers, and it tracks one selected icon and an edit mode. A view
 * binds to the Prism DelegateCommands it exposes. Selecting an icon enables editing and deleting,
 * and edit mode enables saving, reverting and picking an image; changing either property
 * re-queries the matching commands. Edits land on the selected IconViewModel and reach the
 * provider only through SaveChanges, while DeleteIcon persists at once and reloads the list.
 * Errors for the user leave through the ShowMessageBox event.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Windows.Resources;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using Image = System.Drawing.Image;

namespace DaldaLia.M5.Desktop
{
    public class DrawingIconsLibraryViewModel : NotificationObject
    {
        private readonly ICommonDialogService _commonDialogService;
        private readonly IDrawingProvider _drawingProvider;
        private readonly ILogger _log;
        private readonly ILanguageService _languageService;        
        private bool _isEditingIcon;
        private ObservableCollection<DrawingModel> _selectedIconUsage;
        private IconViewModel _selectedIcon;

        /// <summary>
        /// This event should be triggered whenever we want to show the message box
        /// </summary>
        public event EventHandler<ShowMessageBoxEventArgs> ShowMessageBox;

        /// <summary>
        /// Dependencies are stored first because RefreshIconsList already calls the provider and
        /// the logger. The list is filled before the commands exist, which works because
        /// RefreshIconsList touches no command.
        /// </summary>
        public DrawingIconsLibraryViewModel(IDrawingProvider drawingProvider, ICommonDialogService commonDialogService, ILogger log, ILanguageService languageService)
        {
            _drawingProvider = drawingProvider;
            _commonDialogService = commonDialogService;
            _log = log;
            _languageService = languageService;

            DrawingIcons = new ObservableCollection<IconViewModel>();

            RefreshIconsList();

            // This is read at each CanExecute call, so the save, revert and image-pick commands
            // follow the current edit state, not the state at construction.
            Func<bool> isEditing = () => IsEditingIcon;

            NewIconCommand = new DelegateCommand(NewIcon);
            EditIconCommand = new DelegateCommand(() => IsEditingIcon = true, IsSelectedAndNotReadOnly);
            DeleteIconCommand = new DelegateCommand(DeleteIcon, IsSelectedAndNotReadOnly);
            SaveChangesCommand = new DelegateCommand(SaveChanges, isEditing);
            RevertChangesCommand = new DelegateCommand(RevertChanges, isEditing);
            SelectImageFileCommand = new DelegateCommand(OpenImageFile, isEditing);
            // Saving the image to a file has no CanExecute condition; SaveImageFile itself returns
            // when nothing is selected.
            ImageFileSaveAsCommand = new DelegateCommand(SaveImageFile);
            
        }

        public ObservableCollection<IconViewModel> DrawingIcons { get; private set; }

        public IconViewModel SelectedIcon
        {
            get { return _selectedIcon; }
            set
            {
                if (_selectedIcon == value)
                    return;

                _selectedIcon = value;
                if (_selectedIcon != null)
                {
                    _log.Debug(string.Format("Selected item changed to '{0}'", _selectedIcon.Name));
                }
                RaisePropertyChanged(() => SelectedIcon);
                // New, Edit and Delete are re-queried because Edit and Delete depend on the
                // selection through IsSelectedAndNotReadOnly.
                NewIconCommand.RaiseCanExecuteChanged();
                EditIconCommand.RaiseCanExecuteChanged();
                DeleteIconCommand.RaiseCanExecuteChanged();              
                // Usage data belongs to the previous icon, so it is cleared on every real
                // selection change, including a change to null.
                SelectedIconUsage = null;
            }
        }

        public bool IsEditingIcon
        {
            get { return _isEditingIcon; }
            set
            {
                if (_isEditingIcon == value)
                    return;

                _isEditingIcon = value;
                RaisePropertyChanged(() => IsEditingIcon);
                _log.Debug((_isEditingIcon ? "Entering" : "Leaving") + " drawing item icon edit mode");

                SaveChangesCommand.RaiseCanExecuteChanged();
                RevertChangesCommand.RaiseCanExecuteChanged();
                SelectImageFileCommand.RaiseCanExecuteChanged();
                ImageFileSaveAsCommand.RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<DrawingModel> SelectedIconUsage
        {
            get { return _selectedIconUsage; }
            set
            {
                if (_selectedIconUsage == value)
                    return;
                _selectedIconUsage = value;
                RaisePropertyChanged(() => SelectedIconUsage);
            }
        }

        public DelegateCommand NewIconCommand { get; private set; }
        public DelegateCommand EditIconCommand { get; private set; }
        public DelegateCommand DeleteIconCommand { get; private set; }
        public DelegateCommand SaveChangesCommand { get; private set; }
        public DelegateCommand RevertChangesCommand { get; private set; }
        public DelegateCommand SelectImageFileCommand { get; private set; }
        public DelegateCommand ImageFileSaveAsCommand { get; private set; }

        /// <summary>
        /// Returns false with no selection; otherwise an icon whose model is marked ReadOnly can be
        /// neither edited nor deleted.
        /// </summary>
        public bool IsSelectedAndNotReadOnly()
        {
            if (SelectedIcon == null) return false;                       
            return !SelectedIcon.IconModel.ReadOnly;
        }
        
        /// <summary>
        /// Restores the selected icon's fields from its model and then leaves edit mode. An icon
        /// whose model Id is 0 is also taken out of the list; NewIcon sets no Id on the models it
        /// creates.
        /// </summary>
        private void RevertChanges()
        {
            SelectedIcon.RevertChanges();
            if (SelectedIcon.IconModel.Id == 0)
                DrawingIcons.Remove(SelectedIcon);
            IsEditingIcon = false;
        }

        /// <summary>
        /// The view model is copied into its model first, so Update sends the edited values;
        /// calling Update before SaveChanges would persist the old ones.
        /// </summary>
        private void SaveChanges()
        {
            SelectedIcon.SaveChanges();
            _drawingProvider.Update(SelectedIcon.IconModel);
            IsEditingIcon = false;           
        }

        /// <summary>
        /// Rebuilds the list from scratch with fresh IconViewModel wrappers, so unsaved edits held
        /// in the old wrappers are dropped.
        /// </summary>
        private void RefreshIconsList()
        {
            DrawingIcons.Clear();
            
            foreach (var icon in _drawingProvider.GetAllDrawingItemIcons())
            {
                DrawingIcons.Add(new IconViewModel(icon));
                _log.Debug((string.Format("Adding icon '{0}' to view", icon.Name)));
            }                                   
        }

        /// <summary>
        /// Creates an unsaved icon from a built-in default image and a localized name, then adds
        /// it, selects it and enters edit mode. If the resource stream is null, no icon is added,
        /// but edit mode still starts with the previous selection.
        /// </summary>
        private void NewIcon()
        {                       
            // Open Unknown Icon Image file
            StreamResourceInfo stream = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/DrawingModule;component/Images/DefaultIcon.png"));            
            if (stream != null)
            {
                // Create Bitmap From stream
                Bitmap tmpBitmap = new Bitmap(stream.Stream);

                // Create IconViewModel
                var drawingIcon = new IconViewModel(new DrawingItemIconModel { Name = _languageService.GetText(DrawingIconsLibraryLanguage.NewIconName), ItemIcon = tmpBitmap });

                // Add icon to viewmodel and select
                DrawingIcons.Add(drawingIcon);
                SelectedIcon = drawingIcon;                
            }

            IsEditingIcon = true;           
        }

        /// <summary>
        /// Deletes at once through the provider, with no edit mode or save step, then reloads the
        /// list so it matches what the provider holds.
        /// </summary>
        private void DeleteIcon()
        { 
            _drawingProvider.Delete(SelectedIcon.IconModel);
            RefreshIconsList();
        }

        /// <summary>
        /// Lets the user pick an image file and stores it in the selected icon's Icon, reduced to
        /// at most 64 pixels on its longer side. A cancelled dialog changes nothing.
        /// </summary>
        private void OpenImageFile()
        {
            string selectedFileName;

            string filter = _languageService.GetText(DrawingIconsLibraryLanguage.Images) + "(*.BMP;*.JPG;*,JPEG;*.PNG)|*.BMP;*.JPG;*.JPEG;*.PNG";
            
            // Get filename from commondialog service
            if (!_commonDialogService.GetSingleOpenFileName((_languageService.GetText(DrawingIconsLibraryLanguage.SelectImage)), filter, out selectedFileName))
                return;                                    
            
            // File.ReadAllBytes closes the file before decoding, so the Image does not keep the
            // file open. Any failure in reading or decoding shows a localized error through
            // ShowMessageBox instead of throwing.
            try
            {
                // Loads the image from the file, then shrinks it for the icon.
                Image loadedImage = Image.FromStream(new MemoryStream(File.ReadAllBytes(selectedFileName)));
                SelectedIcon.Icon = ShrinkImage(loadedImage, 64);
            }
            catch (Exception)
            {
                // Error reading image file!
                OnShowMessageBox(_languageService.GetText(DrawingIconsLibraryLanguage.ErrorMessageTitle), _languageService.GetText(DrawingIconsLibraryLanguage.ErrorMessageMessage), DialogBoxButton.OK);
            }            
        }

        /// <summary>
        /// Writes the selected icon's current image, unsaved edits included, as PNG to a path the
        /// user picks, whatever extension that path has. Nothing happens with no selection or a
        /// cancelled dialog.
        /// </summary>
        private void SaveImageFile()
        {
            // Specified Filter to be used by CommonDialogService        
            string filter1 = _languageService.GetText(DrawingIconsLibraryLanguage.Images) + "(*.PNG)|*.PNG";

            if (SelectedIcon == null)
                return;

            string selectedFileName;

            // And finaly Open up the commondialogbox for choosing file and get selected file
            if (!_commonDialogService.GetSingleSaveAsFileName(_languageService.GetText(DrawingIconsLibraryLanguage.SaveImageAs), filter1, out selectedFileName))
                return;
                                    
            SelectedIcon.Icon.Save(selectedFileName, System.Drawing.Imaging.ImageFormat.Png);            
        }

        /// <summary>
        /// Returns the source object itself when both sides already fit, so no new bitmap is made.
        /// Otherwise it draws the image into a new bitmap of the size from CalculateNewImageSize,
        /// using high-quality smoothing and bicubic interpolation.
        /// </summary>
        private static Image ShrinkImage(Image sourceIcon, int maxDimension)
        {
            if (sourceIcon.Height <= maxDimension && sourceIcon.Width <= maxDimension)
            {
                return sourceIcon;
            }

            var newImageDimensions = CalculateNewImageSize(new Size(sourceIcon.Width, sourceIcon.Height), maxDimension);

            Bitmap target = new Bitmap(newImageDimensions.Width, newImageDimensions.Height);
            
            using (var graphics = Graphics.FromImage(target))
            {
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                
                graphics.DrawImage(sourceIcon, new Rectangle(0, 0, newImageDimensions.Width, newImageDimensions.Height));
            }
            return target;
        }

        /// <summary>
        /// Keeps the aspect ratio while bringing the longer side down to maxDimension, truncating
        /// the other side. With 64: 200x100 has ratio 2 and becomes 64x32; 100x200 has ratio 0.5
        /// and becomes 32x64. A square 128x128 has ratio 1, skips the width branch and becomes
        /// 64x64 through the height branch.
        /// </summary>
        private static Size CalculateNewImageSize(Size imageDimensions, int maxDimension)
        {
            Size resizedImageDimensions = imageDimensions;

            float imageRatio = (float)imageDimensions.Width / (float)imageDimensions.Height; //calc aspect ratio

            if (imageRatio > 1 && imageDimensions.Width > maxDimension) //width is larger
            {
                resizedImageDimensions.Width = maxDimension;
                resizedImageDimensions.Height = (int)(maxDimension / imageRatio);
                return resizedImageDimensions;
            }
            
            if (imageDimensions.Height > maxDimension) //height is larger
            {
                resizedImageDimensions.Height = maxDimension;
                resizedImageDimensions.Width = (int)(maxDimension * imageRatio);
                return resizedImageDimensions;
            }
            
            // Reached only when neither side exceeds the limit, a case ShrinkImage already handles
            // before calling.
            return imageDimensions;
        }


        /// <summary>
        /// Triggers the show message box event, if handled, to show the message box.
        /// </summary>        
        /// <param name="title">The title of the message box.</param>
        /// <param name="message">The message to be shown on the message box.</param>
        /// <param name="buttons">The button(s) to be shown on the message box.</param>
        private void OnShowMessageBox(string title, string message, DialogBoxButton buttons)
        {            
            // With no subscriber, the message is dropped silently and the caller continues.
            if (ShowMessageBox != null)
            {
                ShowMessageBox(this, new ShowMessageBoxEventArgs(title, message, buttons));
            }
        }   
    }
}
