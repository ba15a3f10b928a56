/*
 * Exposes request/response service operations for drawing publication, drawing item icons, admin
 * searches, camping bookings, unit state queries, web-user credentials and async web events.
 * Nearly every public operation follows the same path: build a response carrying the request's
 * RequestId, stop early when ValidateRequest rejects the request, pull optional typed values out
 * of request.Parameters, then call a DAO or facade with the shared
 * _rcardSystemDao.RaSystemConnection. Exceptions are caught and handed to CreateFailureResponse,
 * so callers receive a response object instead of a thrown exception. Two private handlers relay
 * events raised by _rcard5000 to _rcardServiceCallback, and the web-interface methods drain the
 * queue held by _eventBufferDao.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DaldaLia.M5.RcardService.Service
{
    using BusinessObjects;
    using BusinessObjects.Drawings;
    using M5.DataAccessContract;
    using M5.DataAccessContract.DataObjects;
    using Messages;
    using MessageBase;

    public partial class RcardService : IAlarmService, IEventService, IRcardService, IRControlService,
        IGeneralService, IAttendanceService, IDrawingService, IRaSystemService, IUnitService, IVideoSystemService,
        IOfflineUnitService, IAdminBinService, IDatabaseService, IElsWebAdminService, IDisposable
    {
        #region Service methods
        /// <summary>
        /// Starts a background refresh of every drawing/unit relation and returns immediately; the
        /// caller gets no response object, and the response built here only serves ValidateRequest.
        /// BackgroundWorker raises RunWorkerCompleted even when DoWork throws, so
        /// SynchronizationDone is signalled for the same WorkId whether or not the refresh
        /// succeeded. The catch below only covers setting up and starting the worker, because
        /// exceptions thrown inside DoWork run on a pool thread and surface in the completed
        /// event's Error.
        /// </summary>
        public void PublishAllDrawings(PublishDrawingRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return;
            try
            {
                var backgroundWorker = new BackgroundWorker();
                // The lambda captures request, so the WorkId read on the worker thread is the one
                // from this call.
                backgroundWorker.DoWork += (a, e) => _drawingFacade.RefreshAllDrawingUnitRelations(
                    _rcardSystemDao.RaSystemConnection, request.WorkId);
                backgroundWorker.RunWorkerCompleted += (a, e) => _rcard5000.SynchronizationDone(
                    _rcardSystemDao.RaSystemConnection, request.WorkId);
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception e)
            {
                _log.Error($@"PublishAllDrawings(): {e}");
            }
        }

        /// <summary>
        /// Maps the relation DTO into a business object and asks the drawing facade for that
        /// relation's status. A mapping or lookup exception is converted into the failure response
        /// that is returned.
        /// </summary>
        public DrawingUnitRelationStatusResponse GetRelationStatus(DrawingUnitRelationStatusRequest request)
        {
            var response = new DrawingUnitRelationStatusResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;
            try
            {
                var drawingUnitRelation = ServiceDtoMapper.FromDataTransferObject<DrawingUnitRelation>(request.Relation);
                response.Status =
                    _drawingFacade.GetRelationStatus(_rcardSystemDao.RaSystemConnection, drawingUnitRelation);
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }
            return response;
        }
        /// <summary>
        /// Dispatches a single icon request on RequestType: read one by QueryId, read all, save, or
        /// delete. Unlike the other operations, validation runs inside the try, so an exception
        /// thrown during validation is also turned into a failure response.
        /// </summary>
        public DrawingItemIconResponse DrawingItemIconMessages(DrawingItemIconRequest request)
        {
            var response = new DrawingItemIconResponse(request.RequestId);

            try
            {
                if (!ValidateRequest(request, response)) return response;
                switch (request.RequestType)
                {
                    case DrawingItemIconRequest.DrawingItemIconRequestTypes.Single:
                        response.Icon = ServiceDtoMapper.ToDataTransferObject(
                            _drawingItemIconDao.ReadById(_rcardSystemDao.RaSystemConnection, request.QueryId));
                        break;
                    case DrawingItemIconRequest.DrawingItemIconRequestTypes.ReadAll:
                        response.Icons = ServiceDtoMapper.ToDataTransferObjects(
                            _drawingItemIconDao.Read(_rcardSystemDao.RaSystemConnection));
                        break;
                    // Save decides between insert and update by the DTO's Id. Id 0 marks an
                    // unsaved icon and goes to Create; any other value, including a negative one,
                    // goes to Update. Both branches return the object the DAO hands back, so a new
                    // icon's assigned Id reaches the caller.
                    case DrawingItemIconRequest.DrawingItemIconRequestTypes.Save:
                        var icon = ServiceDtoMapper.FromDataTransferObject(request.IconToSet);
                        if (request.IconToSet.Id == 0)
                        {
                            var newIcon = _drawingItemIconDao.Create(_rcardSystemDao.RaSystemConnection, icon);
                            response.Icon = ServiceDtoMapper.ToDataTransferObject(newIcon);
                        }
                        else
                        {
                            var updatedIcon = _drawingItemIconDao.Update(_rcardSystemDao.RaSystemConnection, icon);
                            response.Icon = ServiceDtoMapper.ToDataTransferObject(updatedIcon);
                        }
                        break;
                    // The DAO's boolean result is the only outcome reported for a delete: true
                    // gives Success, false gives Error, and no icon data is attached.
                    case DrawingItemIconRequest.DrawingItemIconRequestTypes.Delete:
                        var deleted = _drawingItemIconDao.Delete(_rcardSystemDao.RaSystemConnection, request.QueryId);
                        response.MessageResponse = deleted ? MessageResponseType.Success : MessageResponseType.Error;
                        break;
                    default:
                        // An unknown request type raises here and is caught below, so the caller
                        // gets a failure response rather than an empty success.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }
            return response;
        }
        #endregion
        #region Drawing item helper and ElsWebAdmin searches
        /// <summary>
        /// Picks exactly one template object from the request, checking the fields in a fixed order
        /// and using the first that applies; reordering these checks changes which object wins when
        /// a request carries more than one.
        /// </summary>
        private BusinessObject GetBusinessObjectFromCreateDrawingRequest(DrawingItemRequest request)
        {
            // An alarm area template whose Id is -1 is skipped as if absent, and the search falls
            // through to the later template kinds.
            if (request.AlarmAreaTemplateObject != null && request.AlarmAreaTemplateObject.Id != -1)
            {
                return ServiceDtoMapper.FromDataTransferObject(request.AlarmAreaTemplateObject);
            }

            if (request.DrawingTemplateObject != null)
            {
                return ServiceDtoMapper.FromDataTransferObject(request.DrawingTemplateObject);
            }
            if (request.AlarmSectionTemplateObject != null)
            {
                return ServiceDtoMapper.FromDataTransferObject(request.AlarmSectionTemplateObject);
            }

            // Unlike the other kinds, a unit is not mapped from the DTO. Its Id is used to load
            // the full unit from the database, so the returned object reflects stored data rather
            // than the fields sent by the caller.
            if (request.UnitLiteTemplateObject != null)
            {
                return _unitDao.GetUnitById(_rcardSystemDao.RaSystemConnection, request.UnitLiteTemplateObject.Id);
            }

            if (request.CameraTemplateObject != null)
            {
                return ServiceDtoMapper.FromDataTransferObject(request.CameraTemplateObject);
            }

            if (request.AttendanceAreaTemplateObject != null)
            {
                return ServiceDtoMapper.FromDataTransferObject(request.AttendanceAreaTemplateObject);
            }

            // Reached only when no template field applies; the message is localized through the
            // language service.
            throw new Exception(_languageService.GetText(ErrorMessages.UnsupportedDrawingObject));
        }

        /// <summary>
        /// Reads optional page, pagesize and sqlinject parameters and runs the card search only
        /// when sqlinject is present. Without it, response.Data stays unset and no error is
        /// reported. Missing page or pagesize values are passed on as 0.
        /// </summary>
        public DefaultResponse ElsWebAdmin_SearchCard(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;
            try
            {

                string sqlinject = null;
                int page = 0;
                int pagesize = 0;
                if (request.Parameters.ContainsKey("page"))
                {
                    // The cast unboxes, so the parameter must hold an int exactly; a boxed long or
                    // string throws InvalidCastException, which the catch turns into a failure
                    // response. The same applies to every typed parameter read in this file.
                    page = (int)request.Parameters["page"].Data;
                }
                if (request.Parameters.ContainsKey("pagesize"))
                {
                    pagesize = (int)request.Parameters["pagesize"].Data;
                }
                if (request.Parameters.ContainsKey("sqlinject"))
                {
                    sqlinject = (string)request.Parameters["sqlinject"].Data;
                }

                if (sqlinject != null)
                {
                    response.Data = _elsWebAdminDao.SearchCard(_rcardSystemDao.RaSystemConnection, sqlinject, page, pagesize);

                }
            }
            catch (Exception e)
            {
                // The exception is passed to CreateFailureResponse, and the response object
                // created above is what gets returned.
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Same parameter handling as ElsWebAdmin_SearchCard, but queries message units. A request
        /// with no sqlinject value returns the validated response with Data unset.
        /// </summary>
        public DefaultResponse ElsWebAdmin_SearchMessageUnit(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                string sqlinject = null;
                int page = 0;
                int pagesize = 0;
                if (request.Parameters.ContainsKey("page"))
                {
                    page = (int)request.Parameters["page"].Data;
                }
                if (request.Parameters.ContainsKey("pagesize"))
                {
                    pagesize = (int)request.Parameters["pagesize"].Data;
                }
                if (request.Parameters.ContainsKey("sqlinject"))
                {
                    sqlinject = (string)request.Parameters["sqlinject"].Data;
                }

                if (sqlinject != null)
                {
                    response.Data = _elsWebAdminDao.SearchMessageUnit(_rcardSystemDao.RaSystemConnection, sqlinject, page, pagesize);
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }
        #endregion
        #region Events

        /// <summary>
        /// Relays an event raised by _rcard5000 to the service callback, passing every field of the
        /// event args through unchanged.
        /// </summary>
        private void Rcard5000EventAdded(object sender, SystemEventEventArgs e)
        {
            try
            {
                _rcardServiceCallback.NewEvent(e.DomainId, e.UnitId, e.TimeStamp, e.Message, e.Id, e.EvOptions, e.EventType, e.LPkCameraRelation, e.Param1, e.Param2, e.Param3, e.ParamEx, e.TextParam);
            }
            catch (Exception ex)
            {
                _log.Error($@"NewEventRaised(): {ex}");
            }
        }

        /// <summary>
        /// Relays extra events to the callback, with the same log-and-swallow handling as
        /// Rcard5000EventAdded.
        /// </summary>
        private void Rcard5000OnExtraEventAdded(object sender, ExtraEventArgs acea)
        {
            try
            {
                _rcardServiceCallback.ExtraEventRaised(acea.EventType, acea.EventArguments);
            }
            catch (Exception ex)
            {
                _log.Error($@"ExtraEventRaised(): {ex}");
            }
        }
        #endregion
        #region General Service

        /// <summary>
        /// Adds an extra booking for the user given by "userid". When that key is absent, user id 0
        /// is passed to the DAO.
        /// </summary>
        public DefaultResponse AddExtraBooking(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                int userId = 0;
                if (request.Parameters.ContainsKey("userid"))
                {
                    userId = (int)request.Parameters["userid"].Data;
                }

                response.Data = _generalDao.AddExtraBooking(_rcardSystemDao.RaSystemConnection, userId);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Checks in the user from "fkuser" at the time string from "starttime". The time is passed
        /// to the DAO as text and is not parsed here; missing values become 0 and "".
        /// </summary>
        public DefaultResponse CampingCheckIn(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                int fkUser = 0;
                string sTimeDate = "";
                if (request.Parameters.ContainsKey("fkuser"))
                {
                    fkUser = (int)request.Parameters["fkuser"].Data;
                }
                if (request.Parameters.ContainsKey("starttime"))
                {
                    sTimeDate = (string)request.Parameters["starttime"].Data;
                }

                // The DAO takes the time before the user, the reverse of the order in which the
                // parameters are read.
                response.Data = _generalDao.CampingCheckIn(_rcardSystemDao.RaSystemConnection, sTimeDate, fkUser);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Reads the period id from the "pkperiod" key (held in fkPeriod) and the end time from
        /// "endtime", then returns the DAO's calculation result. The same two keys drive
        /// CampingCheckOut.
        /// </summary>
        public DefaultResponse CampingCalculate(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                int fkPeriod = 0;
                string sTimeDate = "";
                if (request.Parameters.ContainsKey("pkperiod"))
                {
                    fkPeriod = (int)request.Parameters["pkperiod"].Data;
                }
                if (request.Parameters.ContainsKey("endtime"))
                {
                    sTimeDate = (string)request.Parameters["endtime"].Data;
                }

                response.Data = _generalDao.CampingCalculate(_rcardSystemDao.RaSystemConnection, fkPeriod, sTimeDate);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Checks out the period given by "pkperiod" at the "endtime" string. Missing keys fall
        /// back to period 0 and an empty time.
        /// </summary>
        public DefaultResponse CampingCheckOut(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                int fkPeriod = 0;
                string sTimeDate = "";
                if (request.Parameters.ContainsKey("pkperiod"))
                {
                    fkPeriod = (int)request.Parameters["pkperiod"].Data;
                }
                if (request.Parameters.ContainsKey("endtime"))
                {
                    sTimeDate = (string)request.Parameters["endtime"].Data;
                }

                response.Data = _generalDao.CampingCheckOut(_rcardSystemDao.RaSystemConnection, fkPeriod, sTimeDate);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Clears the period identified by "pkperiod"; period 0 is used when the key is absent.
        /// </summary>
        public DefaultResponse CampingClear(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                int fkPeriod = 0;
                if (request.Parameters.ContainsKey("pkperiod"))
                {
                    fkPeriod = (int)request.Parameters["pkperiod"].Data;
                }

                response.Data = _generalDao.CampingClear(_rcardSystemDao.RaSystemConnection, fkPeriod);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Deletes the period identified by "pkperiod", with the same default of 0 when the key is
        /// missing.
        /// </summary>
        public DefaultResponse CampingDelete(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                int fkPeriod = 0;
                if (request.Parameters.ContainsKey("pkperiod"))
                {
                    fkPeriod = (int)request.Parameters["pkperiod"].Data;
                }

                response.Data = _generalDao.CampingDelete(_rcardSystemDao.RaSystemConnection, fkPeriod);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Reads user, time text, description text and amount, then loads the balance through the
        /// DAO. CampingCreateTransaction reads the same four keys.
        /// </summary>
        public DefaultResponse CampingLoadBalance(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                int fkUser = 0;
                string dateTime = "";
                string text = "";
                double sum = 0;
                if (request.Parameters.ContainsKey("fkuser"))
                {
                    fkUser = (int)request.Parameters["fkuser"].Data;
                }
                if (request.Parameters.ContainsKey("time"))
                {
                    dateTime = (string)request.Parameters["time"].Data;
                }
                if (request.Parameters.ContainsKey("text"))
                {
                    text = (string)request.Parameters["text"].Data;
                }
                if (request.Parameters.ContainsKey("sum"))
                {
                    // "sum" must be boxed as a double; an int or decimal value fails the unbox and
                    // yields a failure response.
                    sum = (double)request.Parameters["sum"].Data;
                }

                response.Data = _generalDao.CampingLoadBalance(_rcardSystemDao.RaSystemConnection, fkUser, dateTime, text, sum);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Same parameters as CampingLoadBalance, sent to the DAO's transaction-creation call
        /// instead.
        /// </summary>
        public DefaultResponse CampingCreateTransaction(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                int fkUser = 0;
                string dateTime = "";
                string text = "";
                double sum = 0;
                if (request.Parameters.ContainsKey("fkuser"))
                {
                    fkUser = (int)request.Parameters["fkuser"].Data;
                }
                if (request.Parameters.ContainsKey("time"))
                {
                    dateTime = (string)request.Parameters["time"].Data;
                }
                if (request.Parameters.ContainsKey("text"))
                {
                    text = (string)request.Parameters["text"].Data;
                }
                if (request.Parameters.ContainsKey("sum"))
                {
                    sum = (double)request.Parameters["sum"].Data;
                }

                response.Data = _generalDao.CampingCreateTransaction(_rcardSystemDao.RaSystemConnection, fkUser, dateTime, text, sum);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Forwards the "units" value as a single string to the DAO, which is responsible for
        /// interpreting its format. A missing key sends an empty string.
        /// </summary>
        public DefaultResponse SendPreBookings(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;
            try
            {
                string fkUnits = "";
                if (request.Parameters.ContainsKey("units"))
                {
                    fkUnits = (string)request.Parameters["units"].Data;
                }
                response.Data = _generalDao.SendPreBookings(_rcardSystemDao.RaSystemConnection, fkUnits);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Returns the state text of the unit in "unit" only when the DAO reports 0. Any other
        /// return code leaves Data unset, without marking the response as failed, so callers cannot
        /// tell a non-zero code from an empty result.
        /// </summary>
        public DefaultResponse GetUnitStatesToString(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;
            try
            {
                int fkUnit = 0;
                string statesString = "";
                if (request.Parameters.ContainsKey("unit"))
                {
                    fkUnit = (int)request.Parameters["unit"].Data;
                }
                if(_generalDao.GetUnitStatesToString(_rcardSystemDao.RaSystemConnection, fkUnit, out statesString) == 0)
                {
                    response.Data = statesString;
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Uses the same return-code convention as GetUnitStatesToString: the DAO's out string
        /// becomes Data only when the call returns 0.
        /// </summary>
        public DefaultResponse GetFENVATIAAccessLicUnits(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                string xmlUnits = "";
                if (_generalDao.GetFENVATIAAccessLicUnits(_rcardSystemDao.RaSystemConnection, out xmlUnits) == 0)
                {
                    response.Data = xmlUnits;
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }
        #endregion General Service

        #region WebInterface

        /// <summary>
        /// Only requests whose ApplicationId is a web app enable event buffering. Any other caller,
        /// or a service without an event buffer DAO, gets the validated response and nothing else
        /// happens.
        /// </summary>
        public DefaultResponse SubscribeToAsyncEvents(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                if (M5ApplicationId.IsWebApp(request.ApplicationId))
                {
                    _eventBufferDao?.SubscribeToAsyncEvents();
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Reverses SubscribeToAsyncEvents, with the same web-app and null-buffer guards.
        /// </summary>
        public DefaultResponse UnsubscribeToAsyncEvents(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                if (M5ApplicationId.IsWebApp(request.ApplicationId))
                {
                    _eventBufferDao?.UnsubscribeToAsyncEvents();
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Drains every event currently in the buffer's queue into DTOs and returns them as JSON in
        /// Data. Each call removes the events it returns, so a second call returns only events
        /// queued after the first. An empty queue produces a serialized empty list.
        /// </summary>
        public DefaultResponse GetAsyncEvents(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                if (M5ApplicationId.IsWebApp(request.ApplicationId) && _eventBufferDao != null)
                {
                    List<AsyncServerEvent> receivedEvents = new List<AsyncServerEvent>();
                    // The loop re-checks Count each pass, so events added while draining are also
                    // taken in this call.
                    while (_eventBufferDao.AsyncServerEventQueue.Count > 0)
                    {
                        AsyncServerEventArgs e;
                        _eventBufferDao.AsyncServerEventQueue.TryTake(out e);

                        AsyncServerEvent asyncServerEvent = new AsyncServerEvent
                        {
                            Id = e.Id,
                            Error = e.Error,
                            Param = e.Param,
                            TextInfo = e.TextInfo,
                            ReceivedDateTime = e.ReceivedDateTime,
                        };

                        receivedEvents.Add(asyncServerEvent);
                    }

                    response.Data = this.ToJSON(receivedEvents);
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Passes the web user name, security type and crypt data strings to the DAO unchanged; no
        /// hashing or checks happen here. Missing keys become empty strings.
        /// </summary>
        public DefaultResponse ChangeWebUserPassword(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;
            try
            {
                string webUserName = "";
                string secType = "";
                string cryptData = "";
                if (request.Parameters.ContainsKey("webuser"))
                {
                    webUserName = (string)request.Parameters["webuser"].Data;
                }
                if (request.Parameters.ContainsKey("sectype"))
                {
                    secType = (string)request.Parameters["sectype"].Data;
                }
                if (request.Parameters.ContainsKey("cryptdata"))
                {
                    cryptData = (string)request.Parameters["cryptdata"].Data;
                }
                response.Data = _generalDao.ChangeWebUserPassword(_rcardSystemDao.RaSystemConnection, webUserName, secType, cryptData);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Parameter keys here are PascalCase ("PkCard", "PinOld", "PinNew"), unlike the lowercase
        /// keys used elsewhere in this file. A mismatched case misses the lookup and silently sends
        /// the default value.
        /// </summary>
        public DefaultResponse ChangeCardPin(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                int pkcard = 0;
                string pinOld = "";
                string pinNew = "";
                if (request.Parameters.ContainsKey("PkCard"))
                {
                    pkcard = (int)request.Parameters["PkCard"].Data;
                }
                if (request.Parameters.ContainsKey("PinOld"))
                {
                    pinOld = (string)request.Parameters["PinOld"].Data;
                }
                if (request.Parameters.ContainsKey("PinNew"))
                {
                    pinNew = (string)request.Parameters["PinNew"].Data;
                }
                response.Data = _generalDao.ChangeCardPin(_rcardSystemDao.RaSystemConnection, pkcard, pinOld, pinNew);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Sends the "PinCode" value to the DAO and returns its policy check result. An absent key
        /// checks an empty string.
        /// </summary>
        public DefaultResponse CheckPinPolicy(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                string pinCode = "";
                if (request.Parameters.ContainsKey("PinCode"))
                {
                    pinCode = (string)request.Parameters["PinCode"].Data;
                }

                response.Data = _generalDao.CheckPinPolicy(_rcardSystemDao.RaSystemConnection, pinCode);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// Asks the DAO for a random token of the requested length and returns it only when the DAO
        /// reports 0. A missing "length" key requests length 0.
        /// </summary>
        public DefaultResponse GenerateRandomToken(DefaultRequest request)
        {
            var response = new DefaultResponse(request.RequestId);
            if (!ValidateRequest(request, response)) return response;

            try
            {
                int length = 0;
                string sRandom = "";
                if (request.Parameters.ContainsKey("length"))
                {
                    length = (int)request.Parameters["length"].Data;
                }
                if(_generalDao.GenerateRandomToken(_rcardSystemDao.RaSystemConnection, length, out sRandom) == 0)
                {
                    response.Data = sRandom;
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        #endregion

    }
}
