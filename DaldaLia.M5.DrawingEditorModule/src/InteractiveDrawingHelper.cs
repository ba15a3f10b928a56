using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// What the interactive drawing items share: sending a command without blocking the screen, the check of a
    /// multi-selection's settings, the active window as owner of dialogs, and the size the attendance list was
    /// last left at.
    /// </summary>
    public static class InteractiveDrawingHelper
    {
        private static double _selectedAttendanceListViewHeight;
        private static double _selectedAttendanceListViewWidth;

        /// <summary>
        /// Runs the command work (a call through the provider) on a worker thread. Its failure is shown on the
        /// item's status as ResponseMessage; a success clears it. With wait the caller waits for the end.
        /// </summary>
        public static Task CreateCmdWork(Action work, IProvider provider, AbstractUnitStatus status, bool wait)
        {
            var task = Task.Run(() =>
            {
                try
                {
                    work();
                    if (status != null)
                    {
                        status.ResponseMessage = null;
                    }
                }
                catch (Exception e)
                {
                    if (status != null)
                    {
                        status.ResponseMessage = e.Message;
                    }
                }
            });
            if (wait)
            {
                task.Wait();
            }
            return task;
        }

        /// <summary>
        /// True when the setting named by propInfo is on for all the selected items or off for all; when they
        /// differ the operator is asked whether to go on with the items that allow it.
        /// </summary>
        public static bool ContinueIfPropertiesMatched<T>(IEnumerable<T> items, PropertyInfo propInfo)
        {
            var states = items.Select(item => propInfo.GetValue(item, null) as BoolPropertyModel)
                .Select(property => property != null && property.IsActivated).Distinct().Count();
            return states <= 1 || AskToContinueWithMismatch();
        }

        private static bool AskToContinueWithMismatch()
        {
            return MessageBox.Show(FindActiveWindow(), LanguageService.GetText(LanguageStringId.PROPERTY_MISMATCH),
                LanguageService.GetText(LanguageStringId.OTHER), MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// The program's active window, else its main window (null outside a WPF application).
        /// </summary>
        public static Window FindActiveWindow()
        {
            var application = Application.Current;
            if (application == null)
            {
                return null;
            }
            return application.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive) ?? application.MainWindow;
        }

        public static double GetSelectedAttendanceListViewHeight()
        {
            return _selectedAttendanceListViewHeight;
        }

        public static void SetSelectedAttendanceListViewHeight(double height)
        {
            _selectedAttendanceListViewHeight = height;
        }

        public static double GetSelectedAttendanceListViewWidth()
        {
            return _selectedAttendanceListViewWidth;
        }

        public static void SetSelectedAttendanceListViewWidth(double width)
        {
            _selectedAttendanceListViewWidth = width;
        }
    }
}
