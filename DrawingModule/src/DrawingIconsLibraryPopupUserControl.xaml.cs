using System;
using System.Windows.Controls;
using System.Windows.Input;
using DaldaLia.HelpServices;
using DaldaLia.M5.Desktop.DialogPopup;
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Interaction logic for DrawingIconsLibraryPopupUserControl.xaml
    /// </summary>
    public partial class DrawingIconsLibraryPopupUserControl : IModalPopup
    {
        private readonly ILanguageService _languageService;
        private readonly IHelpService _helpService;
        private readonly IDialogService _dialogService;
        private readonly DrawingIconsLibraryViewModel _viewModel;

        public DrawingIconsLibraryPopupUserControl(DrawingIconsLibraryViewModel viewModel, ILanguageService languageService, IHelpService helpService, IDialogService dialogService)
        {
            _languageService = languageService;
            _helpService = helpService;
            _dialogService = dialogService;
            InitializeComponent();
            DataContext = viewModel;
            _viewModel = viewModel;                     
            // The Help binding is registered on this instance, so the Help handler runs once
            // for this popup only.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, ShowHelp));            

            Loaded += (sender, e) =>
            {
                // On load, focus moves to the first focusable child so keyboard input works
                // without a click.
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            };

            _viewModel.ShowMessageBox += ViewModelShowMessageBox;            
        }

        private void ViewModelShowMessageBox(object sender, ShowMessageBoxEventArgs e)
        {
            // EditPanel is passed as the owner element for the message box.
            _dialogService.ShowMessageBox(EditPanel, e.MessageBoxTitle, e.Message, e.Buttons);
        }

        private void ShowHelp(object sender, ExecutedRoutedEventArgs e)
        {
            _helpService.ShowHelpTopic(11700L);            
        }

        public event EventHandler<PopupClosedEventArgs> Close;

        public void Displayed()
        {
            
        }

        public void Closing()
        {
            PopupResult = PopupResult.Cancel;
            OnClose();
        }

        public PopupResult PopupResult { get; set; }

        /// <summary>
        /// This popup has no OK action; calling OkCommand throws.
        /// </summary>
        public void OkCommand()
        {
            throw new NotImplementedException();
        }      

        /// <summary>
        /// Определяем текст на кнопке для добавления нового символа
        /// </summary>
        public string SelectImageText
        {
            get { return this._languageService.GetText(59154); }
        }

        /// <summary>
        /// Определяем текст на кнопке для сохраниения изображения как файла
        /// </summary>
        public string SaveImageText
        {
            get { return this._languageService.GetText(59155); }
        }

        /// <summary>
        /// Определяем текст для заголовка вкладок 
        /// </summary>
        public string EditIconText
        {
            get { return this._languageService.GetText(59160); }
        }

        /// <summary>
        /// Определяем текст для выбор кнопки удаления
        /// </summary>
        public string DeleteText
        {
            get { return this._languageService.GetText(59153); }
        }

        /// <summary>
        /// Определяем текст для выбор кнопки изменения
        /// </summary>
        public string EditText
        {
            get { return this._languageService.GetText(59152); }
        }

        /// <summary>
        /// Определяем текст для выбор кнопки добавления
        /// </summary>
        public string NewText
        {
            get { return this._languageService.GetText(59151); }
        }  

        /// <summary>
        /// Определяем текст для колонки "Имя"
        /// </summary>
        public string IconNameText
        {
            get { return this._languageService.GetText(59156); }
        }

        /// <summary>
        /// Определяем текст для кнопки сохранения
        /// </summary>
        public string SaveText
        {
            get { return this._languageService.GetText(59157); }
        }

        /// <summary>
        /// Определяем текст для кнопки отмены
        /// </summary>
        public string CancelText
        {
            get { return this._languageService.GetText(59158); }
        }     
   
        /// <summary>
        /// Определяем текст для действий при удалении графического символа
        /// </summary>
        public string IconUsedByDrawingsText
        {
            get { return this._languageService.GetText(59159); }
        }

        /// <summary>
        /// Triggers the closure event.
        /// </summary>
        private void OnClose()
        {
            if (Close != null)
            {
                Close(this, new PopupClosedEventArgs(PopupResult));
            }
        }

        /// <summary>
        /// A double click only starts editing when the icon is selected and not read-only,
        /// following the same rule as the Edit button.
        /// </summary>
        private void IconsListBoxPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_viewModel.EditIconCommand.CanExecute())
            {
                _viewModel.EditIconCommand.Execute();
            }           
        }
    }
}
