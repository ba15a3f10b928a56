using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RcardService.Messages;
using SystemResources;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Client-side wrapper over the service proxy for drawings, icons, unit relations, state
    /// windows and publishing. Every call prepares its request through the proxy first, then
    /// verifies the response before reading any of its data.
    /// </summary>
    public class DrawingProvider : IDrawingProvider
    {
        private readonly IProxy _client;
        private readonly ILogger _logger;

        #region public methods

        /// <summary>
        /// Neither argument is checked for null here, so a missing client fails only on the first
        /// call.
        /// </summary>
        public DrawingProvider(IProxy client, ILogger logger)
        {
            _client = client;
            _logger = logger;
        }

        /// <summary>
        ///     Creates a new Drawing entry in the Drawing List.
        ///     Updates the new drawing with assigned ID.
        /// </summary>
        /// <param name="drawing">New Drawing information</param>
        /// <returns>Number of records affected(0 or 1)</returns>
        public int Create(DrawingModel drawing)
        {
            // The check comes before any request is built, so a null drawing never reaches the
            // service.
            if (drawing == null)
                throw new ArgumentNullException("drawing");

            // PrepareRequest runs before the action and payload are set, so anything it fills in
            // is kept and later fields are not overwritten.
            DrawingRequest request = _client.PrepareRequest(new DrawingRequest());
            request.Action = RequestAction.Create;
            request.DrawingToSet = (ProxyDtoMapper.ToDataTransferObject<DrawingTransferObject>(drawing));

            //by passing on data from the UI to proxy to database
            ItemResponse<DrawingTransferObject> response = _client.Instance.SetDrawing(request);
            // The response is verified before response.Item is read, so a failed call throws here
            // instead of touching an empty item.
            _client.VerifyResponse(response, request);

            //Update the passed in model with adjusted information
            //Time stamps should have changed along with assigned Id
            DrawingModel dwgResponse = ProxyDtoMapper.FromDataTransferObject<DrawingModel>(response.Item);
            // Only the Id and the change time stamps are copied back; any other values the server
            // changed stay only in the mapped response model.
            drawing.Id = (response.Item.Id);

            // The local drawing takes the server's time stamp, so the next Update passes the
            // server's check against an older stamp.
            UpdateTimeStamp(drawing, dwgResponse);
            //update any drawing items that have been added
            UpdateTimeStamps(drawing.Items,
                ProxyDtoMapper.FromDataTransferObject<ObservableCollection<DrawingItemModel>>(response.Item.Items));
            // Per the summary this is 0 or 1.
            return response.RowsAffected;
        }

        /// <summary>
        ///     Updates an exsisting drawing.  Will prevent an update if the passed in drawing's time stamp and the updated
        ///     control center's time stamp are out of sync(older time stamp than the stored time stamp)
        /// </summary>
        /// <param name="drawing">Existing drawing to save. Time stamps will be updated with updated information</param>
        /// <returns></returns>
        public int Update(DrawingModel drawing)
        {
            // Same request shape as Create, but with the Update action; the server rejects the
            // change if the drawing's stamp is older than the stored one.
            if (drawing == null)
                throw new ArgumentNullException("drawing");

            DrawingRequest request = _client.PrepareRequest(new DrawingRequest());
            request.Action = RequestAction.Update;
            request.DrawingToSet = (ProxyDtoMapper.ToDataTransferObject<DrawingTransferObject>(drawing));

            ItemResponse<DrawingTransferObject> response = _client.Instance.SetDrawing(request);
            _client.VerifyResponse(response, request);

            // The stamps are refreshed only after verification, so a rejected update leaves the
            // local stamps unchanged.
            UpdateTimeStamp(drawing, ProxyDtoMapper.FromDataTransferObject<DrawingModel>(response.Item));
            // The returned items are matched to the local items by position, so the server must
            // return them in the same order and count.
            UpdateTimeStamps(drawing.Items,
                ProxyDtoMapper.FromDataTransferObject<ObservableCollection<DrawingItemModel>>(response.Item.Items));
            return response.RowsAffected;
        }

        /// <summary>
        /// Update the ShowInRControl property of an existing drawing 
        /// </summary>
        /// <param name="drawing"></param>
        /// <returns></returns>
        public int UpdateShowInRControl(DrawingModel drawing)
        {
            if (drawing == null)
                throw new ArgumentNullException("drawing");

            DrawingRequest request = _client.PrepareRequest(new DrawingRequest());
            request.Action = RequestAction.Update;
            request.DrawingToSet = (ProxyDtoMapper.ToDataTransferObject<DrawingTransferObject>(drawing));

            // This uses the same request and action as Update but a separate service call, so only
            // the ShowInRControl change is meant to be saved.
            ItemResponse<DrawingTransferObject> response = _client.Instance.SetShowInRControl(request);
            _client.VerifyResponse(response, request);

            UpdateTimeStamp(drawing, ProxyDtoMapper.FromDataTransferObject<DrawingModel>(response.Item));
            UpdateTimeStamps(drawing.Items,
                ProxyDtoMapper.FromDataTransferObject<ObservableCollection<DrawingItemModel>>(response.Item.Items));
            return response.RowsAffected;
        }

        /// <summary>
        ///     Removes an existing pop up drawing from the server
        /// </summary>
        /// <param name="drawing">Existing Drawing</param>
        public void Delete(DrawingModel drawing)
        {
            // Nothing from the response is read; verification alone decides whether the delete
            // counts as done.
            if (drawing == null)
                throw new ArgumentNullException("drawing");

            DrawingRequest request = _client.PrepareRequest(new DrawingRequest());
            request.Action = RequestAction.Delete;
            request.DrawingToSet = (ProxyDtoMapper.ToDataTransferObject<DrawingTransferObject>(drawing));

            ItemResponse<DrawingTransferObject> response = _client.Instance.SetDrawing(request);
            _client.VerifyResponse(response, request);
        }

        /// <summary>
        ///     Gets all Drawings(pop-up window drawings)
        /// </summary>
        /// <returns>Drawings</returns>
        public ObservableCollection<DrawingModel> GetDrawings()
        {
            DrawingRequest request = _client.PrepareRequest(new DrawingRequest());
            // Images are left out of the list to keep the response small; backgrounds are fetched
            // one at a time with GetDrawingBackground.
            request.DontLoadImages = true;
            ItemResponse<DrawingTransferObject> response = _client.Instance.GetDrawing(request);
            _client.VerifyResponse(response, request);

            var dto = response.Items;
            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<DrawingModel>>(dto);
        }

        /// <summary>
        ///     Gets RControl Drawings with items that have the ShowInRControl = true
        /// </summary>
        /// <returns>RControl Drawings</returns>
        public ObservableCollection<DrawingModel> GetAllRControlDrawings(int startPage, int pageSize)
        {
            // startPage goes into StartRow unchanged, so the caller decides whether it holds a row
            // offset or a page number.
            DrawingRequest request = _client.PrepareRequest(new DrawingRequest
            {
                StartRow = startPage,
                PageSize = pageSize
            });

            ItemResponse<DrawingTransferObject> response = _client.Instance.GetAllRControlDrawings(request);
            _client.VerifyResponse(response, request);

            // This uses its own mapper instead of ProxyDtoMapper, unlike the other reads.
            return ProxyRControlDtoMapper.ToBusiness(response.Items);
        }

        public void ClearServerDrawingCache()
        {
            // This takes no parameters; the cache on the server is cleared as a whole.
            DefaultRequest defaultRequest = _client.PrepareRequest(new DefaultRequest());

            DefaultResponse response = _client.Instance.ClearDrawingCache(defaultRequest);
            _client.VerifyResponse(response, defaultRequest);
        }

        /// <summary>
        ///     Gets the available alarm system access level names
        /// </summary>
        /// <returns>Description of the access levels for the alarm system objects</returns>
        public String GetAlarmSystemAccessLevelNames(int conNumber)
        {
            DefaultRequest request = new DefaultRequest();
            // The connection number is sent as a string in the parameter bag and must be added
            // before PrepareRequest, which receives the filled request.
            request.Parameters.Add("conNumber", new DataClass { Data = conNumber.ToString() });

            DefaultRequest defaultRequest = _client.PrepareRequest(request);
            DefaultResponse response = _client.Instance.GetAlarmSystemAccessLevelNames(defaultRequest);
            _client.VerifyResponse(response, defaultRequest);

            // The cast fails if the service returns anything other than a string in Data.
            return (string)response.Data;
        }

        /// <summary>
        ///     Gets the Background image byte array for the requested drawing Id
        /// </summary>
        /// <param name="drawingId">Drawing Identifier</param>
        /// <returns>Background Image Byte Array</returns>
        public byte[] GetDrawingBackground(int drawingId)
        {
            DrawingRequest request = _client.PrepareRequest(new DrawingRequest());
            request.DrawingId = (drawingId);
            // The single-drawing flag makes the service return one Item, not the Items list that
            // GetDrawings reads.
            request.IsSingleDrawingRequest = true;

            ItemResponse<DrawingTransferObject> response = _client.Instance.GetDrawingBackground(request);
            _client.VerifyResponse(response, request);

            return response.Item.BackgroundImage;
        }

        /// <summary>
        ///     Gets a drawing item's background
        /// </summary>
        /// <param name="iconId">Icon Identifier</param>
        /// <returns></returns>
        public byte[] GetDrawingItemBackground(int iconId)
        {
            DrawingItemIconRequest request = _client.PrepareRequest(new DrawingItemIconRequest());
            request.QueryId = (iconId);

            ItemResponse<DrawingItemIconTransferObject> response = _client.Instance.GetDrawingItemBackground(request);
            _client.VerifyResponse(response, request);

            return response.Item.ItemIcon;
        }

        /// <summary>
        ///     Gets a single drawing and all its properties, received the drawings items with background images as well
        /// </summary>
        /// <param name="drawingId">Drawing Identifier</param>
        /// <returns></returns>
        public DrawingModel GetDrawing(int drawingId)
        {
            DrawingRequest request = _client.PrepareRequest(new DrawingRequest());
            request.DrawingId = (drawingId);
            request.IsSingleDrawingRequest = true;

            ItemResponse<DrawingTransferObject> response = _client.Instance.GetDrawing(request);
            _client.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<DrawingModel>(response.Item);
        }

        /// <summary>
        ///     Gets a single drawing and all its properties as well as a renewed copy of the items.
        ///     The items are new copies of the orginal drawing items but are not saved to the system.
        ///     Returns a new drawing with all new items, that is not saved to the system. Saving is required.
        /// </summary>
        /// <param name="drawing">Drawing Identifier</param>
        public DrawingModel NewDrawingByCopyingDrawing(DrawingModel drawing)
        {
            // drawing is not null-checked, so a null argument throws NullReferenceException here.
            DrawingRequest request = _client.PrepareRequest(new DrawingRequest());
            request.DrawingId = (drawing.Id);
            request.IsSingleDrawingRequest = true;
            // The copy comes back unsaved and must be passed to Create to be saved.
            request.ReturnCopyOfDrawing = true;

            ItemResponse<DrawingTransferObject> response = _client.Instance.GetDrawing(request);
            _client.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<DrawingModel>(response.Item);
        }

        /// <summary>
        ///     Creates a new object to be placed or tracked within the drawing
        /// </summary>
        /// <param name="drawing">The current drawing</param>
        /// <param name="templateObject">The type of object</param>
        public DrawingItemModel CreateDrawingItem(DrawingModel drawing, BaseModel templateObject)
        {
            // drawing is not checked.
            if (templateObject == null)
                throw new ArgumentNullException("templateObject");

            var request = _client.PrepareRequest(new DrawingItemRequest());
            request.CurrentDrawingId = drawing.Id;

            // Only the first matching type is set. A template of any other type sends a request
            // with no template object set, and the service decides what happens.
            if (templateObject is AlarmAreaModel)
                request.AlarmAreaTemplateObject = ProxyDtoMapper.ToDataTransferObject<AlarmAreaTransferObject>(templateObject);
            else if (templateObject is DrawingModel)
                request.DrawingTemplateObject = ProxyDtoMapper.ToDataTransferObject<DrawingTransferObject>(templateObject);
            else if (templateObject is UnitLiteModel)
                request.UnitLiteTemplateObject = ProxyDtoMapper.ToDataTransferObject<UnitLiteTransferObject>(templateObject);
            else if (templateObject is AlarmSectionModel)
                request.AlarmSectionTemplateObject = ProxyDtoMapper.ToDataTransferObject<AlarmSectionTransferObject>(templateObject);
            else if (templateObject is CameraModel)
                request.CameraTemplateObject = ProxyDtoMapper.ToDataTransferObject<CameraTransferObject>(templateObject);
            else if (templateObject is AttendanceAreaModel)
                request.AttendanceAreaTemplateObject = ProxyDtoMapper.ToDataTransferObject<AttendanceAreaTransferObject>(templateObject);

            var response = _client.Instance.CreateDrawingItem(request);
            _client.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<DrawingItemModel>(response.NewDrawingItem);
        }

        /// <summary>
        ///     Creates a new drawing item icon
        /// </summary>
        /// <param name="icon">Icon to create</param>
        /// <returns>Newly Updated Icon with all changed properties</returns>
        public DrawingItemIconModel Create(DrawingItemIconModel icon)
        {
            if (icon == null)
                throw new ArgumentNullException("icon");

            DrawingItemIconRequest request = _client.PrepareRequest(new DrawingItemIconRequest());
            request.IconToSet = ProxyDtoMapper.ToDataTransferObject<DrawingItemIconTransferObject>(icon);
            // Create and Update for icons send the same request type, so the server tells insert
            // from update by the icon's data.
            request.RequestType = DrawingItemIconRequest.DrawingItemIconRequestTypes.Save;

            var response = _client.Instance.DrawingItemIconMessages(request);
            _client.VerifyResponse(response, request);

            var newIcon = ProxyDtoMapper.FromDataTransferObject<DrawingItemIconModel>(response.Icon);
            //Update the passed in model with adjusted information
            //Time stamps and possibly the image will have changed
            UpdateTimeStamp(icon, newIcon);
            return newIcon;
        }

        /// <summary>
        ///     Updates and existing Drawing Item Icon.  Will prevent an update if the passed in icon's time stamp and the
        ///     updated control center's time stamp are out of sync(older time stamp than the stored time stamp)
        /// </summary>
        /// <param name="icon"></param>
        /// <returns></returns>
        public DrawingItemIconModel Update(DrawingItemIconModel icon)
        {
            if (icon == null)
                throw new ArgumentNullException("icon");

            DrawingItemIconRequest request = _client.PrepareRequest(new DrawingItemIconRequest());
            request.IconToSet = ProxyDtoMapper.ToDataTransferObject<DrawingItemIconTransferObject>(icon);
            request.RequestType = DrawingItemIconRequest.DrawingItemIconRequestTypes.Save;

            DrawingItemIconResponse response = _client.Instance.DrawingItemIconMessages(request);
            _client.VerifyResponse(response, request);

            var newIcon = ProxyDtoMapper.FromDataTransferObject<DrawingItemIconModel>(response.Icon);
            //Update the passed in model with adjusted information
            //Time stamps and possibly the image will have changed
            UpdateTimeStamp(icon, newIcon);
            return newIcon;
        }

        /// <summary>
        ///     Deletes an existing drawing item icon
        /// </summary>
        /// <param name="icon">Icon to delete</param>
        public void Delete(DrawingItemIconModel icon)
        {
            if (icon == null)
                throw new ArgumentNullException("icon");

            DrawingItemIconRequest request = _client.PrepareRequest(new DrawingItemIconRequest());
            // Only the Id is sent, so no time stamp check applies on delete.
            request.QueryId = icon.Id;
            request.RequestType = DrawingItemIconRequest.DrawingItemIconRequestTypes.Delete;

            var response = _client.Instance.DrawingItemIconMessages(request);
            _client.VerifyResponse(response, request);
        }

        /// <summary>
        ///     Gets all drawing item icons
        /// </summary>
        /// <returns>List of all icons</returns>
        public ObservableCollection<DrawingItemIconModel> GetAllDrawingItemIcons()
        {
            DrawingItemIconRequest request = _client.PrepareRequest(new DrawingItemIconRequest());
            request.RequestType = DrawingItemIconRequest.DrawingItemIconRequestTypes.ReadAll;

            var response = _client.Instance.DrawingItemIconMessages(request);
            _client.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<DrawingItemIconModel>>(response.Icons);
        }

        /// <summary>
        ///     Gets all of the drawing to unit maps
        /// </summary>
        /// <returns>list of drawing to unit relations</returns>
        public ObservableCollection<DrawingUnitRelationModel> GetAllDrawingUnitRelations()
        {
            DrawingUnitRelationRequest request = _client.PrepareRequest(new DrawingUnitRelationRequest());
            request.Action = RequestAction.Read;
            request.RequestType =
                DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.All;

            var response = _client.Instance.DrawingUnitRelations(request);
            _client.VerifyResponse(response, request);

            var dto = response.DrawingUnitRelations;
            return ProxyDtoMapper.FromDataTransferObject<ObservableCollection<DrawingUnitRelationModel>>(dto);
        }

        /// <summary>
        ///     Gets a single drawing to unit map.  The drawing and unit Id are used as the unique identifiers.
        /// </summary>
        /// <param name="drawingId">Drawing Id</param>
        /// <param name="unitId">Unit Id</param>
        /// <returns>Drawing Unit Relation</returns>
        public DrawingUnitRelationModel GetDrawingUnitRelation(int drawingId, int unitId)
        {
            DrawingUnitRelationRequest request = _client.PrepareRequest(new DrawingUnitRelationRequest());
            request.Action = RequestAction.Read;
            request.RequestType =
                DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.SingleFromDrawingUnit;
            request.DrawingId = drawingId;
            request.UnitId = unitId;

            var response = _client.Instance.DrawingUnitRelations(request);
            _client.VerifyResponse(response, request);

            return
                ProxyDtoMapper.FromDataTransferObject<DrawingUnitRelationModel>
                    (response.DrawingUnitRelation);
        }

        /// <summary>
        ///     Gets a list of all state windows, when required also gets the 'master' drawing
        /// </summary>
        /// <param name="overview">If true, we will also download the master drawing</param>
        public List<StateWindowTransferObject> GetAllStateWindows(bool overview = false)
        {
            StateWindowRequest request = _client.PrepareRequest(new StateWindowRequest() 
            {
                OverviewMode = overview
            });

            var response = _client.Instance.GetAllStateWindows(request);
            _client.VerifyResponse(response, request);

            // ToList copies the array, so callers may change the list without touching the
            // response.
            return response.StateWindows.ToList();
        }

        /// <summary>
        /// Upgrades the drawing of a state window and returns the resulting drawing.
        /// </summary>
        /// <param name="stateWindowId"></param>
        /// <returns></returns>
        public DrawingModel UpgradeIndigrafDrawing(int stateWindowId)
        {
            StateWindowRequest request = _client.PrepareRequest(new StateWindowRequest());
            request.UpgradeStateWindowId = stateWindowId;

            StateWindowResponse response = _client.Instance.UpgradeStateWindow(request);
            _client.VerifyResponse(response, request);

            return ProxyDtoMapper.FromDataTransferObject<DrawingModel>(response.Drawing);
        }

        /// <summary>
        ///     Sets a Drawing to Unit Map(relationship between a unit model and drawing model)
        /// </summary>
        /// <param name="relation">Relationship object</param>
        /// <returns>Updated relationship object with most up-to-date changedTimestamp(most of it is inheirited)</returns>
        public DrawingUnitRelationModel SetDrawingToUnitRelation(DrawingUnitRelationModel relation)
        {
            var request = _client.PrepareRequest(new DrawingUnitRelationRequest());
            request.RequestType =
                DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.
                    Single;
            request.DrawingUnitRelationObjectToSet =
                ProxyDtoMapper.ToDataTransferObject<DrawingUnitRelationTransferObject>(relation);
            // Set uses the Create action; Delete reuses the same Set request type and differs only
            // in the action.
            request.Action = RequestAction.Create;

            var response = _client.Instance.DrawingUnitRelations(request);
            _client.VerifyResponse(response, request);

            return
                ProxyDtoMapper.FromDataTransferObject<DrawingUnitRelationModel>
                    (response.DrawingUnitRelation);
        }

        /// <summary>
        ///     Deletes a drawing to unit map(relationship between a unit model and drawing model)
        /// </summary>
        /// <param name="relation">Relationship object</param>
        public void DeleteDrawingToUnitMap(DrawingUnitRelationModel relation)
        {
            var request = _client.PrepareRequest(new DrawingUnitRelationRequest());
            request.Action = RequestAction.Delete;
            request.RequestType =
                DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.
                    Single;
            request.DrawingUnitRelationObjectToSet =
                ProxyDtoMapper.ToDataTransferObject<DrawingUnitRelationTransferObject>(relation);

            var response = _client.Instance.DrawingUnitRelations(request);
            _client.VerifyResponse(response, request);
        }

        #endregion

        #region publishing methods

        /// <summary>
        ///     Starts the process to create all of the images from the drawings.
        /// </summary>
        /// <param name="workId"></param>
        public void PublishDrawings(int workId)
        {
            PublishDrawingRequest request = _client.PrepareRequest(new PublishDrawingRequest());
            request.WorkId = (workId);

            // The response is neither read nor verified, so failures on the server side are not
            // reported here. Progress comes only through ProgressChangeEvent.
            _client.Instance.PublishAllDrawings(request);
        }

        public Boolean PublishWorkRunning { get; set; }

        public event EventHandler<ProgressBarEventArgs> ProgressChangeEvent;
        public void OnProgressChangeEvent(Boolean progressBarShow, double progressBarValue)
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot cause a NullReferenceException.
            EventHandler<ProgressBarEventArgs> threadSafeEvent = ProgressChangeEvent;
            if (threadSafeEvent != null)
                threadSafeEvent(this,
                    new ProgressBarEventArgs
                    {
                        ProgressBarShow = progressBarShow,
                        ProgressBarValue = progressBarValue
                    });
        }

        /// <summary>
        ///     Gets the current connection status
        /// </summary>
        /// <param name="relation">Drawing Unit Relation used to reference item status.</param>
        /// <returns>Current status of the device</returns>
        public RelationStatus GetRelationStatus(DrawingUnitRelationModel relation)
        {
            DrawingUnitRelationStatusRequest request = _client.PrepareRequest(new DrawingUnitRelationStatusRequest());
            request.Relation = ProxyDtoMapper.ToDataTransferObject<DrawingUnitRelationTransferObject>(relation);

            var response = _client.Instance.GetRelationStatus(request);
            _client.VerifyResponse(response, request);

            return response.Status;
        }

        #endregion

        #region private helper methods

        /// <summary>
        ///     Updates the items in the original list with the timestamps with the updated drawing items.
        /// </summary>
        /// <param name="originalObjects">Colleciton of objects to update with new time stamps</param>
        /// <param name="updatedObjects">Collection of the retrieved objects from the from the system.</param>
        private static void UpdateTimeStamps<T>(IEnumerable<BaseModel> originalObjects, IList<T> updatedObjects)
            where T : BaseModel
        {
            // Items are paired by index, so updatedObjects must hold at least as many items as
            // originalObjects, or an index error is thrown. Extra updated items are ignored.
            int index = 0;
            foreach (BaseModel item in originalObjects)
            {
                UpdateTimeStamp(item, updatedObjects[index]);
                index++;
            }
        }

        /// <summary>
        ///     Updates the timestamps on a single object
        /// </summary>
        /// <param name="originalObject">Orginal Object to Update</param>
        /// <param name="updatedObject">Data Source of updated object information</param>
        private static void UpdateTimeStamp(BaseModel originalObject, BaseModel updatedObject)
        {
            // Only ChangedTimeStamp is copied; the Id and all other fields stay as they were.
            originalObject.ChangedTimeStamp = updatedObject.ChangedTimeStamp;
        }

        #endregion
    }
}
