/*
 * Exit codes stored in Environment.ExitCode: zero means success, and each failure kind has its own
 * non-zero value.
 */
namespace DaldaLia.M5.AttendanceListsPrinter
{
    enum ExitCode
    {
        Success = 0,
        InvalidUsage = 0x20001601,
        XmlValidationFailure = 0x20001602,
        ServerNotFound = 0x20001603,
        ServerLogonFailure = 0x20001604,
        PrinterNotFound = 0x20001605,
        Unknown = 0x20001606,
    }
}
