/*
 * Declares two queries, one for video systems and one for cameras, each returning an ItemResponse
 * of its transfer object.
 */
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService
{
    [ServiceContract]
    public interface IVideoSystemService
    {
        [OperationContract]
        ItemResponse<VideoSystemTransferObject> GetVideoSystems(VideoSystemRequest request);

        [OperationContract]
        ItemResponse<CameraTransferObject> GetCameras(CameraRequest request);
    }
}
