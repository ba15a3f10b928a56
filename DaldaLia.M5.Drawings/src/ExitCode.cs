/*
 * Named integer codes: Ok is zero and UnhandledException is 1000.
 */
namespace DaldaLia.M5.Drawings
{
    internal enum ExitCode
    {
        Ok = 0,
        UnhandledException = 1000
    }
}
