/*
 * Holds the drawing tree's items in a collection that is created empty in the constructor and
 * whose reference never changes, so bindings keep the same instance. It also supplies the search
 * box watermark, read again from the shared language service on each get, so it follows the
 * current language.
 */
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Diagnostics.CodeAnalysis;
using System.Windows;


namespace DaldaLia.M5.RControl
{
    public class DrawingTreeViewModel : NotificationObject
    {
        private readonly ObservableCollection<TreeViewItem> _drawingRoot;
        public ObservableCollection<TreeViewItem> DrawingRoot { get { return _drawingRoot; } }
        private readonly RcontrolViewModel _rvm;
        public string SearchWaterMark
        {
            get
            {
                return RcontrolViewModel.LanguageService.GetText(62084); //Search...
            }
        }


        public DrawingTreeViewModel(RcontrolViewModel rvm)
        {
            _rvm = rvm;
            _drawingRoot = new ObservableCollection<TreeViewItem>();
        }
    }
}
