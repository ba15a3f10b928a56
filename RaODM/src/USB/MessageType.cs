namespace DaldaLia.M5.ODM.USB
{
  /// <summary>
  /// Values are numeric codes sent in device messages, so they must not be renumbered.
  /// </summary>
  public enum MessageType : int
  {

    // ACK message responses do not support encryption,
    // but nevertheless contain an authentication value.
    Ack = 0x00,

    // Device can send this message directly to the tablet

    Abort = 0x01,
    /// <summary>
    /// Codes 0x01 to 0x09 are the ones the device may send straight to the tablet.
    /// </summary>
    Sync = 0x02,
    GetStatus = 0x03,
    GetStatusResponse = 0x04,
    WriteSuccess = 0x05,
    SetRealTimeClock = 0x06,
    ConfigModeEnter = 0x07,
    ConfigModeLeave = 0x08,
    StartApplication = 0x09,

    // Device can only send this message to the tablet through a sequence message

    GetStatusExt1 = 0x14,
    /// <summary>
    /// Codes from 0x14 reach the tablet only wrapped in a sequence message.
    /// </summary>
    GetStatusResponseExt1 = 0x15,
    GetDeviceProperties = 0x16,
    GetDevicePropertiesResponse = 0x17,
    GetDeviceRtcTime = 0x18,
    GetDeviceRtcTimeResponse = 0x19,
    GetOdmIdentifyResponse = 0x1A,

    // New user is created via identify
    Identify = 0x64,

    // SetDomainKey is deprecated with ODM5
    SetDomainKey = 0x69,

    // M5 Message that are directed to fileserver.bin on request side
    WriteStart = 0xC8,
    WriteData = 0xC9,
    BffWriteStart = 0xCA,
    BffWriteData = 0xCB,
    ReadStart = 0xCC,
    ReadData = 0xCD,
    ReadSuccess = 0xCE,

    /// <summary>
    /// 0x12C is 300, above the byte range, so message codes need more than one byte.
    /// </summary>
    FactoryReset = 0x12C,

    // New Identify messages, is sent if device does not know user
    IdentifyData1 = 0x1F4,
    IdentifyData2 = 0x1F5,
    IdentifyData3 = 0x1F6,
    IdentifyData4 = 0x1F7,
    ConveyDeviceCode = 0x1F8,
    SetOldKey = 0x1F9,
    FactoryResetPerform = 0x1FA,

    // Used for local sync message that is not forwarded to the mainboard
    ForceSyncMessage = 0xFDE8

  }



}
