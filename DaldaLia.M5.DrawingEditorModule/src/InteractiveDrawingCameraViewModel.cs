/*
 * Backs an interactive camera element of a drawing through four commands that activate,
 * deactivate, show or hide the camera. Each one sends a CameraCommand carrying the camera's Id and
 * VideoSystemId through the provider. A command's CanExecute reads the matching Allow* flag on the
 * camera model, while the public methods send without checking the flag. Every send goes through
 * InteractiveDrawingHelper.CreateCmdWork together with the camera's entry in the shared unit
 * status dictionary.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Input;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.DrawingEditorModule
{
    #region class InteractiveDrawingCameraViewModel

    /// <summary>
    /// Unlike the attendance-area view model, this class does not derive from NotificationObject
    /// and raises no property change notifications.
    /// </summary>
    public class InteractiveDrawingCameraViewModel : IDrawingItemViewModel<DrawingCameraModel, CameraStatus>
    {
        private readonly IProvider _provider;

        /// <summary>
        /// Keyed by the unit model object; each send looks up DrawingItem.Camera here, and the
        /// indexer throws KeyNotFoundException if the camera has no entry.
        /// </summary>
        private readonly ConcurrentDictionary<object, AbstractUnitStatus> _unitStatuses;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="drawingCamera">Camera to use in interactive mode</param>
        /// <param name="status">Camera status</param>
        /// <param name="provider">Communication provider to use in interactive mode</param>
        /// <param name="unitStatuses">unit statuses</param>        
        public InteractiveDrawingCameraViewModel(DrawingCameraModel drawingCamera, CameraStatus status, IProvider provider, ConcurrentDictionary<object, AbstractUnitStatus> unitStatuses)
        {
            _unitStatuses = unitStatuses;
            DrawingItem = drawingCamera;
            Status = status;
            _provider = provider;
            // Each command pairs a method with its Allow* flag, which both decides CanExecute and
            // is handed to AggregatedDelegateCommand as its third argument.
            ActivateCommand = new AggregatedDelegateCommand(
                Activate,
                () => drawingCamera.AllowActivate.IsActivated,
                drawingCamera.AllowActivate);
            InActivateCommand = new AggregatedDelegateCommand(
                InActivate,
                () => drawingCamera.AllowInActivate.IsActivated,
                drawingCamera.AllowInActivate);
            ShowImageCommand = new AggregatedDelegateCommand(
                ShowImage,
                () => drawingCamera.AllowShowImage.IsActivated,
                drawingCamera.AllowShowImage);
            HideImageCommand = new AggregatedDelegateCommand(
                HideImage,
                () => drawingCamera.AllowHideImage.IsActivated,
                drawingCamera.AllowHideImage);
        }

        #region Overriden Methods

        /// <summary>
        /// Returns the camera's name
        /// </summary>
        /// <returns>Camera's name</returns>
        public override string ToString()
        {
            // Reads DrawingItem.Camera, which comes from the model passed to the constructor.
            return DrawingItem.Camera.Name;
        }
        #endregion Overriden Methods

        #region Public Interface

        public ICommand ActivateCommand { get; private set; }

        /// <summary>
        /// Sends ACTIVATE without checking AllowActivate; only ActivateCommand applies that flag,
        /// so a direct call always sends.
        /// </summary>
        public void Activate()
        {
            InteractiveDrawingHelper.CreateCmdWork(() =>
                _provider.ControlUnit(
                    new CameraCommand(DrawingItem.Camera.Id, DrawingItem.Camera.VideoSystemId, CameraCommand.CommandType.ACTIVATE)),
                _provider,
                _unitStatuses[DrawingItem.Camera], false);

        }

        public ICommand InActivateCommand { get; private set; }

        /// <summary>
        /// Same pattern as Activate with DEACTIVATE; AllowInActivate is applied only through
        /// InActivateCommand.
        /// </summary>
        public void InActivate()
        {
            InteractiveDrawingHelper.CreateCmdWork(() =>
                _provider.ControlUnit(
                    new CameraCommand(DrawingItem.Camera.Id, DrawingItem.Camera.VideoSystemId, CameraCommand.CommandType.DEACTIVATE)),
                _provider,
                _unitStatuses[DrawingItem.Camera], false);
        }

        public ICommand ShowImageCommand { get; private set; }

        /// <summary>
        /// Sends SHOW, and HideImage below sends HIDE; as with the other methods, only the matching
        /// commands check AllowShowImage and AllowHideImage.
        /// </summary>
        public void ShowImage()
        {
            InteractiveDrawingHelper.CreateCmdWork(() =>
                _provider.ControlUnit(
                    new CameraCommand(DrawingItem.Camera.Id, DrawingItem.Camera.VideoSystemId, CameraCommand.CommandType.SHOW)),
                _provider,
                _unitStatuses[DrawingItem.Camera], false);
        }

        public ICommand HideImageCommand { get; private set; }

        public void HideImage()
        {
            InteractiveDrawingHelper.CreateCmdWork(() =>
                _provider.ControlUnit(
                    new CameraCommand(DrawingItem.Camera.Id, DrawingItem.Camera.VideoSystemId, CameraCommand.CommandType.HIDE)),
                _provider,
                _unitStatuses[DrawingItem.Camera], false);
        }

        #endregion Public Interface

        #region IDrawingItemViewModel Implementation

        #region Properties

        public DrawingCameraModel DrawingItem { get; private set; }
        public CameraStatus Status { get; private set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Returns a new empty list on every call, so no camera command is reported through this
        /// method, whatever the flags are.
        /// </summary>
        public List<ICommand> ValidCommands()
        {
            return new List<ICommand>();
        }
        #endregion Public Methods
        #endregion IDrawingItemViewModel Implementation

        #region Language Resources

        public string FunctionsHeaderText
        {
            get
            {
                return LanguageService.GetText((int)CommonViewResources.InteractiveCameraFunctionsHeaderName);
            }
        }

        public string ShowCameraText
        {
            get
            {
                return LanguageService.GetText((int)CommonViewResources.ShowCamera);
            }
        }

        #endregion Language Resources

    }

    #endregion class InteractiveDrawingCameraViewModel
}
