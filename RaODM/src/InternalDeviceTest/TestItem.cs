/*
 * Records the outcome of one device test run: the device path, the time the item was created,
 * error messages and a status for each of four steps, with change notifications for a bound view.
 * The step statuses live in one array indexed by the TestStep value, and the four status
 * properties read and write its slots. ToXElement and FromXElement convert an item to and from a
 * Test element, writing step and status names as text and reading them back with Enum.Parse, so
 * the two methods must keep the same element and attribute names.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.ODM.InternalDeviceTest
{
    public class TestItem : NotificationObject
    {
        /// <summary>
        /// One slot per step, indexed by (int)TestStep; with a length of four, every step value
        /// used must fall in 0 to 3.
        /// </summary>
        private readonly TestStatus[] _testStatus;

        public string DevicePath { get; private set; }
        public ObservableCollection<string> TestErrors { get; private set; }

        public TestItem(string devicePath)
        {
            DevicePath = devicePath;
            TestErrors = new ObservableCollection<string>();
            TestDate = DateTime.Now;
            // The array is created before the status setters run, because each setter reads its
            // slot.
            _testStatus = new TestStatus[4];
            DeploymentStatus = TestStatus.NotRun;
            ManualTestStatus = TestStatus.NotRun;
            AutomaticTestStatus = TestStatus.NotRun;
            ResetStatus = TestStatus.NotRun;
        }

        public DateTime TestDate { get; private set; }

        /// <summary>
        /// True only when all four slots hold Passed; a new item, with every step NotRun, is not
        /// passed.
        /// </summary>
        public bool Passed
        {
            get { return _testStatus.All(status => status == TestStatus.Passed); }
        }

        public TestStatus DeploymentStatus
        {
            get { return _testStatus[(int)TestStep.Deployment]; }
            set
            {
                if (value == _testStatus[(int)TestStep.Deployment])
                {
                    return;
                }
                _testStatus[(int)TestStep.Deployment] = value;
                RaisePropertyChanged(() => DeploymentStatus);
            }
        }

        public TestStatus ManualTestStatus
        {
            get { return _testStatus[(int)TestStep.ManualTest]; }
            set
            {
                if (value == _testStatus[(int)TestStep.ManualTest])
                {
                    return;
                }
                _testStatus[(int)TestStep.ManualTest] = value;
                RaisePropertyChanged(() => ManualTestStatus);
            }
        }

        public TestStatus AutomaticTestStatus
        {
            get { return _testStatus[(int)TestStep.AutomaticTests]; }
            set
            {
                if (value == _testStatus[(int)TestStep.AutomaticTests])
                {
                    return;
                }
                _testStatus[(int)TestStep.AutomaticTests] = value;
                RaisePropertyChanged(() => AutomaticTestStatus);
            }
        }

        public TestStatus ResetStatus
        {
            get { return _testStatus[(int)TestStep.FactoryReset]; }
            set
            {
                if (value == _testStatus[(int)TestStep.FactoryReset])
                {
                    return;
                }
                _testStatus[(int)TestStep.FactoryReset] = value;
                RaisePropertyChanged(() => ResetStatus);
            }
        }

        internal XElement ToXElement()
        {
            var errorsElement = new XElement("Errors");
            // Each error message becomes its own Error element, in collection order.
            foreach (string errorMessage in TestErrors)
            {
                errorsElement.Add(new XElement("Error", errorMessage));
            }

            // Produces a Passed attribute and one Result per step, for example a Result with Step
            // ManualTest and text Passed. The enum names come from ToString and are what
            // FromXElement parses back.
            var resultsElement = new XElement("Results",
                                              new XAttribute("Passed", Passed),
                                              new XElement("Result",
                                                           new XAttribute("Step", TestStep.Deployment),
                                                           _testStatus[(int)TestStep.Deployment]),
                                              new XElement("Result",
                                                           new XAttribute("Step", TestStep.ManualTest),
                                                           _testStatus[(int)TestStep.ManualTest]),
                                              new XElement("Result",
                                                           new XAttribute("Step", TestStep.AutomaticTests),
                                                           _testStatus[(int)TestStep.AutomaticTests]),
                                              new XElement("Result",
                                                           new XAttribute("Step", TestStep.FactoryReset),
                                                           _testStatus[(int)TestStep.FactoryReset]));

            // The date is written in the invariant culture, which keeps whole seconds only, so a
            // reloaded TestDate has lost its milliseconds. Copies of the results and errors
            // elements are added.
            return new XElement(
                "Test",
                new XAttribute("Date", TestDate.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("Path", DevicePath),
                new XElement(resultsElement),
                new XElement(errorsElement));
        }

        /// <summary>
        /// Rebuilds an item from a Test element. The Passed attribute is not read, because Passed
        /// is computed again from the parsed steps, and a step with no Result element keeps NotRun
        /// from the constructor. A missing Date or Path attribute, or an unknown step or status
        /// name, throws.
        /// </summary>
        internal static TestItem FromXElement(XElement testElement)
        {
            var testItem = new TestItem("");
            // Descendants finds Error elements at any depth below the Test element.
            testItem.TestErrors = new ObservableCollection<string>(testElement.Descendants("Error").Select(x => x.Value));
            testItem.TestDate = DateTime.Parse(testElement.Attribute("Date").Value, CultureInfo.InvariantCulture);
            testItem.DevicePath = testElement.Attribute("Path").Value;
            foreach (var resultElement in testElement.Descendants("Result"))
            {
                var testStep = (TestStep)Enum.Parse(typeof(TestStep), resultElement.Attribute("Step").Value);

                // Writes the slot directly, so no change notifications are raised while loading.
                testItem._testStatus[(int)testStep] = (TestStatus)Enum.Parse(typeof(TestStatus), resultElement.Value);
            }

            return testItem;
        }
    }

}
