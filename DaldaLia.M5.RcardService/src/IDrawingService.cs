/*
 * Declares the drawing operations: reading and saving drawings, fetching background images for
 * drawings and item icons, creating items, listing unit relations and their status, managing state
 * windows and clearing the drawing cache. PublishAllDrawings is the only one-way member; all
 * others return a response.
 */
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;

namespace DaldaLia.M5.RcardService
{
    [ServiceContract]
    public interface IDrawingService
    {
        [OperationContract]
        ItemResponse<DrawingTransferObject> GetDrawing(DrawingRequest request);

        /// <summary>
        /// Request drawing background image
        /// </summary>
        /// <param name="request"> Drawing id </param>
        /// <returns>Response </returns>
        [OperationContract]
        ItemResponse<DrawingTransferObject> GetDrawingBackground(DrawingRequest request);

        /// <summary>
        /// Request drawing background image
        /// </summary>
        /// <param name="request"> Icon id </param>
        /// <returns>Response </returns>
        [OperationContract]
        ItemResponse<DrawingItemIconTransferObject> GetDrawingItemBackground(DrawingItemIconRequest request);

        [OperationContract]
        ItemResponse<DrawingTransferObject> SetShowInRControl(DrawingRequest request);

        [OperationContract]
        ItemResponse<DrawingTransferObject> SetDrawing(DrawingRequest request);

        [OperationContract]
        DrawingItemResponse CreateDrawingItem(DrawingItemRequest request);

        [OperationContract]
        DrawingUnitRelationResponse DrawingUnitRelations(DrawingUnitRelationRequest request);

        /// <summary>
        /// Being one-way, this call returns to the client without waiting for publishing to finish,
        /// and faults cannot reach the caller. A one-way operation must return void, so it cannot
        /// report a result.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void PublishAllDrawings(PublishDrawingRequest request);

        [OperationContract]
        DrawingUnitRelationStatusResponse GetRelationStatus(DrawingUnitRelationStatusRequest request);

        [OperationContract]
        DrawingItemIconResponse DrawingItemIconMessages(DrawingItemIconRequest request);

        [OperationContract]
        StateWindowResponse GetAllStateWindows(StateWindowRequest request);

        [OperationContract]
        StateWindowResponse UpgradeStateWindow(StateWindowRequest request);

        /// <summary>
        /// GetAllRControlDrawings takes the same DrawingRequest as GetDrawing and answers with the
        /// same ItemResponse type.
        /// </summary>
        [OperationContract]
        ItemResponse<DrawingTransferObject> GetAllRControlDrawings(DrawingRequest request);

        /// <summary>
        /// ClearDrawingCache and GetAlarmSystemAccessLevelNames use the generic DefaultRequest and
        /// DefaultResponse instead of drawing-specific messages.
        /// </summary>
        [OperationContract]
        DefaultResponse ClearDrawingCache(DefaultRequest request);

        [OperationContract]
        DefaultResponse GetAlarmSystemAccessLevelNames(DefaultRequest request);
    }
}
