/*
 * Asks the user for files to open or a save path; each method returns a bool and passes the chosen
 * name or names out.
 */
using System.Collections.Generic;

namespace DaldaLia.M5.Desktop
{
    public interface ICommonDialogService
    {
        bool GetSingleOpenFileName(string dialogTitle, string filter, out string fileName);
        bool GetMultipleOpenFileNames(string dialogTitle, string filter, out IEnumerable<string> fileNames);
        bool GetSingleSaveAsFileName(string dialogTitle, string filter, out string fileName);
    }
}
