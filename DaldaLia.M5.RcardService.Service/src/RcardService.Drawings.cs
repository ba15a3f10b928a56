/*
 * Serves drawing, state-window, alarm-system and drawing-unit-relation requests, plus generic
 * select, save, delete and count calls whose entity type is only known at run time. Each method
 * builds a response stamped with the request id, most check it with ValidateRequest, then call the
 * drawing facade or a data-access object with the connection held by _rcardSystemDao. Business
 * objects are mapped to transfer objects through ServiceDtoMapper or RControlServiceDtoMapper.
 * Exceptions are turned into failure responses by CreateFailureResponse instead of being rethrown.
 * The generic methods locate a generic method on _defaultDao by reflection, close it over the
 * resolved entity type and invoke it with values taken from the request's Parameters dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.ServiceModel;
using DaldaLia.M5.BusinessLogic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.Messages;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RaServerDataAccess.DataAccessExceptions;
using RaEntityFrameworkContext.Fenvatia.Models;
using RaEntityFrameDataAccess.Helpers;
using System.Linq;
using System.ServiceModel.Discovery;
using Newtonsoft.Json;
using DaldaLia.M5.BusinessObjects.Drawings;

namespace DaldaLia.M5.RcardService.Service
{
    using System.Security.Principal;
    using BusinessObjects;

    public partial class RcardService : IAlarmService, IEventService, IRcardService, IRControlService, IGeneralService, IAttendanceService, 
        IDrawingService, IRaSystemService, IUnitService, IVideoSystemService, IOfflineUnitService, IAdminBinService, 
        IDatabaseService, IElsWebAdminService, IDisposable
    {
        /// <summary>
        /// Reads one entity of the type named by type, using an optional filter expression and
        /// include list from the request, and returns it as the single element of EntityObjects.
        /// </summary>
        public DefaultResponse SelectOne(DefaultRequest request, string type)
        {
            var response = new DefaultResponse(request.RequestId);
            
            // Validation runs before the try block, so an exception thrown while validating is not
            // turned into a failure response here; a failed validation has already filled the
            // response.
            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                var t = GeneralHelper.GetType(type);
                // GetMethod needs an exact parameter match, so the DAO must expose a public Read
                // taking (IRaSystemConnection, string, IEnumerable<string>); with no match it
                // returns null and the next line throws, which the catch reports as a failure.
                var method = GeneralHelper.GetType(_defaultDao.GetType().FullName).GetMethod("Read", new[] { typeof(IRaSystemConnection), typeof(string), typeof(IEnumerable<string>) });
                // Closes the generic Read over the resolved entity type, so a type string
                // resolving to A ends up calling Read<A>.
                method = method.MakeGenericMethod(new[] { t });
                // Both optional parameters fall back to null when the dictionary, the key or the
                // entry is missing, and that null is passed straight on to Read.
                var selectCriterion = request.Parameters != null && request.Parameters.ContainsKey("expression") && request.Parameters["expression"] != null ? request.Parameters["expression"].Data
                    : null;
                var include = request.Parameters != null && request.Parameters.ContainsKey("includes") && request.Parameters["includes"] != null ? request.Parameters["includes"].Data
                    : null ;

                // Reflection wraps any exception thrown inside Read in a
                // TargetInvocationException, so the failure response receives the wrapper with the
                // DAO's exception as its InnerException.
                var result = method.Invoke(_defaultDao, new[] { _rcardSystemDao.RaSystemConnection, selectCriterion, include });

                // The cast throws if Read returns something that is not a DbBase; a null result
                // yields a list holding one null entry.
                response.EntityObjects = new List<DbBase>() { (DbBase)result };
            }
            catch (Exception ex)
            {
                CreateFailureResponse(response, ex);
            }

            return response;
        }

        /// <summary>
        /// Saves the objects passed under the "objects" parameter through the DAO's generic Save
        /// and returns whatever Save returns in Data.
        /// </summary>
        public DefaultResponse Save(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                // The entity type comes from the run-time type of element 0 only; for example an
                // array whose first element is of type A closes the call as Save<A> for every
                // element.
                var t = GeneralHelper.GetType(((object[])request.Parameters["objects"].DataArray).ElementAt(0).GetType().FullName);
                var method = GeneralHelper.GetType(_defaultDao.GetType().FullName).GetMethod("Save", new[] { typeof(IRaSystemConnection), typeof(IEnumerable<object>), typeof(bool) });
                method = method.MakeGenericMethod(new[] { t });

                // DataArray must actually be an object[]; any other array type makes this cast
                // throw, which ends in the catch block.
                var selectObjects = request.Parameters != null && request.Parameters.ContainsKey("objects") && request.Parameters["objects"] != null ? (object[])request.Parameters["objects"].DataArray
                    : null;
                // signaldb defaults to true when it is absent; a supplied value is passed
                // unchanged, and a value that is not a bool makes Invoke throw an
                // ArgumentException.
                var signalDb = request.Parameters != null && request.Parameters.ContainsKey("signaldb") && request.Parameters["signaldb"] != null ? request.Parameters["signaldb"].Data
                    : true;
                
                // Cast is lazy, so ToList is where an element that is not a DbBase throws
                // InvalidCastException; the DAO receives a List<DbBase> as its IEnumerable<object>
                // argument.
                response.Data = selectObjects == null ? null : method.Invoke(_defaultDao, new[] { _rcardSystemDao.RaSystemConnection, selectObjects.Cast<DbBase>().ToList(), signalDb });

            }
            catch (Exception ex)
            {
                CreateFailureResponse(response, ex);
            }

            return response;
        }

        /// <summary>
        /// Mirrors Save step for step, but looks up and invokes the DAO's generic Delete instead,
        /// with the same "objects" and "signaldb" parameters.
        /// </summary>
        public DefaultResponse Delete(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                // As in Save, the closed generic type is taken from the first object's run-time
                // type.
                var t = GeneralHelper.GetType(((object[])request.Parameters["objects"].DataArray).ElementAt(0).GetType().FullName);
                var method = GeneralHelper.GetType(_defaultDao.GetType().FullName).GetMethod("Delete", new[] { typeof(IRaSystemConnection), typeof(IEnumerable<object>), typeof(bool) });
                method = method.MakeGenericMethod(new[] { t });

                var selectObjects = request.Parameters != null && request.Parameters.ContainsKey("objects") && request.Parameters["objects"] != null ? (object[])request.Parameters["objects"].DataArray
                    : null;
                var signalDb = request.Parameters != null && request.Parameters.ContainsKey("signaldb") && request.Parameters["signaldb"] != null ? request.Parameters["signaldb"].Data
                    : true;

                // Whatever the DAO's Delete returns is passed back unchanged in Data.
                response.Data = selectObjects == null ? null : method.Invoke(_defaultDao, new[] { _rcardSystemDao.RaSystemConnection, selectObjects.Cast<DbBase>().ToList(), signalDb });

            }
            catch (Exception ex)
            {
                CreateFailureResponse(response, ex);
            }

            return response;
        }

        /// <summary>
        /// Counts entities of the type named by type, with an optional filter expression and
        /// security flag, and returns the count in Data.
        /// </summary>
        public DefaultResponse Count(DefaultRequest request, string type)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                var selectCriterion = request.Parameters != null && request.Parameters.ContainsKey("expression") && request.Parameters["expression"] != null ? request.Parameters["expression"].Data
                    : null;
                // When "security" is absent, null is passed on for the bool parameter.
                var security = request.Parameters != null && request.Parameters.ContainsKey("security") && request.Parameters["security"] != null
                                   ? request.Parameters["security"].Data
                                   : null;
               
                var t = GeneralHelper.GetType(type);
                // The Count overload must take exactly (IRaSystemConnection, string, bool) to be
                // found.
                var method = GeneralHelper.GetType(_defaultDao.GetType().FullName).GetMethod("Count", new[] { typeof(IRaSystemConnection), typeof(string), typeof(bool) });
                method = method.MakeGenericMethod(new[] { t });


                // For a null argument to a value-type parameter, reflection passes that type's
                // default, so a missing security flag reaches Count as false, while a missing
                // signaldb in Save and Delete becomes true.
                response.Data = method.Invoke(_defaultDao, new[] { _rcardSystemDao.RaSystemConnection,selectCriterion , security });
            }
            catch (Exception ex)
            {
                CreateFailureResponse(response, ex);
            }

            return response;
        }

        #region StateWindows

        /// <summary>
        /// Gets all the StateWindows.
        /// </summary>
        /// <param name="request">
        /// The request. 
        /// </param>
        /// <returns>
        /// The <see cref="StateWindowResponse"/>. 
        /// </returns>
        public StateWindowResponse GetAllStateWindows(StateWindowRequest request)
        {
            // No ValidateRequest call is made here; any exception from the facade becomes a
            // failure response.
            var response = new StateWindowResponse(request.RequestId);
            try
            {
                // OverviewMode goes both to the facade and to the choice of projection below.
                var stateWindows = this._drawingFacade.GetStateWindows(this._rcardSystemDao.RaSystemConnection, request.OverviewMode);
                if (request.OverviewMode)
                {
                    // Overview projection: only the key, name, system and type are copied, so
                    // ChangedTimeStamp and Field1 to Field7 keep their default values in the
                    // transfer objects.
                    response.StateWindows = stateWindows.Select(
                        stateWindow => new StateWindowTransferObject
                            {
                                AutoPrimaryKey = stateWindow.AutoPrimaryKey, 
                                Name = stateWindow.Name, 
                                RaSystem = stateWindow.RaSystem, 
                                Type = stateWindow.Type
                            }).ToArray();
                }
                else
                {
                    // Full projection: every shown state-window property is copied, including the
                    // timestamp and the seven generic fields.
                    response.StateWindows = stateWindows.Select(
                        stateWindow => new StateWindowTransferObject
                            {
                                AutoPrimaryKey = stateWindow.AutoPrimaryKey, 
                                ChangedTimeStamp = stateWindow.ChangedTimeStamp, 
                                Field1 = stateWindow.Field1, 
                                Field2 = stateWindow.Field2, 
                                Field3 = stateWindow.Field3, 
                                Field4 = stateWindow.Field4, 
                                Field5 = stateWindow.Field5, 
                                Field6 = stateWindow.Field6, 
                                Field7 = stateWindow.Field7, 
                                Name = stateWindow.Name, 
                                RaSystem = stateWindow.RaSystem, 
                                Type = stateWindow.Type
                            }).ToArray();
                }
            }
            catch (Exception ex)
            {
                this.CreateFailureResponse(response, ex);
            }

            return response;
        }

        /// <summary>
        /// The upgrade StateWindow.
        /// </summary>
        /// <param name="request">
        /// The request. 
        /// </param>
        /// <returns>
        /// The <see cref="StateWindowResponse"/>. 
        /// </returns>
        public StateWindowResponse UpgradeStateWindow(StateWindowRequest request)
        {
            // Asks the facade to upgrade the state window with UpgradeStateWindowId and returns
            // the drawing it produces; like GetAllStateWindows, it does not call ValidateRequest.
            var response = new StateWindowResponse(request.RequestId);
            try
            {
                var drawing = this._drawingFacade.UpgradeStateWindow(this._rcardSystemDao.RaSystemConnection, request.UpgradeStateWindowId);
                // The target type is spelled out explicitly because the result is a drawing, not a
                // state window.
                response.Drawing = ServiceDtoMapper.ToDataTransferObject<DrawingTransferObject>(drawing);
            }
            catch (Exception ex)
            {
                this.CreateFailureResponse(response, ex);
            }

            return response;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Gets all the drawings used in StateControl.
        /// </summary>
        /// <param name="request">
        /// The drawing request. 
        /// </param>
        /// <returns>
        /// The <see cref="ItemResponse"/>. 
        /// </returns>
        public ItemResponse<DrawingTransferObject> GetAllRControlDrawings(DrawingRequest request)
        {
            var response = new ItemResponse<DrawingTransferObject>(request.RequestId);
            try
            {
                // StartRow and PageSize are passed through unchanged, so paging is decided
                // entirely by the facade.
                var drawings = this._drawingFacade.GetAllRControlDrawings(this._rcardSystemDao.RaSystemConnection,request.StartRow,request.PageSize);
                // Uses the R-Control mapper rather than ServiceDtoMapper, so the items are built
                // differently from those returned by GetDrawing.
                response.Items = RControlServiceDtoMapper.ToDataTransferObjects(drawings).ToArray();
            }
            catch (Exception ex)
            {
                this.CreateFailureResponse(response, ex);
            }

            return response;
        }

        /// <summary>
        /// The clear drawing cache.
        /// </summary>
        /// <param name="request">
        /// The request. 
        /// </param>
        /// <returns>
        /// The <see cref="DefaultResponse"/>. 
        /// </returns>
        public DefaultResponse ClearDrawingCache(DefaultRequest request)
        {
            return new DefaultResponse(request.RequestId);
        }

        #region alarm systems
        /// <summary>
        /// Gets alarm systems with the specified access level and user name
        /// </summary>
        /// <param name="request">Request with requested attributes; RaSystemConnection, AlarmSystemConnection, Type (of access level)</param>
        /// <returns>The response including the alarm systems</returns>
        public DefaultResponse GetAlarmSystemAccessLevelNames(DefaultRequest request)
        {
            // Returns the access-level names for the alarm-system connection number given in the
            // "conNumber" parameter.
            var response = new DefaultResponse(request.RequestId);

            try
            {
                // Data starts as an empty string, which is what the caller gets when the number is
                // missing, not a number, or not positive.
                response.Data = "";
                int conNumber;
                // "conNumber" must hold a string: "12" parses to 12 and triggers the read, while
                // "0", "-3" or "abc" leave Data as an empty string; a non-string value makes the
                // cast throw, and that ends in the catch block.
                if (request.Parameters.ContainsKey("conNumber") && int.TryParse((string)request.Parameters["conNumber"].Data, out conNumber) &&
                    conNumber > 0)
                {
                    // The DAO is only reached with a positive connection number, over the shared
                    // system connection.
                    response.Data = _alarmSystemDao.ReadAccessLevelNamesById(this._rcardSystemDao.RaSystemConnection,
                                                                             conNumber);
                }

            }
            catch (Exception ex)
            {
                this.CreateFailureResponse(response, ex);
            }
            return response;

        }
        #endregion
        #endregion

        #region Drawings and drawing items

        /// <summary>
        /// Gets all <see cref="Drawing">Drawings</see>.
        /// </summary>
        /// <param name="request">
        /// The request for getting 
        /// <see cref="Drawing">Drawings</see>.
        /// </param>
        /// <returns>
        /// The response including the <see cref="Drawing">Drawings</see>
        ///   .
        /// </returns>
        public ItemResponse<DrawingTransferObject> GetDrawing(DrawingRequest request)
        {
            // Returns either one drawing in Item or every drawing in Items, depending on
            // IsSingleDrawingRequest.
            var response = new ItemResponse<DrawingTransferObject>(request.RequestId);

            try
            {
                // Validation sits inside the try block here, so an exception raised while
                // validating also becomes a failure response.
                if (!this.ValidateRequest(request, response, ValidateProperties.All))
                {
                    return response;
                }
                if (request.IsSingleDrawingRequest)
                {
                    // The single-drawing path reads by DrawingId and ignores DontLoadImages.
                    var drawing = this._drawingFacade.ReadDrawing(this._rcardSystemDao.RaSystemConnection, request.DrawingId);
                    if (drawing == null)
                    {
                        _log.Debug("No drawing with the id '" + request.DrawingId + "' was found");
                        // A missing drawing is logged with its id at debug level and reported with
                        // the localized "drawing not found" text instead of an exception.
                        return this.CreateFailureResponse(response, _languageService.GetText<ErrorMessages>(ErrorMessages.DarwingNotFound));
                    }
                    if (request.ReturnCopyOfDrawing)
                    {
                        _log.Debug("A copy of the drawing with the id '" + request.DrawingId + "' is returned");
                        // The transformation runs before mapping and its return value, if any, is
                        // not used, so it must act on the drawing object itself for the copy to
                        // reach the transfer object.
                        this._drawingFacade.TransformToCopyOfDrawing(drawing);
                    }
                    response.Item = ServiceDtoMapper.ToDataTransferObject(drawing);

                    _log.Debug("One drawing returned");
                }
                else
                {
                    List<DaldaLia.M5.BusinessObjects.Drawings.Drawing> drawings;
                    // DontLoadImages selects the facade read that leaves images out; otherwise the
                    // full drawings are read.
                    if (request.DontLoadImages)
                    {
                        drawings = this._drawingFacade.ReadDrawingsWithoutImages(this._rcardSystemDao.RaSystemConnection);
                    }
                    else
                    {
                        drawings = this._drawingFacade.ReadDrawings(this._rcardSystemDao.RaSystemConnection);
                    }

                    response.Items = ServiceDtoMapper.ToDataTransferObjects(drawings).ToArray();
                    // The logged count comes from the mapped array, so it matches what the caller
                    // receives.
                    _log.Debug(response.Items.Length + " number of drawings returned");
                }
            }
            catch (Exception ex)
            {
                this.CreateFailureResponse(response, ex);
            }

            return response;
        }

        /// <summary>
        /// Gets a drawing's background.
        /// </summary>
        /// <param name="request">
        /// The request for getting 
        /// <see cref="Drawing">Drawing</see>.
        /// </param>
        /// <returns>
        /// The response including the <see cref="Drawing">Drawings</see>
        ///   .
        /// </returns>
        public ItemResponse<DrawingTransferObject> GetDrawingBackground(DrawingRequest request)
        {
            var response = new ItemResponse<DrawingTransferObject>(request.RequestId);

            try
            {
                if (!this.ValidateRequest(request, response, ValidateProperties.All))
                {
                    return response;
                }
                // Reads only the background of the drawing with DrawingId and maps it straight
                // into Item.
                response.Item = ServiceDtoMapper.ToDataTransferObject(this._drawingFacade.ReadDrawingBackground(_rcardSystemDao.RaSystemConnection, request.DrawingId));
                
            }
            catch (Exception ex)
            {
                this.CreateFailureResponse(response, ex);
            }

            return response;

        }

        /// <summary>
        /// Gets the background icon of a drawing item.
        /// </summary>
        /// <param name="request">
        /// The request including the id of the drawing item.
        /// </param>
        /// <returns>
        /// The response including the drawing item icon.
        /// </returns>
        public ItemResponse<DrawingItemIconTransferObject> GetDrawingItemBackground(DrawingItemIconRequest request)
        {
            var response = new ItemResponse<DrawingItemIconTransferObject>(request.RequestId);

            try
            {
                if (!this.ValidateRequest(request, response, ValidateProperties.All))
                {
                    return response;
                }
                // QueryId carries the id of the drawing item whose background icon is read.
                response.Item = ServiceDtoMapper.ToDataTransferObject(this._drawingFacade.ReadDrawingItemBackground(_rcardSystemDao.RaSystemConnection, request.QueryId));
            }
            catch (Exception ex)
            {
                this.CreateFailureResponse(response, ex);
            }

            return response;
        }

        /// <summary>
        /// Sets whether a drawing shows in R-Control.
        /// </summary>
        /// <param name="request">
        /// The request to for setting a Drawing into the DB.
        /// </param>
        /// <returns>
        /// The response including the Drawing
        ///   .
        /// </returns>
        public ItemResponse<DrawingTransferObject> SetShowInRControl(DrawingRequest request)
        {
            var response = new ItemResponse<DrawingTransferObject>(request.RequestId);

            try
            {
                if (!this.ValidateRequest(request, response, ValidateProperties.All))
                {
                    return response;
                }
               
                // The incoming transfer object is mapped to a business drawing before the action
                // is checked.
                var drawing = ServiceDtoMapper.FromDataTransferObject(request.DrawingToSet);

                // Only the Update action is handled; it changes whether the drawing shows in
                // R-Control and returns the stored result.
                if (request.Action == RequestAction.Update)
                {
                    Drawing update = this._drawingFacade.UpdateDrawingShowInRControl(
                        this._rcardSystemDao.RaSystemConnection,
                        drawing);
                    response.Item = ServiceDtoMapper.ToDataTransferObject(update);
                }
                else
                {
                    // Thrown inside the try block, so it is caught by the general catch and
                    // returned as a failure response rather than escaping the service.
                    throw new NotImplementedException("The request action is not implemented.");
                }

                return response;
            }
            catch (Exception optimisticEx) when (optimisticEx is System.Data.Entity.Core.OptimisticConcurrencyException || optimisticEx is DataAccessConcurrencyException)
            {
                // Reached only when the exception is Entity Framework's
                // OptimisticConcurrencyException or the data-access concurrency exception; the
                // filtered clause is tested first, so these get the localized "someone else has
                // changed the drawing" text instead of the raw exception.
                _log.Error(optimisticEx);
                return this.CreateFailureResponse(
                    response,
                    _languageService.GetText<ErrorMessages>(ErrorMessages.SomeoneElseHasChangedTheDrawing));
            }
            catch (Exception ex)
            {
                return this.CreateFailureResponse(response, ex);
            }
        }

        /// <summary>
        /// Sets a Drawing to the DB.
        /// </summary>
        /// <param name="request">
        /// The request to for setting a Drawing into the DB.
        /// </param>
        /// <returns>
        /// The response including the Drawing
        ///   .
        /// </returns>
        public ItemResponse<DrawingTransferObject> SetDrawing(DrawingRequest request)
        {
            var response = new ItemResponse<DrawingTransferObject>(request.RequestId);

            try
            {
                if (!this.ValidateRequest(request, response, ValidateProperties.All))
                {
                    return response;
                }
               
                var drawing = ServiceDtoMapper.FromDataTransferObject(request.DrawingToSet);

                // Create and Update return the stored drawing in Item; Delete leaves Item empty,
                // and any other action matches no case, so the response comes back with neither an
                // item nor a failure.
                switch (request.Action)
                {
                    case RequestAction.Create:
                        var add = this._drawingFacade.CreateDrawing(this._rcardSystemDao.RaSystemConnection, drawing);
                        response.Item = ServiceDtoMapper.ToDataTransferObject(add);
                        break;
                    case RequestAction.Delete:
                        // The whole mapped drawing is handed to the facade for deletion, not just
                        // its id.
                        this._drawingFacade.DeleteDrawing(this._rcardSystemDao.RaSystemConnection, drawing);
                        break;
                    case RequestAction.Update:
                        Drawing update = this._drawingFacade.UpdateDrawing(
                            this._rcardSystemDao.RaSystemConnection,
                            drawing);
                        response.Item = ServiceDtoMapper.ToDataTransferObject(update);
                        break;
                }

                return response;
            }
            catch (Exception optimisticEx) when (optimisticEx is System.Data.Entity.Core.OptimisticConcurrencyException || optimisticEx is DataAccessConcurrencyException)
            {
                // Concurrency conflicts are logged at error level before the localized message is
                // returned.
                _log.Error(optimisticEx);
                return this.CreateFailureResponse(
                    response,
                    _languageService.GetText<ErrorMessages>(ErrorMessages.SomeoneElseHasChangedTheDrawing));
            }
            catch (Exception ex)
            {
                return this.CreateFailureResponse(response, ex);
            }
        }

        /// <summary>
        /// Creates a DrawingItem
        /// </summary>
        /// <param name="request">
        /// The request. Must contain a DTO <see cref="BusinessObjects.Drawings.DrawingItem"/>
        /// </param>
        /// <returns>
        /// The <see cref="ItemResponse"/>. 
        /// </returns>
        public DrawingItemResponse CreateDrawingItem(DrawingItemRequest request)
        {
            var response = new DrawingItemResponse(request.RequestId);
            try
            {
                if (!this.ValidateRequest(request, response, ValidateProperties.All))
                {
                    return response;
                }
                
                // The business object to place on the drawing is taken from the request by a
                // helper in this class.
                BusinessObject businessObject = this.GetBusinessObjectFromCreateDrawingRequest(request);

                // The new item is created on the drawing named by CurrentDrawingId and returned in
                // NewDrawingItem.
                var drawingItem = this._drawingFacade.CreateDrawingItem(this._rcardSystemDao.RaSystemConnection, request.CurrentDrawingId, businessObject);
                response.NewDrawingItem = ServiceDtoMapper.ToDataTransferObject(drawingItem);

                return response;
            }
            catch (Exception oEx) when (oEx is System.Data.Entity.Core.OptimisticConcurrencyException || oEx is DataAccessConcurrencyException) {
                // Unlike the drawing setters, a concurrency conflict here logs only the stack
                // trace, at debug level, before the same localized message is returned.
                _log.Debug(oEx.StackTrace);
                return this.CreateFailureResponse(
                    response,
                    _languageService.GetText<ErrorMessages>(ErrorMessages.SomeoneElseHasChangedTheDrawing));
            }
            catch (Exception ex)
            {
                return this.CreateFailureResponse(response, ex);
            }
        }

        #region Drawing Unit relation
        /// <summary>
        /// Works with the DrawingUnitrelations
        /// </summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="DrawingUnitRelationResponse"/>. 
        /// </returns>
        public DrawingUnitRelationResponse DrawingUnitRelations(DrawingUnitRelationRequest request)
        {
            // Creates, updates, reads or deletes drawing-unit relations, choosing the operation
            // from Action and, for reads and deletes, the scope from RequestType.
            var response = new DrawingUnitRelationResponse(request.RequestId);

            // Validation runs before the try block, as in the generic methods.
            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                switch (request.Action)
                {
                    // Create and Update share one path: SetRelation stores the relation and the
                    // stored relation is returned.
                    case RequestAction.Create:
                    case RequestAction.Update:
                        var drawingItemRel = ServiceDtoMapper.FromDataTransferObject(request.DrawingUnitRelationObjectToSet);
                        var add = this._drawingFacade.SetRelation(this._rcardSystemDao.RaSystemConnection, drawingItemRel);
                        response.DrawingUnitRelation = ServiceDtoMapper.ToDataTransferObject(add);
                        break;
                    case RequestAction.Read:
                        // Read scopes: All returns every relation, Single looks one up by QueryId,
                        // and SingleFromDrawingUnit finds the relation for a DrawingId and UnitId
                        // pair.
                        switch (request.RequestType)
                        {
                            case DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.All:
                                var all = this._drawingFacade.ReadUnitRelations(this._rcardSystemDao.RaSystemConnection);
                                response.DrawingUnitRelations = ServiceDtoMapper.ToDataTransferObjects(all);
                                break;
                            case DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.Single:
                                var temp = this._drawingFacade.ReadUnitRelationById( this._rcardSystemDao.RaSystemConnection, request.QueryId);
                                response.DrawingUnitRelation = ServiceDtoMapper.ToDataTransferObject(temp);
                                break;
                            case DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.SingleFromDrawingUnit:
                                var relation = this._drawingFacade.ReadUnitRelation(this._rcardSystemDao.RaSystemConnection, request.DrawingId, request.UnitId);
                                response.DrawingUnitRelation = ServiceDtoMapper.ToDataTransferObject(relation);
                                break;
                            default:
                                // The failure is written into the response, not returned;
                                // execution leaves both switches and reaches the final return with
                                // that failure in place.
                                this.CreateFailureResponse(response, new ArgumentOutOfRangeException());
                                break;
                        }
                        break;
                    case RequestAction.Delete:
                        switch (request.RequestType)
                        {
                            case DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.All:
                                // Deletes every drawing-unit relation over the shared connection,
                                // with no further filter in the request.
                                this._drawingFacade.DeleteUnitRelations(this._rcardSystemDao.RaSystemConnection);
                                break;
                            case DrawingUnitRelationRequest.DrawingUnitRelationRequestTypes.Single:
                                // A single delete takes its id from DrawingUnitRelationObjectToSet
                                // rather than QueryId, so that object must be present.
                                this._drawingFacade.DeleteUnitRelationsById(this._rcardSystemDao.RaSystemConnection, request.DrawingUnitRelationObjectToSet.Id);
                                break;
                            default:
                                // Any delete scope other than All and Single, including
                                // SingleFromDrawingUnit, ends here as an out-of-range failure.
                                this.CreateFailureResponse(response, new ArgumentOutOfRangeException());
                                break;
                        }
                        break;
                    default:
                        // Actions outside Create, Update, Read and Delete are reported the same
                        // way.
                        this.CreateFailureResponse(response, new ArgumentOutOfRangeException());
                        break;
                }
            }
            catch (Exception ex)
            {
                return this.CreateFailureResponse(response, ex);
            }

            return response;
        }
        #endregion
        #endregion
    }
}
