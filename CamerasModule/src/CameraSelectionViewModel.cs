/*
 * Builds the list of draggable cameras for the selection view. The constructor asks the provider
 * for every video system and keeps only those whose type lies in 5 to 30 and whose configuration
 * options name an externalDvrId starting with "Generic_JPEG". It wraps each camera of a kept
 * system together with that system. Dragging is served by two static callbacks given to
 * DragSource, which read SelectedCamera to choose the effect and the payload. Dispose drops the
 * collection, the selection and the drag source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.Resources.Behaviors.DragDropBehavior;
using DaldaLia.M5.RcardService.Proxy;
using System.Windows;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.Desktop
{
    public class CameraSelectionViewModel : NotificationObject, IDisposable
    {
        public ObservableCollection<CameraViewModel> Cameras { get; private set; }

        public CameraViewModel SelectedCamera { get; set; }

        public IDragSource DragSource { get; set; }

        /// <summary>
        /// Parses text such as "a=1¤externalDvrId=Generic_JPEG_1" into {a: "1", externalDvrId:
        /// "Generic_JPEG_1"}. Empty segments are skipped, text after a second '=' is dropped, and a
        /// segment without '=' or a repeated key throws.
        /// </summary>
        private static Dictionary<string, string> OptionsToDictionary(string options)
	    {
	        return options.Split(new [] { '¤' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(part => part.Split('='))
                .ToDictionary(split => split[0], split => split[1]);
	    }

        public CameraSelectionViewModel(IProvider provider)
	    {
            DragSource = new DragSource<CameraSelectionViewModel>(GetDragEffect, GetDragDropData);

            Cameras = new ObservableCollection<CameraViewModel>();

            foreach (var videoSystem in provider.GetAllVideoSystems())
            {
                var supportsSnapshot = true;
                try
                {
                    // Types below 5 or above 30 are skipped without reading the options.
                    if (videoSystem.Type < 5 || videoSystem.Type > 30)
                    {
                        supportsSnapshot = false;
                    }
                    else
                    {
                        // Snapshots are only supported when the external DVR id is prefixed with "Generic_JPEG"
                        string externalDvrId = "";
                        try
                        {
                            // A missing key, null options or a malformed segment all end in the
                            // catch below, whose placeholder fails the prefix test, so the system
                            // is skipped.
                            externalDvrId = OptionsToDictionary(videoSystem.ConfigurationOptions)["externalDvrId"];
                        }
                        catch (Exception)
                        {
                            externalDvrId = "not supported";
                        }
                        if (!externalDvrId.StartsWith("Generic_JPEG"))
                        {
                            supportsSnapshot = false;
                        }
                    }
                }
                catch (Exception)
                {
                    supportsSnapshot = true;
                }
                if (!supportsSnapshot)
                {
                    continue;
                }
                // Cameras are appended in the order the provider returns systems and their
                // cameras.
                foreach (var camera in provider.GetCameras(videoSystem))
                {
                    Cameras.Add(new CameraViewModel(videoSystem, camera));
                }
            }
        }

	    private static object GetDragDropData(CameraSelectionViewModel viewModel, Point mouseLocation)
	    {
            // The payload is the underlying CameraModel, not the CameraViewModel that wraps it.
            return (viewModel != null && viewModel.SelectedCamera != null) ? viewModel.SelectedCamera.Camera : null;
        }

	    private static DragDropEffects GetDragEffect(CameraSelectionViewModel viewModel)
	    {
            return viewModel.SelectedCamera == null ? DragDropEffects.None : DragDropEffects.Copy;
        }

        public void Dispose()
        {
            Cameras = null;
            SelectedCamera = null;
            DragSource = null;
        }
    }
}
