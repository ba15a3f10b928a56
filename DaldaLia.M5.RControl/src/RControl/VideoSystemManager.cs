/*
 * Loads video system factory plugins, when constructed, from DLLs one directory above the running
 * assembly, and opens live video windows for cameras. The constructor hooks AssemblyResolve, finds
 * that directory and fills _videoSystemFactories, recording a localized message in _loadErrors
 * when loading fails. DisplayLiveVideoWindow filters out unsupported video systems. It then reuses
 * an open CameraWindow for the camera, or builds one through CreateCameraWindow, CreateCamera and
 * GetVideoSystemFactory. When neither works, it falls back to a window listing errors. The option
 * strings of video systems and cameras are parsed into dictionaries by OptionsToDictionary.
 */
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.VideoSystems.VideoSystemContract;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace DaldaLia.M5.RControl {
  public class VideoSystemManager {
    /// <summary>
    /// Holds instances of the types IsVideoSystemFactory accepts; they are typed as object and cast
    /// to IVideoSystemFactory when searched.
    /// </summary>
    private readonly List<object> _videoSystemFactories;
    private readonly IProvider _provider;
    private readonly ILanguageService _languageService;
    /// <summary>
    /// Localized messages; when any are present, DisplayLiveVideoWindow shows them instead of
    /// video.
    /// </summary>
    private readonly List<string> _loadErrors;

    public VideoSystemManager(IProvider provider, ILanguageService languageService) {
      _provider = provider;
      _languageService = languageService;
      _videoSystemFactories = new List<object>();
      _loadErrors = new List<string>();
      // Hooked before loading, so plugin assemblies that reference VideoSystemContract can find it
      // in the plugin directory while their types are read.
      AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainOnAssemblyResolve;
      var videoSystemsDirectory = GetVideoSystemsDirectory();
      if (videoSystemsDirectory == null) {
        _loadErrors.Add(_languageService.GetText(SystemTextId.VideoSystemsNotFound));
        return;
      }
      LoadVideoSystems(videoSystemsDirectory);
    }

    public void DisplayLiveVideoWindow(CameraModel cameraModel) {
      var videoSystem = _provider.GetVideoSystem(cameraModel.VideoSystemId);
      // Only types 5 through 30 inclusive continue; for example, type 4 or 31 shows the no-CCTV
      // message.
      if (videoSystem.Type < 5 || videoSystem.Type > 30) {
        MessageBox.Show(_languageService.GetText(TabTextId.NoCCTVModule), _languageService.GetText(TabTextId.CCTV));
        return;
      }

      string externalDvrId;
      // A null options string or a missing externalDvrId key falls back to "not supported", which
      // then fails the prefix check below.
      try {
        externalDvrId = OptionsToDictionary(videoSystem.ConfigurationOptions)["externalDvrId"];
      } catch {
        externalDvrId = "not supported";
      }

      // For example, "Generic_JPEG" or "Generic_JPEG_2" continue; any other id gets the no-CCTV
      // message.
      if (!externalDvrId.StartsWith("Generic_JPEG")) {
        MessageBox.Show(_languageService.GetText(TabTextId.NoCCTVModule), _languageService.GetText(TabTextId.CCTV));
        return;
      }

      // Reusing an open window keeps one window per camera Id; that window is simply shown and
      // focused again.
      var cameraWindow = GetOpenCameraWindow(cameraModel);
      if (cameraWindow == null) {
        if (_loadErrors.Count != 0) {
          cameraWindow = new CameraWindow(_loadErrors, cameraModel) {
            Owner = Application.Current.MainWindow
          };
        } else {
          cameraWindow = CreateCameraWindow(cameraModel);
        }
      }

      // Reached when CreateCameraWindow returned null, meaning no matching factory, a failed
      // lookup or no live control. The user then sees the camera name and URL in an error window.
      cameraWindow = cameraWindow ?? new CameraWindow(new List<string> {
          _languageService.GetText(SystemTextId.NoVideoSystemFactoryFoundFor) + " " + cameraModel.Name + ".\n URL " +
          cameraModel.URL }, cameraModel) {
            Owner = Application.Current.MainWindow
          };

      cameraWindow.Show();
      cameraWindow.Focus();
    }

    private static Assembly CurrentDomainOnAssemblyResolve(object sender, ResolveEventArgs args) {
      if (args.Name.Contains("VideoSystemContract")) {
        // Returning null for any other assembly name leaves resolution to the runtime's normal
        // failure.
        var path = Path.Combine(GetVideoSystemsDirectory(), "VideoSystemContract.dll");
        if (File.Exists(path))
          return Assembly.LoadFile(path);
      }
      return null;
    }

    private void LoadVideoSystems(string cctvDirectory) {
      try {
        var files = Directory.GetFiles(cctvDirectory, "*.dll");

        // Paths are lowercased and matched on substrings anywhere in the full path, so only files
        // naming one of these four components are loaded.
        foreach (var file in files.Where(file => file.ToLower().Contains("genericvideosystem") || file.ToLower().Contains("videosystemcontract") || file.ToLower().Contains("videosystemswrapper") || file.ToLower().Contains("interop.raclilib"))) {

          // Each file has its own try, so one assembly that fails to load or reflect does not stop
          // the rest. An exception while instantiating abandons only the remaining types of that
          // assembly. Activator.CreateInstance needs a public parameterless constructor.
          try {
            var assembly = Assembly.LoadFrom(file);
            var types = assembly.GetTypes().Where(IsVideoSystemFactory);

            foreach (var type in types)
              _videoSystemFactories.Add(Activator.CreateInstance(type));
          } catch (Exception) {
          }
        }

        // Loading files but finding no factory still counts as an error.
        if (_videoSystemFactories.Count == 0)
          _loadErrors.Add(_languageService.GetText(SystemTextId.VideoSystemsNotFound));

      } catch (Exception) {
        _loadErrors.Add(_languageService.GetText(SystemTextId.VideoSystemsNotFound));
      }
    }

    private static bool IsVideoSystemFactory(Type t) {
      // A class is skipped if another type in its assembly derives from it, so only the most
      // derived class is used.
      if (t.BaseType != null && t.Assembly.GetTypes().Any(o => o.IsSubclassOf(t)))
        return false;

      // Accepts types that list IVideoSystemFactory among their interfaces, provided none of those
      // interfaces passes this test itself. Traced: class A : IFoo, where IFoo :
      // IVideoSystemFactory, is rejected. IFoo lists IVideoSystemFactory, and IVideoSystemFactory
      // lists no interfaces, so IFoo passes the test. A class implementing IVideoSystemFactory
      // directly is accepted.
      return !t.GetInterfaces().Any(IsVideoSystemFactory) && t.GetInterfaces().Any(i => i == typeof(IVideoSystemFactory));
    }

    private static string GetVideoSystemsDirectory() {
      // Resolves the parent of the assembly's folder; for an assembly in ...\Bin\RControl this is
      // ...\Bin.
      string path = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ".."));

      if (path == null || !Directory.Exists(path))
        return null;

      return path;
    }

    private IVideoSystemFactory GetVideoSystemFactory(CameraModel camera) {
      if (camera == null)
        throw new ArgumentException("camera");

      var videoSystem = _provider.GetVideoSystem(camera.VideoSystemId);

      // Throws KeyNotFoundException if the option is missing, which CreateCamera catches. Returns
      // null when no factory's Metadata.InternalId equals the id.
      string internalId = OptionsToDictionary(videoSystem.ConfigurationOptions)["externalDvrId"];
      return _videoSystemFactories.Where(item => ((IVideoSystemFactory)item).Metadata.InternalId == internalId).FirstOrDefault() as IVideoSystemFactory;
    }

    private Window CreateCameraWindow(CameraModel cameraModel) {
      var videoSystemCamera = CreateCamera(cameraModel);
      if (videoSystemCamera == null)
        return null;

      // A camera that cannot produce a live control yields null, which leads to the error window.
      if (videoSystemCamera.CanCreateLiveVideoUserControl())
        return new CameraWindow(videoSystemCamera.CreateLiveVideoUserControl(), cameraModel);

      return null;
    }

    private static Window GetOpenCameraWindow(CameraModel cameraModel) {
      return Application.Current.Windows.Cast<object>().Where(window => window is CameraWindow).Cast<CameraWindow>().FirstOrDefault(window => window.Camera.Id == cameraModel.Id);
    }

    private ICamera CreateCamera(CameraModel cameraModel) {
      VideoSystemModel videoSystem;
      IVideoSystemFactory videoSystemFactory;
      Dictionary<string, string> videoSystemOptions;
      Dictionary<string, string> cameraOptions;
      try {
        // Any failure in these lookups, including a missing factory, returns null and so leads to
        // the error window.
        videoSystem = _provider.GetVideoSystem(cameraModel.VideoSystemId);
        videoSystemOptions = OptionsToDictionary(videoSystem.ConfigurationOptions);
        cameraOptions = OptionsToDictionary(cameraModel.Options);
        videoSystemFactory = GetVideoSystemFactory(cameraModel);

        if (videoSystemFactory == null)
          return null;
      } catch (Exception) {
        return null;
      }

      // Created outside the try, so an exception here reaches the caller of
      // DisplayLiveVideoWindow.
      var videoSystemObject = videoSystemFactory.CreateVideoSystem();

      try {
        // Missing "user" or "password" keys throw here and are swallowed along with connection
        // errors.
        videoSystemObject.Connect(videoSystem.IpAddress, videoSystem.PortNumber, videoSystemOptions["user"], videoSystemOptions["password"], videoSystem.ConfigurationOptions);
      } catch (Exception) {
        // Better to create camera and tell user than not to create it at all...
      }
      // Copies the model's fields onto the plugin camera; Options receives the parsed camera
      // option dictionary.
      var camera = videoSystemObject.CreateCamera();
      camera.CameraId = cameraModel.CameraId;
      camera.Name = cameraModel.Name;
      camera.Options = cameraOptions;
      camera.URL = cameraModel.URL;
      return camera;
    }

    /// <summary>
    /// Splits on '¤', dropping empty entries, then splits each entry on '='; for example, "a=1¤b=2"
    /// gives {a:1, b:2}. An entry without '=' or a repeated key throws, and only the text up to a
    /// second '=' is kept as the value.
    /// </summary>
    private static Dictionary<string, string> OptionsToDictionary(string options) {
      return options.Split(new[] { '¤' }, StringSplitOptions.RemoveEmptyEntries).Select(part => part.Split('=')).ToDictionary(split => split[0], split => split[1]);
    }
  }
}
