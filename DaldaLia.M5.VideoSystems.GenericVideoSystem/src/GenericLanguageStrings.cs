/*
 * Text IDs passed as ints to GetRaText. A member without a value counts up from the previous one,
 * so LiveVideoHeader is 56601 and LogCameraUrl is 56613.
 */
namespace DaldaLia.M5.VideoSystems.GenericVideoSystem
{
    enum GenericNoParameterString
    {
        RecordedVideoHeader = 56600,
        LiveVideoHeader,
        LogConnectionFailure,
        LogHeaderConnectionConfiguration,
        LogServerAddress,
        LogCameraId,
        LogHeaderSearchConstraints,
        LogSearchFromTime,
        LogSearchToTime,
        LogNoImagesFound = 56611,
        LogWaitingForFirstImage,
        LogCameraUrl,
        LogWaitToAnswer = 62191
    }

    enum GenericOneParameterString
    {
        LogNumberOfImagesFound = 56610
    }
}
