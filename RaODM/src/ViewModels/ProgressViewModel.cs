/*
 * Groups the progress lines shown in one progress view, together with optional domain and unit
 * names. HasDomainData and HasUnitData report whether those names are set through null checks.
 * HideView asks the view to close by raising CloseViewRequest and does nothing when no handler is
 * attached.
 */
using System;
using System.Collections.Generic;

namespace DaldaLia.M5.ODM.ViewModels
{
    public class ProgressViewModel
    {
        public ProgressViewModel(List<ProgressItemViewModel> progressItems)
        {
            ProgressItems = progressItems;
        }

        public ProgressViewModel(List<ProgressItemViewModel> progressItems, string domainName, string unitName)
        {
            ProgressItems = progressItems;
            DomainName = domainName;
            UnitName = unitName;
        }

        public List<ProgressItemViewModel> ProgressItems { get; private set; }

        public event EventHandler CloseViewRequest;

        public void HideView()
        {
            if (CloseViewRequest != null)
                CloseViewRequest(this, new EventArgs());
        }

        public string DomainName { get; set; }

        public string UnitName { get; set; }

        public bool HasDomainData { get { return DomainName != null; } }

        public bool HasUnitData { get { return UnitName != null; } }
    }
}
