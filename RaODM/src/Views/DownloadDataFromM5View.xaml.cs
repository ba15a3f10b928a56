/*
 * Code-behind for a view with two read-only data grids. One lists entries by address, name,
 * position and sync status; the other lists stored data sets by domain, received time and unit
 * count. Columns are built in code so their headers come from the view model's language service,
 * and they are rebuilt whenever the language changes. Each time the view becomes visible, a logon
 * through the view model is queued. A nested converter turns the sync status into a localized
 * note.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using System.CodeDom.Compiler;
using System.Windows.Controls.Primitives;
using MahApps.Metro.Controls;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.ODM.LocalData;
using DaldaLia.M5.ODM.ViewModels;

namespace DaldaLia.M5.ODM.Views
{
    /// <summary>
    /// Interaction logic for DownloadDataFromM5View.xaml
    /// </summary>
    public partial class DownloadDataFromM5View : MetroContentControl
    {
        private readonly DownloadDataFromM5ViewModel _viewModel;
        public DownloadDataFromM5View(DownloadDataFromM5ViewModel viewModel)
        {
            DataContext = viewModel;
            _viewModel = viewModel;
            // The converter's language service is static and must be set before
            // InitializeComponent and the column building, because Convert throws while it is
            // null.
            SyncStatusConverter.LanguageService = _viewModel.LanguageService;
            InitializeComponent();
            CreateDataGridHeaders();
            CreateDataGridHeadersStoredData();
            // Rebuilding on LanguageChanged keeps the headers in the new language.
            _viewModel.LanguageService.LanguageChanged += LanguageChangedHandler;
        }

        private void LanguageChangedHandler(object sender, EventArgs e)
        {
            CreateDataGridHeaders();
            CreateDataGridHeadersStoredData();
        }

        private void DownloadDataFromM5View_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible) return;

            // Only a change to visible starts a logon; BeginInvoke queues it so it runs after the
            // visibility change has been processed, not inside it.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _viewModel.Logon();
            }));
        }

        private void CreateDataGridHeaders()
        {
            // Column 0 is left alone, and the four columns added below are removed from the
            // highest index down, so each index still points to a column when it is removed. With
            // five columns, removing 4, 3, 2 and 1 leaves one; adding four gives five again. With
            // a single column, nothing is removed.
            if (DataGrid.Columns.Count > 1)
            {
                DataGrid.Columns.RemoveAt(4);
                DataGrid.Columns.RemoveAt(3);
                DataGrid.Columns.RemoveAt(2);
                DataGrid.Columns.RemoveAt(1);
            }
            
            DataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = _viewModel.LanguageService.GetText(DownloadDataViewTexts.HeaderAddress),
                Binding = new Binding("Address"),
                IsReadOnly = true,
                MinWidth = 100
            });
            DataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = _viewModel.LanguageService.GetText(DownloadDataViewTexts.HeaderDescription),
                Binding = new Binding("Name"),
                IsReadOnly = true,
                MinWidth = 100
            });

            DataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = _viewModel.LanguageService.GetText(DownloadDataViewTexts.HeaderPosition),
                Binding = new Binding("Position"),
                IsReadOnly = true,
                MinWidth = 100
            });

            // Status values pass through SyncStatusConverter, so this column shows text only for
            // entries with changes.
            Binding status = new Binding("SyncStatus");
            status.Converter = new SyncStatusConverter();

            DataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = _viewModel.LanguageService.GetText(DownloadDataViewTexts.HeaderStatus),
                Binding = status,
                IsReadOnly = true,
                MinWidth = 100
            });
        }

        private void CreateDataGridHeadersStoredData()
        {
            // This grid holds only the three columns added here, so all of them are removed, from
            // index 2 down to 0, before being added again.
            if (DataGridStoredData.Columns.Count > 0)
            {
                DataGridStoredData.Columns.RemoveAt(2);
                DataGridStoredData.Columns.RemoveAt(1);
                DataGridStoredData.Columns.RemoveAt(0);
            }

            DataGridStoredData.Columns.Add(new DataGridTextColumn
            {
                Header = _viewModel.LanguageService.GetText(DownloadDataViewTexts.DomainText),
                Binding = new Binding("DomainName"),
                IsReadOnly = true,
                MinWidth = 100
            });
            DataGridStoredData.Columns.Add(new DataGridTextColumn
            {
                Header = _viewModel.LanguageService.GetText(DownloadDataViewTexts.ReceivedText),
                Binding = new Binding("CreatedDateTime"),
                IsReadOnly = true,
                MinWidth = 100
            });
            // This is a property path, so the column shows the number of items in each entry's
            // DeviceDataInfos.
            DataGridStoredData.Columns.Add(new DataGridTextColumn
            {
                Header = _viewModel.LanguageService.GetText(DownloadDataViewTexts.NumberOfReceivedUnits),
                Binding = new Binding("DeviceDataInfos.Count"),
                IsReadOnly = true,
                MinWidth = 100
            });


        }

        internal class SyncStatusConverter : IValueConverter
        {
            /// <summary>
            /// Static, so it is shared by every converter instance, including the new one made on
            /// each header rebuild.
            /// </summary>
            internal static ILanguageService LanguageService;
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (LanguageService == null)
                {
                    throw new Exception("Initialize the language service before using the class");
                }

                // Values that don't parse as an integer count as 1, and only 1 gives an empty
                // cell: "1" or "abc" shows nothing, while "0" or "3" shows the HasChanges text.
                if (!int.TryParse(value.ToString(), out int val)) { val = 1; }

                return val != 1
                    ? LanguageService.GetText(DownloadDataViewTexts.HasChanges)
                    : "";
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // The status column is read-only, so values are never converted back.
                throw new NotSupportedException();
            }
        }
    }
}
