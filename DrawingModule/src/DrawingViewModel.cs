/*
 * Wraps one drawing model for the view and creates a DrawingUnitRelationViewModel for each target
 * unit. All of those rows share the same relation list, provider, wait cursor and language
 * service. Name, BackgroundImage and ShowInRcontrol write straight through to the underlying
 * DrawingModel. Only UpdateShowInRcontrol also persists a change, through the drawing provider.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.Desktop
{
    public class DrawingViewModel : NotificationObject
    {
        private readonly ILogger _log;
        private readonly IDrawingProvider _drawingProvider;

        public DrawingViewModel(ILogger log, IDrawingProvider drawingProvider,
            IWaitCursor waitCursor, DrawingModel drawingModel, List<DrawingUnitRelationModel> allRelations, IEnumerable<UnitLiteModel> targetUnits,
            ILanguageService languageService)
        {
            _log = log;
            _drawingProvider = drawingProvider;
            Drawing = drawingModel;
            // One relation row per target unit, in the order targetUnits enumerates them; each row
            // finds its own existing relation in allRelations.
            DrawingUnitRelations = new List<DrawingUnitRelationViewModel>();
            foreach (var unit in targetUnits)
                DrawingUnitRelations.Add(new DrawingUnitRelationViewModel(log, drawingProvider, unit, Drawing, allRelations, waitCursor, languageService));
        }

        public List<DrawingUnitRelationViewModel> DrawingUnitRelations { get; private set; }

        public DrawingModel Drawing { get; private set; }

        /// <summary>
        /// Returns this view model itself so a binding can reach it as a property; assigned values
        /// are ignored.
        /// </summary>
        public DrawingViewModel Instance
        {
            get { return this; }
            set {}
        }

        public string Name
        {
            get { return Drawing.Name; }
            set 
            {
                if (Drawing.Name == value) return;
                Drawing.Name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public Image BackgroundImage
        {
            get { return Drawing.BackgroundImage; }
            set
            {
                if (Drawing.BackgroundImage == value) return;
                Drawing.BackgroundImage = value;
                RaisePropertyChanged(() => BackgroundImage);
            }
        }

        public bool ShowInRcontrol
        {
            get { return Drawing.ShowInRcontrol; }
            set
            {
                if (value.Equals(Drawing.ShowInRcontrol)) return;
                Drawing.ShowInRcontrol = value;
                RaisePropertyChanged(() => ShowInRcontrol);
            }
        }

        /// <summary>
        /// Changes the model flag first, then sends the whole Drawing to the provider, so the saved
        /// drawing carries the new value; the log line writes the flag as 1 or 0.
        /// </summary>
        public void UpdateShowInRcontrol(bool showInRcontrol)
        {
            _log.Debug("UpdateShowInRcontrol, id=" + Drawing.Id + ", showInRcontrol=" + (showInRcontrol ? 1 : 0));
            ShowInRcontrol = showInRcontrol;
            _drawingProvider.UpdateShowInRControl(Drawing);
        }

        public void Log(object message)
        {
            _log.Debug(message);
        }

        /// <summary>
        /// The drawing's own collection, not a copy, so item changes go straight to the model.
        /// </summary>
        public ObservableCollection<DrawingItemModel> Items
        {
            get { return Drawing.Items; }
        }
    }
}
