/*
 * Offers one command that asks the drawing provider to publish the drawings and then raises
 * ClosePopup so the popup closes. The command can run only while the provider reports that no
 * publish work is running.
 */
using System;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Sends the drawings to the units (the server publishes them), then closes its popup.
    /// </summary>
    public class SendDrawingToUnitsViewModel : NotificationObject
    {
        private readonly IDrawingProvider _drawingProvider;

        public SendDrawingToUnitsViewModel(IDrawingProvider drawingProvider)
        {
            _drawingProvider = drawingProvider;
            // PublishWorkRunning is read each time the command is asked whether it can run. The
            // button state only refreshes when the command's CanExecuteChanged is raised.
            ExecuteMappingCommand = new DelegateCommand(ExecuteMapping, () => !_drawingProvider.PublishWorkRunning);
        }

        public event EventHandler ClosePopup;

        public DelegateCommand ExecuteMappingCommand { get; private set; }

        private void ExecuteMapping()
        {
            _drawingProvider.PublishDrawings(0);
            ClosePopup?.Invoke(this, EventArgs.Empty);
        }
    }
}
