/*
 * Error codes carried by GenericResponseException, of which GetLiveImage raises NoResponse,
 * UnexpectedContentType and ImageNotFound. Values count up from zero in declaration order, so
 * inserting a member shifts every later number.
 */
namespace DaldaLia.M5.VideoSystems.GenericVideoSystem
{
    public enum GenericErrorCode
    {
        NoResponse,
        UnexpectedContentType,
        ResultIsNotXml,
        XmlFormatError,
        NoError,
        FunctionNotImplemented,
        DeviceNotFound,
        ErrorHistoricalImage,
        InvalidTimestamp,
        ErrorLiveImage,
        ErrorHistoricalData,
        PresetOutOfRange,
        FaceRNotActiveOnServer,
        NoRecord,
        SyntaxErrorNotEnoughArguments,
        ImageNotFound,
        SystemNotFound,
        MonitorNotFound,
        LayoutNotFound,
        PanelNotFound,
        MultilayoutNotFound,
        ServerNotFound,
        UndefinedError,
        DomeNotFound,
        CarRNotActiveOnServer,
        DeviceNotActive
    }
}
