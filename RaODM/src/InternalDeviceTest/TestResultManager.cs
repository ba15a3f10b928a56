/*
 * Keeps test results in TestResult.xml under the user settings directory, as Test elements under a
 * TestResults root. Every call reads the file again: Load10LatestResult parses all Test elements
 * into items and keeps the last ten, and AddTestResult appends one element and saves the whole
 * document. A missing file, or one without a root, is treated as an empty document, so the first
 * save creates the file.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ApplicationConfiguration;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.ODM.InternalDeviceTest
{
    internal class TestResultManager
    {
        private const string RootNodeName = "TestResults";
        private string ResultFileName { get; set; }
        private readonly ILogger _logger;

        public TestResultManager(IApplicationConfiguration applicationConfiguration, ILogger logger)
        {
            _logger = logger;
            ResultFileName = Path.Combine(applicationConfiguration.UserSettingsDirectory,
                                          "TestResult.xml");
        }

        /// <summary>
        /// With 13 saved tests, for example, reversing and taking ten gives tests 13 down to 4, and
        /// the second reverse returns tests 4 to 13 in saved order. Errors from loading or parsing
        /// are not caught here and reach the caller.
        /// </summary>
        public ObservableCollection<TestItem> Load10LatestResult()
        {
            var allTestResults = new ObservableCollection<TestItem>();
            foreach (var testElement in GetDocument().Descendants("Test"))
            {
                allTestResults.Add(TestItem.FromXElement(testElement));
            }

            return new ObservableCollection<TestItem>(
                allTestResults
                    .Reverse() // Latest first
                    .Take(10) // Only show the latest 10 results
                    .Reverse() // Back to the order in which they were saved, latest last
                    );
        }

        /// <summary>
        /// Logs the exception and returns false when reading, converting or saving fails; it
        /// returns true only after the save has completed.
        /// </summary>
        public bool AddTestResult(TestItem testItem)
        {
            try
            {
                var doc = GetDocument();
                if (doc == null || doc.Root == null)
                {
                    return false;
                }
                var testElement = testItem.ToXElement();

                doc.Root.Add(new XElement(testElement));

                doc.Save(ResultFileName);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Every caller gets a document with a root, either loaded from the file or created fresh
        /// and not yet saved.
        /// </summary>
        private XDocument GetDocument()
        {
            if (!File.Exists(ResultFileName))
            {
                return NewDocument();
            }

            var document = XDocument.Load(ResultFileName);
            if (document.Root == null)
            {
                return NewDocument();
            }
            return document;
        }

        private static XDocument NewDocument()
        {
            return new XDocument(new XElement(RootNodeName));
        }
    }

}
