/*
 * Creates PrintDocuments set to the configured printer name and orientation. One prints for real.
 * The other only runs the page events through a preview controller and cancels at the end, so a
 * caller can lay out and count pages without sending anything to the printer.
 */
using System.Drawing.Printing;
using DaldaLia.M5.AttendanceListsPrinter.Configuration;

namespace DaldaLia.M5.AttendanceListsPrinter
{
    public static class PrintDocumentFactory
    {
        public static PrintDocument CreatePrintDocument(PrinterConfiguration printerConfig)
        {
            var pd = new PrintDocument
                     {
                         PrinterSettings = { PrinterName = printerConfig.PrinterName },
                         DefaultPageSettings = { Landscape = printerConfig.IsLandscape },
                         PrintController = new StandardPrintController()
                     };
            return pd;
        }

        public static PrintDocument CreatePrintDocumentThatCancelsPrint(PrinterConfiguration printerConfig)
        {
            var pd = new PrintDocument
                     {
                         PrinterSettings = { PrinterName = printerConfig.PrinterName },
                         DefaultPageSettings = { Landscape = printerConfig.IsLandscape },
                         PrintController = new PreviewPrintController()
                     };
            // Cancelling at EndPrint discards the finished job after every PrintPage handler has
            // run, so pages are still counted.
            pd.EndPrint += (sender, e) => { e.Cancel = true; };
            return pd;
        }
    }
}
