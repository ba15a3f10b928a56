using DaldaLia.M5.ODM.Annotations;

namespace DaldaLia.M5.ODM.InternalDeviceTest
{
    /// <summary>
    /// Container for the different steps in device test
    /// </summary>
    public enum TestStep
    {
        /// <summary>
        /// Showing that the step is deployment
        /// </summary>
        Deployment,
        /// <summary>
        /// Showing that the step is manual test
        /// </summary>
        ManualTest,
        /// <summary>
        /// Showing that the step is automatic test
        /// </summary>
        AutomaticTests,
        /// <summary>
        /// Showing that the step is factory reset
        /// </summary>
        FactoryReset
    }

    /// <summary>
    /// Container for the test statuses.
    /// </summary>
    public enum TestStatus
    {
        /// <summary>
        /// The test have not started yet
        /// </summary>
        NotRun,
        /// <summary>
        /// Tests have been successfully completed
        /// </summary>
        Passed,
        /// <summary>
        /// Test failed
        /// </summary>
        Failed = -1

    }
}
