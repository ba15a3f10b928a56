/*
 * Wraps the WPF file dialogs for picking one or several existing files to open, or a name to save
 * to. Each method builds a dialog from the caller's title and filter and shows it modally. It
 * copies the chosen name or names into the out parameter whether or not the user confirmed, then
 * returns the confirmation, so callers should read the output only when it is true.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace DaldaLia.M5.Desktop
{
    public class CommonDialogService : ICommonDialogService
    {
        public bool GetSingleOpenFileName(string dialogTitle, string filter, out string fileName)
        {
            var dlg = new OpenFileDialog { CheckFileExists = true, CheckPathExists = true, Multiselect = false, Title = dialogTitle, Filter = filter };
            var response = dlg.ShowDialog().Value;
            fileName = dlg.FileName;
            return response;
        }

        public bool GetMultipleOpenFileNames(string dialogTitle, string filter, out IEnumerable<string> fileNames)
        {
            var dlg = new OpenFileDialog { CheckFileExists = true, CheckPathExists = true, Multiselect = true, Title = dialogTitle, Filter = filter };
            var response = dlg.ShowDialog().Value;
            fileNames = new List<string>(dlg.FileNames);
            return response;
        }

        public bool GetSingleSaveAsFileName(string dialogTitle, string filter, out string fileName)
        {
            var dlg = new SaveFileDialog { CheckFileExists = false, CheckPathExists = true, Title = dialogTitle, Filter = filter };
            var response = dlg.ShowDialog().Value;
            fileName = dlg.FileName;
            return response;
        }
    }
}
