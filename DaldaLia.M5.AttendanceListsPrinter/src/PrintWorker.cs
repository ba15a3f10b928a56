/*
 * Prints a list of tables in two passes through the same page handler. The first pass goes to a
 * document that lays out and cancels, only to count pages. The second goes to the real printer
 * with that count, so {NUMPAGES} can be filled in. The current table, next row and page number
 * live in fields that are reset before each pass. The handler starts each table on a new page,
 * prints as many rows as fit, and reports whether more pages follow. An empty table list yields
 * one notice page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using DaldaLia.M5.AttendanceListsPrinter.Configuration;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.AttendanceListsPrinter
{
    internal class PrintWorker
    {
        /// <summary>
        /// Null before a pass's first page, which makes GetCurrentTable move to the first table.
        /// </summary>
        private Table _currentTable;
        /// <summary>
        /// Index of the next row of _currentTable still to print.
        /// </summary>
        private int _currentRowInTable;
        private int _currentPageNumber;
        /// <summary>
        /// Substituted for {NUMPAGES}; the counting pass uses 8888.
        /// </summary>
        private int _totalPageCount;
        private List<Table> _tables;

        private ListConfiguration _configuration;
        private DateTime _printDate;
        private ILogger _logger;

        /// <summary>
        /// The date is taken once, so both passes and every page show the same time. Counting must
        /// come first because the real pass needs its result.
        /// </summary>
        public void PrintAttendanceList(ILogger logger, ListConfiguration configuration, List<Table> tables)
        {
            _logger = logger;
            _tables = tables;
            _printDate = DateTime.Now;
            _configuration = configuration;

            int pageCount = CalculatePageCount();
            Print(pageCount);
        }

        private int CalculatePageCount()
        {
            _logger.Debug("Calculating page count by printing to printer that cancels the print out");
            using (
                PrintDocument printDocument =
                    PrintDocumentFactory.CreatePrintDocumentThatCancelsPrint(_configuration.Printer))
            {
                StartPrintOfDocument(printDocument, 8888);
            }
            // This equals the number of times the handler ran; if the pass failed partway, it
            // counts only the pages done before the failure.
            _logger.Debug($"{_currentPageNumber} number of pages printed (and cancelled)");
            return _currentPageNumber;
        }

        private void Print(int pageCount)
        {
            _logger.Debug("Printing the total page count");
            using (PrintDocument printDocument = PrintDocumentFactory.CreatePrintDocument(_configuration.Printer))
            {
                StartPrintOfDocument(printDocument, pageCount);
            }
        }

        /// <summary>
        /// Errors are logged, not rethrown, so a failed counting pass still lets the real pass run.
        /// The handler is detached in finally so the document does not keep it.
        /// </summary>
        private void StartPrintOfDocument(PrintDocument document, int totalPageCount)
        {
            try
            {
                _currentPageNumber = 0;
                _totalPageCount = totalPageCount;
                _currentTable = null;
                _currentRowInTable = 0;
                _logger.Debug("Starting printing process on PrintDocument");
                document.PrintPage += PrintPageHandler;
                // Print raises PrintPage once per page until a handler sets HasMorePages to false.
                document.Print();
            }
            catch (Win32Exception ex)
            {
                _logger.Error(ex);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
            finally
            {
                document.PrintPage -= PrintPageHandler;
            }
        }

        private void PrintPageHandler(object sender, PrintPageEventArgs args)
        {
            _currentPageNumber++;

            // Mono's libgdiplus draws text on a printer page in points, whatever the page unit: there the page is
            // laid out in points scaled to its hundredths of an inch, which text and lines then both follow.
            if (Type.GetType("Mono.Runtime") != null && args.Graphics.PageUnit == GraphicsUnit.Display)
            {
                args.Graphics.PageUnit = GraphicsUnit.Point;
                // Example: a 100-unit margin, one inch in hundredths, becomes 72 points.
                args.Graphics.ScaleTransform(0.72f, 0.72f);
            }

            // This may move on to the next table and reset the row index to 0.
            Table tableToPrint = GetCurrentTable();
            // This is only null when there are no tables at all; then a notice page is printed.
            if (tableToPrint == null)
            {
                GenerateNoMatchPage(args);
                args.HasMorePages = false;
                return;
            }

            _logger.Debug(
                $"Printing a new page (page number {_currentPageNumber}) for table group '{tableToPrint.GroupValue}' from row {_currentRowInTable}");
            // Widths are measured once per table with the body font and cached. They are shrunk
            // for this page only when the table is wider than the margin bounds.
            List<SizeF> pageColumnWidths = tableToPrint.FitColumnWidthsToPage(args.MarginBounds, args.Graphics,
                                                                              FontFactory.CreateBodyFont(_configuration));
            var printPage = new PrintPage(args.Graphics, args.MarginBounds);

            string parsedText = ReplaceParametersInText(_configuration.HeaderRow1.Text);
            string parsedText2 = ReplaceParametersInText(_configuration.HeaderRow2.Text);
            printPage.PrintHeader(FontFactory.CreateHeaderFont(_configuration), parsedText,
                                  FontFactory.CreateSecondaryHeaderFont(_configuration), parsedText2);
            printPage.PrintTableHeader(FontFactory.CreateColumnHeaderFont(_configuration), tableToPrint.ColumnHeaders,
                                       pageColumnWidths);
            if (tableToPrint.IsError)
            {
                printPage.PrintError(FontFactory.CreateBodyFont(_configuration), tableToPrint.ErrorMessage);
            }

            int rowIndex = 0;
            for (int row = _currentRowInTable; row < tableToPrint.TableRows.Count; row++)
            {
                // Checked before each row; rows that do not fit wait for the next page, which
                // resumes at _currentRowInTable.
                if (printPage.IsAtEndOfPage())
                {
                    break;
                }

                // rowIndex counts rows on this page only, so rows 0, 5, 10 and so on of every page
                // get 8 extra units above them.
                if (IsTimeForExtraRowSpacing(rowIndex))
                {
                    printPage.AddSpacing(8);
                }

                printPage.PrintRow(FontFactory.CreateBodyFont(_configuration), pageColumnWidths, tableToPrint.TableRows[row]);
                // Updated after each row, so the next page starts right after the last row drawn.
                _currentRowInTable = row + 1;

                rowIndex++;
            }

            printPage.PrintFooter(FontFactory.CreateFooterFont(_configuration), ReplaceParametersInText(_configuration.Footer.Text), _printDate);

            // A page ending mid-table keeps the same table. A page finishing a table ends the job
            // if it is the last table; otherwise the next page begins the next table.
            args.HasMorePages = HasMorePagesToPrint();
        }

        /// <summary>
        /// The notice page keeps the configured first header row and footer, replaces the second
        /// row with fixed text, and has no column headings or rows.
        /// </summary>
        private void GenerateNoMatchPage(PrintPageEventArgs args)
        {
            var printPage = new PrintPage(args.Graphics, args.MarginBounds);

            string parsedText = ReplaceParametersInText(_configuration.HeaderRow1.Text);
            printPage.PrintHeader(FontFactory.CreateHeaderFont(_configuration), parsedText,
                                  FontFactory.CreateSecondaryHeaderFont(_configuration), "No users match the critera");

            printPage.PrintFooter(FontFactory.CreateFooterFont(_configuration), ReplaceParametersInText(_configuration.Footer.Text), _printDate);
        }

        private string ReplaceParametersInText(string text)
        {
            // Replace is case-sensitive, so only these exact upper-case tokens are filled in.
            text = text.Replace("{PAGE}", _currentPageNumber.ToString(CultureInfo.InvariantCulture));
            text = text.Replace("{NUMPAGES}", _totalPageCount.ToString(CultureInfo.InvariantCulture));
            // On the notice page there is no current table, so {GROUPVALUE} becomes empty.
            text = text.Replace("{GROUPVALUE}", _currentTable == null ? "" : _currentTable.GroupValue);
            return text;
        }

        private static bool IsTimeForExtraRowSpacing(int rowIndex)
        {
            // True for rowIndex 0, 5, 10 and so on.
            return (rowIndex%5) == 0;
        }

        private Table GetCurrentTable()
        {
            if (IsAllRowsInCurrentTablePrinted())
            {
                if (IsLastTable())
                {
                    return null;
                }

                // Tables are located with IndexOf, so each Table instance should appear in the
                // list only once.
                _currentTable = _tables[_tables.IndexOf(_currentTable) + 1];
                _currentRowInTable = 0;
            }
            return _currentTable;
        }

        private bool IsLastTable()
        {
            // With no tables, IndexOf(null) gives -1 and Count - 1 is also -1, so this is true and
            // GetCurrentTable returns null.
            return _tables.IndexOf(_currentTable) == _tables.Count - 1;
        }

        private bool IsAllRowsInCurrentTablePrinted()
        {
            if (_currentTable == null)
            {
                return true;
            }
            // An empty table counts as fully printed once its page is done: it still gets one page,
            // with headings but no rows.
            if (_currentTable.TableRows.Count == 0)
            {
                return true;
            }
            return _currentTable.TableRows.Count <= _currentRowInTable;
        }

        private bool HasMorePagesToPrint()
        {
            return !(IsLastTable() && IsAllRowsInCurrentTablePrinted());
        }
    }
}
