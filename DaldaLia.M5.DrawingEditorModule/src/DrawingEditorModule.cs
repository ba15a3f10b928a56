/*
 * Prism module whose construction stores the injected language service in a static property so
 * other classes of the module can fetch localized text; Initialize does nothing.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.DrawingEditorModule
{
    public class DrawingEditorModule : IModule
    {
        /// <summary>
        /// Overwritten by each construction and null until the module is first constructed.
        /// </summary>
        public static ILanguageService LanguageService { get; set; }

        private readonly IRegionManager _regionManager;
        private readonly IUnityContainer _container;

        public DrawingEditorModule(IUnityContainer container, IRegionManager regionManager, ILanguageService languageService)
        {
            _container = container;
            _regionManager = regionManager;
            LanguageService = languageService;
        }

        public void Initialize()
        {
        }
    }
}
