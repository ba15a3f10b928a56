/*
 * Root tree node for one domain in the alarm-system tree. The constructor asks the provider
 * whether the domain has alarm-system (DbIoInfo) or alarm-area children, and this sets the
 * expander. LoadChildren fetches those children and wraps each alarm system in an
 * AlarmSystemViewModel and each area in an AlarmAreaViewModel. GetModelObject returns the
 * DomainModel for dragging.
 */
using System.Collections.Generic;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources;

namespace DaldaLia.M5.Desktop.ViewModels
{
    public class AlarmDomainViewModel : TreeViewItemViewModel
    {
        #region Fields
        
        private readonly DomainModel _domain;
        private readonly IWaitCursor _waitCursor;
        private readonly ILanguageService _languageService;
        private readonly IProvider _provider;
        private readonly ILogger _logger;
        #endregion

        #region Constructors

        public AlarmDomainViewModel(IProvider provider, DomainModel domain, IWaitCursor waitCursor, ILanguageService languageService, ILogger logger)
            : base(null)
        {
            _provider = provider;
            _domain = domain;
            _waitCursor = waitCursor;
            _languageService = languageService;
            _logger = logger;

            // The two relation flags are OR-combined, so one call covers both kinds of child.
            ChildRelationModel childInfo = provider.GetChildRelation(domain, ChildRelationObjectTypes.DbIoInfo | ChildRelationObjectTypes.AlarmAreaInfo);
            SetHasChild(childInfo.HasChildren);
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return _domain.Name; }
        }

        #endregion

        #region Methods

        protected override void LoadChildren()
        {
            _waitCursor.Show();

            // načtení všech objektů dané domény
            IEnumerable<BaseModel> allDomainObjects = _provider.GetChildren(_domain, ChildRelationObjectTypes.DbIoInfo | ChildRelationObjectTypes.AlarmAreaInfo);
            
            foreach (BaseModel model in allDomainObjects)
            {
                // Model types other than these two are skipped. Areas placed directly under the
                // domain get no owning alarm system and IsAllAlarmAreas false.
                if (model is AlarmSystemModel) Children.Add(new AlarmSystemViewModel(_provider, this, (AlarmSystemModel)model, _waitCursor, _languageService, _logger));
                else if (model is AlarmAreaModel) Children.Add(new AlarmAreaViewModel(_provider, this, null, (AlarmAreaModel)model, false, _waitCursor, _languageService, _logger));
            }
        }

        public override object GetModelObject()
        {
            return _domain;
        }

        #endregion
    }
}
