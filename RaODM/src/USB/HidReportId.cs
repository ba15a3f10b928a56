namespace DaldaLia.M5.ODM.USB
{
    /// <summary>
    /// Byte 0 of every 49-byte report. The reader's own numbering is not in the code: reports to the reader carry
    /// Request, its answers Response.
    /// </summary>
    public enum HidReportId : byte
    {
        Request = 0x01,
        Response = 0x02
    }
}
