/*
 * Upgrades an older drawing chosen in StateWindowBox. On OK, the provider converts it using the
 * entry's key, and FinishConversion gives each alarm section, door and camera item a fixed icon
 * size of 28 percent. The result is handed to the drawings view model for editing, and the window
 * closes.
 */
using System.Windows;
using MahApps.Metro.Controls;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.Desktop
{
    public partial class OldIndigrafView : MetroWindow
    {
        private readonly DrawingsViewModel _vm;
        private readonly IDrawingProvider _drawingProvider;
        
        private void StateWindowOkButtonClick(object sender, RoutedEventArgs e)
        {
            if (!(StateWindowBox.SelectedItem is StateWindowItem stateWindowItem)) return;
            // A window built with the parameterless constructor has no view model, so OK does
            // nothing there.
            if (_vm == null) return;
            var converted = _drawingProvider.UpgradeIndigrafDrawing(stateWindowItem.StateWindow.AutoPrimaryKey);
            FinishConversion(converted);
            _vm.SetDrawingToEdit(converted);
            Close();
        }

        private void FinishConversion(DrawingModel drawing)
        {
            // Items of other types keep whatever icon settings the conversion produced.
            foreach (var drawingItem in drawing.Items)
            {
                if (drawingItem is DrawingAlarmSectionModel)
                {
                   ((DrawingAlarmSectionModel)drawingItem).IconSize = new DrawingItemIconSizePropertyModel{ IconSizeInPercent = 28 };
                }
                else if (drawingItem is DrawingDoorModel)
                {
                    ((DrawingDoorModel)drawingItem).IconSize = new DrawingItemIconSizePropertyModel { IconSizeInPercent = 28 };
                }
                else if (drawingItem is DrawingCameraModel)
                {
                    ((DrawingCameraModel)drawingItem).IconSize = new DrawingItemIconSizePropertyModel { IconSizeInPercent = 28 };
                }
            }
        }
        
        public OldIndigrafView()
        {
            InitializeComponent();
        }

        public OldIndigrafView(DrawingsViewModel vm, IDrawingProvider drawingProvider)
        {
            InitializeComponent();
            _vm = vm;
            _drawingProvider = drawingProvider;
        }
    }
}
