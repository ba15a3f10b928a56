/*
 * Tree node for one alarm area. It lists the area's alarm sections as children, keeping only those
 * whose CentralUnitConnectionId matches the connection of the owning alarm system. The constructor
 * decides whether an expander is needed: an "all areas" node always gets one, and any other node
 * asks the provider. LoadChildren sorts sections by AlarmAddress. Sections with address 0 are
 * gathered into one shared FolderViewModel, and every other section becomes its own
 * AlarmUnitInputViewModel. GetModelObject exposes the wrapped AlarmAreaModel, which the tree view
 * models use as drag data.
 */
using System.Linq;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources;

namespace DaldaLia.M5.Desktop.ViewModels
{
    public class AlarmAreaViewModel : TreeViewItemViewModel
    {
        #region Fields

        private readonly AlarmSystemModel _alarmSystem;
        private readonly AlarmAreaModel _alarmArea;
        private readonly ILanguageService _languageService;
        private readonly IProvider _provider;
        private readonly IWaitCursor _waitCursor;
        private readonly ILogger _logger;

        #endregion

        #region Constructors

        public AlarmAreaViewModel(IProvider provider, TreeViewItemViewModel parent, AlarmSystemModel alarmSystem, AlarmAreaModel alarmArea, bool isAllAlarmAreas, IWaitCursor waitCursor, ILanguageService languageService, ILogger logger) : base(parent)
        {
            _provider = provider;
            _alarmSystem = alarmSystem;
            _alarmArea = alarmArea;
            _waitCursor = waitCursor;
            _languageService = languageService;
            _logger = logger;
            IsAllAlarmAreas = isAllAlarmAreas;

            // An "all areas" node is marked as having children without a provider call, and it
            // returns early.
            if (IsAllAlarmAreas)
            {
                SetHasChild(true);
                return;
            }

            // nastavení, zda objekt má nějaké své další "podvětve" = dětí
            ChildRelationModel childRelation = _provider.GetChildRelation(_alarmArea, ChildRelationObjectTypes.AlarmUnitInputInfo);
            SetHasChild(childRelation.HasChildren);
        }

        #endregion

        #region Properties

        public bool IsAllAlarmAreas { get; set; }

        public string Name
        {
            get { return _alarmArea.Name; }
        }

        public int Id
        {
            get { return _alarmArea.Id; }
        }

        public string Owner
        {
            // An area not attached to a main unit shows an empty owner rather than failing on a
            // null UnitLite.
            get
            {
                // vlastník = hlavní jednotka, ke které je objekt "připlácnut"
                if (_alarmArea.UnitLite == null) return "";
                return _alarmArea.UnitLite.Position;
            }
        }

        #endregion
        
        #region Methods

        protected override void LoadChildren()
        {
            _waitCursor.Show();

            FolderViewModel notAssociatedSections = null;

            // Sorting by AlarmAddress means every section with a higher address comes after the
            // zero-address folder.
            foreach (var child in _provider.GetChildren(_alarmArea, ChildRelationObjectTypes.AlarmSectionInfo).OrderBy(model => ((AlarmSectionModel) model).AlarmAddress))
            {
                var section = (AlarmSectionModel)child;

                var alarmSystemConnectionId = section.CentralUnitConnectionId;                
                
                // pokud je alarmAddress roven 0, sekce je sice dítětem oblasti, ale patří do společné složky
                if (section.AlarmAddress == 0)
                {
                    // The folder is created lazily on the first zero-address section, so at most
                    // one exists per area. It is added to Children and named even if none of its
                    // sections then pass the connection check.
                    if (notAssociatedSections == null)
                    {
                        notAssociatedSections = new FolderViewModel(_provider, this);
                        Children.Add(notAssociatedSections);
                        notAssociatedSections.SetHasChild(true);
                        notAssociatedSections.Name = _languageService.GetText(TextTranslations.AlarmAddressZero);
                    }

                    // Zero-address sections go into the folder's AlarmSectionModels list, not into
                    // Children, and only when their connection matches.
                    if (IsConnectionApplicable(alarmSystemConnectionId)) notAssociatedSections.AlarmSectionModels.Add(child);
                }
                else
                {
                    // jinak je to standardní vstup
                    if (IsConnectionApplicable(alarmSystemConnectionId)) Children.Add(new AlarmUnitInputViewModel(_provider, this, section));
                }
            }
        }

        /// <summary>
        /// Ověří, zda je možné daný připojovací bod (105x, 155x... konkrétní - ne celý systém poplašného zabezp. systému) použít.
        /// True je vráceno, pokud se jedná o stejný připojovací bod (id) poplašného systému.
        /// </summary>
        private bool IsConnectionApplicable(int centralUnitConnectionId)
        {
            // Example: with system ConnectionId 7, a section with CentralUnitConnectionId 7 is
            // accepted and one with 8 is rejected. When _alarmSystem is null, as for areas created
            // directly under a domain, every section is rejected.
            if (_alarmSystem != null && _alarmSystem.ConnectionId == centralUnitConnectionId) return true;
             
            return false;
        }

        public override object GetModelObject()
        {
            return _alarmArea;
        }

        #endregion

        /// <summary>
        /// The numeric members are keys passed to the language service's GetText. Virtual follows
        /// AlarmAddressZero, so its value is one higher.
        /// </summary>
        private enum TextTranslations
        {
            AlarmAddressZero = 59750,
            Virtual
        }
    }
}
