/*
 * Part of a per-session, reentrant WCF service that implements many service contracts at once.
 * This part covers the admin bin operations, alarm-unit and attendance-area queries, forwarding of
 * controller events to the client callback, and generic entity reads resolved by reflection. Each
 * public operation follows the same path. It builds a response, lets ValidateRequest reject the
 * request early, and calls a DAO or facade with the connection held by _rcardSystemDao. It then
 * maps business objects to transfer objects through ServiceDtoMapper and turns exceptions into a
 * failure response through CreateFailureResponse. Two static dictionaries hold connections and
 * user sessions shared by every session instance.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using RaEntityFrameDataAccess;
using RaEntityFrameDataAccess.Helpers;
using RaEntityFrameworkContext.Fenvatia.Models;
using DaldaLia.M5.BusinessLogic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.Messages;

namespace DaldaLia.M5.RcardService.Service
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Reentrant)]
    public partial class RcardService : IAlarmService, IEventService, IRcardService, IRControlService, IGeneralService,
        IAttendanceService, IDrawingService, IRaSystemService, IUnitService, IVideoSystemService, IOfflineUnitService,
        IAdminBinService, IDatabaseService, IElsWebAdminService, IDisposable
    {
        /// <summary>
        /// Key into the static CachedConnections dictionary; GetAttendanceRevision looks up the
        /// cached event buffer for this session through it.
        /// </summary>
        private string _operatorAccessToken;

        private string _userAccessToken;
        private string _userName;
        private string _webUser;
        private string _webPass;
        private string _secType;
        private int _pkUser;
        private string _webPolicy;
        private string _clientInfo;
        private int _language;

        private readonly ILogger _log;
        /// <summary>
        /// Source of RaSystemConnection, the connection passed to every DAO and facade call in
        /// these operations; not readonly, unlike most of the other DAO fields.
        /// </summary>
        private IRcardSystemDao _rcardSystemDao;
        private IEventBufferDao _eventBufferDao;
        private readonly IVideoSystemDao _videoSystemDao;

        private readonly ICentralUnitConnectionDao _centralUnitConnectionDao;
        private readonly IDomainDao _domainDao;

        private readonly IUnitDao _unitDao;
        private readonly ICentralUnitDao _centralUnitDao;

        private readonly ITerminalBusUnitDao _terminalBusUnitDao;
        private readonly IDrawingItemIconDao _drawingItemIconDao;
        private readonly IObjectRelationFacade _objectRelationFacade;
        private readonly IAttendanceAreaFacade _attendanceAreaFacade;
        private readonly IDrawingFacade _drawingFacade;
        private readonly IAlarmFacade _alarmFacade;

        private readonly ILanguageService _languageService;
        private readonly IRcard5000 _rcard5000;
        private readonly IAdminBinDao _adminBinDao;
        private readonly IAlarmRefDao _alarmRefDao;
        /// <summary>
        /// Concrete DAO whose generic Read, ReadMany and Select methods are found and closed over a
        /// runtime type by reflection; the lookup uses this object's runtime type name.
        /// </summary>
        private readonly DefaultDao _defaultDao;
        private readonly IElsWebAdminDao _elsWebAdminDao;
        private readonly IGeneralDao _generalDao;
        private readonly IAlarmSystemDao _alarmSystemDao;

        /// <summary>
        /// Static, so every per-session instance of the service sees the same entries; a
        /// ConcurrentDictionary because sessions run on separate threads.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CachedConnection> CachedConnections = new ConcurrentDictionary<string, CachedConnection>();
        /// <summary>
        /// Shared across all sessions in the same way as CachedConnections.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CachedUserSession> CachedUserSessions = new ConcurrentDictionary<string, CachedUserSession>();

        private bool _disposed;
        private readonly IAlarmServiceCallback _alarmServiceCallback;
        private readonly IEventServiceCallback _eventServiceCallback;
        /// <summary>
        /// Duplex callback channel to the client, used by the private event handlers to push
        /// alarms, alarm-area changes and attendance events.
        /// </summary>
        private readonly IRcardServiceCallback _rcardServiceCallback;
        private static readonly int UserSessionTimeoutSeconds = 300;
        private readonly IOfflineUnitDao _offlineUnitDao;
        private const int UnitResetSize = 352;

        /// <summary>
        /// Gets a list of adminbin types and extraargs from the based on specific properties
        /// </summary>
        /// <param name="request">
        /// The request object containing the criterias and extraargs to search for and a startrow, pagesize and showignored flag
        /// </param>
        /// <returns>
        /// The response object containing the hits and if applicable an error message
        /// </returns>
        public AdminBinResponse SearchWithCriteria(AdminBinRequest request)
        {
            AdminBinResponse response = new AdminBinResponse();

            // On failed validation the response goes back at once, before any DAO access, carrying
            // only what ValidateRequest put into it; this check sits outside the try block.
            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                // Without paging the two-argument overload is used; with paging StartRow and
                // PageSize are passed through unchanged to the DAO.
                List<AdminItem> tempItemObjects = !request.Paging
                                                      ? _adminBinDao.SearchWithCriteria(_rcardSystemDao.RaSystemConnection, request.Args)
                                                      : _adminBinDao.SearchWithCriteria(_rcardSystemDao.RaSystemConnection, request.Args, request.StartRow, request.PageSize);
                // The DAO returns AdminItem business objects; only their transfer-object form
                // leaves the service.
                response.AdminItemObjectsToSet = ServiceDtoMapper.ToDataTransferObjects(tempItemObjects);
            }
            catch (Exception e)
            {
                // Exceptions from the DAO or the mapping reach the client as a failure response
                // instead of propagating out of the operation.
                CreateFailureResponse(response, e);
            }
            return response;
        }

        /// <summary>
        /// Search the admin based on a list of identifiers and return hits.
        /// </summary>
        /// <param name="request">
        /// The request object containing the identifiers to search for and a startrow and pagesize
        /// </param>
        /// <returns>
        /// The response object containing the hits and if applicable an error message
        /// </returns>
        public AdminBinResponse BatchProcessExtraArgs(AdminBinRequest request)
        {
            AdminBinResponse response = new AdminBinResponse();

            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                // The boolean argument is fixed to false here. The DAO answers with a dictionary
                // of named counts rather than a typed result.
                Dictionary<string, int> batchCounts = _adminBinDao.BatchProcessExtraArgsByPaging(_rcardSystemDao.RaSystemConnection, request.Args, false, request.StartRow, request.PageSize, request.MultiRequest);
                // Reading a missing key from a Dictionary throws KeyNotFoundException, which the
                // catch below turns into a failure response.
                response.BatchResult = batchCounts["left"];
                response.BatchHitsResult = batchCounts["hits"];   // Total search hits
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }
            return response;
        }

        /// <summary>
        /// Search the admin based on a list of identifier strings, automatically add the hits to the admin table and return number of hits.
        /// </summary>
        /// <param name="request">
        /// The request object containing the identifiers strings to search for and other non relevant settings.
        /// </param>
        /// <returns>
        /// The response object containing the hits and if applicable an error message
        /// </returns>
        public AdminBinResponse BatchSearchAndUpdateAdminBin(AdminBinRequest request)
        {
            AdminBinResponse response = new AdminBinResponse();

            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                // The DAO returns a single count, so the same number fills both result fields; for
                // example 12 hits gives BatchResult = 12 and BatchHitsResult = 12.
                response.BatchResult = _adminBinDao.BatchSearchWithCriteria(_rcardSystemDao.RaSystemConnection, request.Args, request.StartRow, request.PageSize, request.MultiRequest);
                response.BatchHitsResult = response.BatchResult;
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }
            return response;
        }
        /// <summary>
        /// Removes all cards and users from the admin bin.
        /// </summary>
        /// <param name="request">
        /// The request object containing other non relevant settings.
        /// </param>
        /// <returns>
        /// The response object containing an error message if applicable
        /// </returns>
        public AdminBinResponse CleanAdminBin(AdminBinRequest request)
        {
            AdminBinResponse response = new AdminBinResponse();

            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                // A false return and a thrown exception both end as failure responses, but only
                // the false case gets this fixed message.
                if (!_adminBinDao.CleanAdminBin(_rcardSystemDao.RaSystemConnection))
                {
                    CreateFailureResponse(response, "Could not clean admin bin!");
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }
            return response;
        }
        /// <summary>
        /// Gets a textual explenation of the different possible extraargs that can be searched for. 
        /// </summary>
        /// <param name="request">
        /// The request object containing other non relevant settings.
        /// </param>
        /// <returns>
        /// The response object containing an explenation string and if applicable an error message
        /// </returns>
        public AdminBinResponse GetAdminBinCriterias(AdminBinRequest request)
        {
            AdminBinResponse response = new AdminBinResponse();

            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                string helpText = _adminBinDao.GetHelpString();
                // An empty help string counts as no help; a null string would throw here and be
                // reported through the catch instead.
                if (helpText.Length == 0)
                {
                    CreateFailureResponse(response, "No help available!");
                }
                else
                {
                    response.HelpString = helpText;
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }
        /// <summary>
        /// Collects all or non-ignored AdminItems from the AdminBin
        /// </summary>
        /// <param name="request">
        /// The request object containing the showIgnored parameter
        /// </param>
        /// <returns>
        /// The response object containing a list of AdminItemTransferObjects and if applicable an error message
        /// </returns>

        public AdminBinResponse GetAdminBinItems(AdminBinRequest request)
        {
            AdminBinResponse response = new AdminBinResponse();

            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                // The unpaged case calls the same DAO method with zero for both start row and page
                // size rather than using a separate overload.
                List<AdminItem> aiList = request.Paging ? _adminBinDao.GetAllAdminBinObjectsByPaging(
                                                              _rcardSystemDao.RaSystemConnection, request.ShowIgnored,
                                                              request.StartRow, request.PageSize)
                                             : _adminBinDao.GetAllAdminBinObjectsByPaging(
                                                 _rcardSystemDao.RaSystemConnection, request.ShowIgnored, 0, 0);
                response.AdminItemObjectsToSet = ServiceDtoMapper.ToDataTransferObjects(aiList);
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }
            return response;
        }
        /// <summary>
        /// Updates the ignored state of AdminItems in the AdminBin
        /// </summary>
        /// <param name="request">
        /// The request object containing a list of AdminItemTransferObjects with the Id and the ignored status
        /// </param>
        /// <returns>
        /// The response object containing an error message if applicable
        /// </returns>
        public AdminBinResponse SetIgnoredState(AdminBinRequest request)
        {
            AdminBinResponse response = new AdminBinResponse();

            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // Any stops at the first item whose update returns false, so later items are not
                // attempted while earlier updates stay applied. An empty list makes Any false, and
                // the call counts as success.
                if (request.AdminItemObjectsToSet.Any(
                    ato => !_adminBinDao.SetIgnoredState(_rcardSystemDao.RaSystemConnection, ato.id, ato.ignore)))
                {
                    CreateFailureResponse(response, "Could not update the ignored states in admin bin!");
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }
            return response;
        }
        /// <summary>
        /// Updates an AdminItem in the AdminBin
        /// </summary>
        /// <param name="request">
        /// The request object containing a single AdminItemTransferObject with data to update
        /// </param>
        /// <returns>
        /// The response object containing an error message if applicable
        /// </returns>
        public AdminBinResponse UpdateAdminBin(AdminBinRequest request)
        {
            AdminBinResponse response = new AdminBinResponse();

            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                // Transfer objects are mapped back to AdminItem business objects and materialised
                // before the DAO sees them.
                List<AdminItem> adminItemObjects = ServiceDtoMapper.FromDataTransferObjects(request.AdminItemObjectsToSet).ToList();
                if (!_adminBinDao.UpdateAdminBin(_rcardSystemDao.RaSystemConnection, adminItemObjects))
                {
                    // The DAO's CurrentException is appended after a line break so the client sees
                    // the underlying cause next to the fixed message.
                    CreateFailureResponse(response, "Could not update admin bin!\n" + _adminBinDao.CurrentException);
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }
            return response;
        }
        /// <summary>
        /// Deletes an AdminItem from the AdminBin
        /// </summary>
        /// <param name="request">
        /// The request object containing a list of AdminItemTransferObject to delete
        /// </param>
        /// <returns>
        /// The response object containing an error message if applicable
        /// </returns>
        public AdminBinResponse DeleteAdminItems(AdminBinRequest request)
        {
            AdminBinResponse response = new AdminBinResponse();

            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // Same mapping as UpdateAdminBin; a false result from the DAO gives only the fixed
                // message, without the DAO's exception text.
                List<AdminItem> adminItemObjects = ServiceDtoMapper.FromDataTransferObjects(request.AdminItemObjectsToSet).ToList();
                if (!_adminBinDao.DeleteAdminItems(_rcardSystemDao.RaSystemConnection, adminItemObjects))
                {
                    CreateFailureResponse(response, "Could not delete admin bin items!");
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }
            return response;
        }

        /// <summary>
        /// Removes card(s) permanently from the system
        /// </summary>
        /// <param name="request">
        /// The request object containing a list of AdminItemTransferObjects with card info
        /// </param>
        /// <returns>
        /// The response object containing an error message if applicable
        /// </returns>
        public AdminBinResponse RemoveCards(AdminBinRequest request)
        {
            AdminBinResponse response = new AdminBinResponse();

            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // Where is evaluated lazily as foreach walks the list, so RemoveCard runs for
                // every item, unlike the Any in SetIgnoredState. The body runs once for each item
                // whose removal returned false, and only ref_id is passed.
                foreach (AdminItemTransferObject failedItem in request.AdminItemObjectsToSet.Where(ai => !_adminBinDao.RemoveCard(_rcardSystemDao.RaSystemConnection, ai.ref_id)))
                {
                    // With several failing items CreateFailureResponse is called again with the
                    // same message for each one.
                    CreateFailureResponse(response, "Could not remove card(s)!");
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }
            return response;
        }

        /// <summary>
        /// Unblocks the card(s).
        /// </summary>
        /// <param name="request">
        /// The request object containing a list of AdminItemTransferObjects with card info
        /// </param>
        /// <returns>
        /// The response object containing an error message if applicable
        /// </returns>
        public AdminBinResponse RestoreCards(AdminBinRequest request)
        {
            AdminBinResponse response = new AdminBinResponse();

            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // Same lazy pattern as RemoveCards, but UnBlockCard receives both the reference id
                // and the admin item id.
                foreach (AdminItemTransferObject failedItem in request.AdminItemObjectsToSet.Where(ai => !_adminBinDao.UnBlockCard(_rcardSystemDao.RaSystemConnection, ai.ref_id, ai.id)))
                {
                    CreateFailureResponse(response, "Could not restore card(s)!");
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }
            return response;
        }

        /// <summary>
        /// Removes user(s) permanently from the system
        /// </summary>
        /// <param name="request">
        /// The request object containing a list of AdminItemTransferObjects with user info
        /// </param>
        /// <returns>
        /// The response object containing an error message if applicable
        /// </returns>
        public AdminBinResponse RemoveUsers(AdminBinRequest request)
        {
            AdminBinResponse response = new AdminBinResponse();

            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // Each user is removed by ref_id, and every item is attempted regardless of
                // earlier failures.
                foreach (AdminItemTransferObject failedItem in request.AdminItemObjectsToSet.Where(ai => !_adminBinDao.RemoveUser(_rcardSystemDao.RaSystemConnection, ai.ref_id)))
                {
                    CreateFailureResponse(response, "Could not remove user(s)!");
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }
            return response;
        }

        /// <summary>
        /// Blocks card(s)
        /// </summary>
        /// <param name="request">
        /// The request object containing a list of AdminItemTransferObjects with id and reference id
        /// </param>
        /// <returns>
        /// The response object containing an error message if applicable
        /// </returns>
        public AdminBinResponse BlockCard(AdminBinRequest request)
        {
            AdminBinResponse response = new AdminBinResponse();

            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }

            try
            {
                // Mirrors RestoreCards: BlockCard gets ref_id and id for each item, and every item
                // is processed.
                foreach (AdminItemTransferObject failedItem in request.AdminItemObjectsToSet.Where(
                    ato => !_adminBinDao.BlockCard(_rcardSystemDao.RaSystemConnection, ato.ref_id, ato.id)))
                {
                    CreateFailureResponse(response, "Could not block card(s)");
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }
            return response;
        }
        /// <summary>
        /// Validation sits inside the try here, so an exception thrown by ValidateRequest also
        /// becomes a failure response. The response carries the request's RequestId so the client
        /// can match replies.
        /// </summary>
        public AlarmUnitInputResponse GetUnitsInputsByAlarmArea(UnitInputRequest request)
        {
            AlarmUnitInputResponse response = new AlarmUnitInputResponse(request.RequestId);
            try
            {

                if (!this.ValidateRequest(request, response, ValidateProperties.All))
                {
                    return response;
                }
                // The facade receives both query ids from the request and returns alarm sections,
                // which are mapped to transfer objects.
                List<AlarmSection> alarmSections = _alarmFacade.GetAlarmUnitInputPhysical(_rcardSystemDao.RaSystemConnection, request.QueryId, request.QueryIdTwo);
                response.AlarmSections = ServiceDtoMapper.ToDataTransferObjects(alarmSections);
                return response;
            }
            catch (Exception e)
            {
                // Unlike the admin bin operations, the value returned by CreateFailureResponse is
                // returned directly.
                return CreateFailureResponse(response, e);
            }
        }

        /// <summary>
        /// Event handler that copies every field of the alarm event into one callback call to the
        /// client.
        /// </summary>
        private void Rcard5000AlarmAdded(object sender, AlarmEventArgs e)
        {
            try
            {
                _rcardServiceCallback.AlarmRaised(e.DomainId, e.UnitId, e.Timestamp,
                                                  e.AlarmText, e.AlarmOptions,
                                                  e.AlarmState, e.AlarmType,
                                                  e.Id, e.Param1, e.Param2, e.Param3, e.ParamEx, e.TextParam);
            }
            catch (Exception ex)
            {
                // An exception from the callback, for example a faulted duplex channel, is logged
                // and swallowed so it does not propagate back to the code that raised the event.
                _log.Error("AlarmRaised(): " + ex);
            }
        }

        /// <summary>
        /// Forwards alarm-area state changes to the client callback, with the same log-and-swallow
        /// handling as the alarm handler.
        /// </summary>
        private void Rcard5000AlarmAreaEventAdded(object sender, ZoneEventArgs e)
        {
            try
            {
                _rcardServiceCallback.AlarmAreaRaised(e.ZoneNumber, e.AlarmAreaState, e.AlarmStateParams, e.ArmingError,
                                                      e.DepZoneNr, e.AlarmOnOptions);
            }
            catch (Exception ex)
            {
                _log.Error("AlarmAreaRaised(): " + ex);
            }
        }

        /// <summary>
        /// Returns every attendance area from the facade as transfer objects, tagged with the
        /// request's RequestId; validation is inside the try.
        /// </summary>
        public AttendanceAreaResponse GetAttendanceAreas(AttendanceAreaRequest request)
        {
            AttendanceAreaResponse response = new AttendanceAreaResponse(request.RequestId);
            try
            {
                if (!this.ValidateRequest(request, response, ValidateProperties.All))
                {
                    return response;
                }

                List<AttendanceArea> attendanceAreas = _attendanceAreaFacade.GetAttendanceAreas(_rcardSystemDao.RaSystemConnection);
                response.AttendanceAreas = ServiceDtoMapper.ToDataTransferObjects(attendanceAreas);
                return response;
            }
            catch (Exception e)
            {
                return CreateFailureResponse(response, e);
            }
        }

        /// <summary>
        /// Forwards the attendance event's counters and flags to the client callback in the order
        /// the callback signature expects.
        /// </summary>
        private void Rcard5000OnAttendanceEventAdded(object sender, AttendanceEventArgs aea)
        {
            try
            {
                _rcardServiceCallback.AttendanceEventRaised(aea.MoveZoneNumber, aea.BtLevelNotZero, aea.BtLevelHigh,
                                                            aea.BtMaxStayTimeAlarm, aea.BtStoppedCount, aea.BtStoppedAntiPassback,
                                                            aea.DwCount, aea.DwTotalInCount, aea.BstrZeroTime);
            }
            catch (Exception ex)
            {
                _log.Error("AttendanceEventRaised(): " + ex);
            }
        }

        /// <summary>
        /// Reads the attendance revision from the event buffer DAO cached for this session's
        /// operator token rather than from _eventBufferDao.
        /// </summary>
        public DefaultResponse GetAttendanceRevision(DefaultRequest request)
        {
            DefaultResponse response = new DefaultResponse(request.RequestId);
            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                // Callers that are not web applications get an explanatory text in Data instead of
                // a failure response.
                if (M5ApplicationId.IsWebApp(request.ApplicationId))
                {
                    // A null _operatorAccessToken makes ContainsKey throw ArgumentNullException,
                    // which ends in the catch as a failure response.
                    if (CachedConnections.ContainsKey(_operatorAccessToken))
                    {
                        response.Data = CachedConnections[_operatorAccessToken].EventBufferDao.GetAttendanceRevision();
                    }
                    else
                    {
                        // A missing token is reported only through Data; the response is not
                        // marked as failed here.
                        response.Data = "No access token found!";
                    }
                }
                else
                {
                    response.Data = "Can only be called from web.";
                }
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }

        /// <summary>
        /// The type argument is a type name resolved at run time. The DefaultDao method found by
        /// reflection runs generically over that type, so one service operation can page through
        /// any entity type.
        /// </summary>
        public DefaultResponse ReadMany(DefaultRequest request, string type)
        {
            DefaultResponse response = new DefaultResponse(request.RequestId);
            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                Type dataType = GeneralHelper.GetType(type);
                // The parameter list selects the overload taking connection, expression string,
                // include list, start row, page size, order-by column and a descending flag. If no
                // method matches, GetMethod yields null and the next line throws into the catch.
                MethodInfo genericMethod = GeneralHelper.GetType(_defaultDao.GetType().FullName).GetMethod("ReadMany", new Type[] { typeof(IRaSystemConnection), typeof(string), typeof(IEnumerable<string>), typeof(int), typeof(int), typeof(string), typeof(bool) });
                MethodInfo closedMethod = genericMethod.MakeGenericMethod(dataType);

                // The expression and the includes come from the Data of the named request
                // parameters; a missing parameter map, key or entry gives null rather than an
                // error.
                object expression = request.Parameters != null && request.Parameters.ContainsKey("expression") && request.Parameters["expression"] != null ? request.Parameters["expression"].Data : null;
                object includes = request.Parameters != null && request.Parameters.ContainsKey("includes") && request.Parameters["includes"] != null ? request.Parameters["includes"].Data : null;

                // Arguments are passed positionally in the order of the signature looked up above.
                // An exception raised inside the DAO arrives wrapped in TargetInvocationException,
                // so the failure response carries that wrapper.
                var result = closedMethod.Invoke(_defaultDao, new[] { _rcardSystemDao.RaSystemConnection, expression, includes, request.StartRow, request.PageSize, request.OrderBy, request.OrderByDescending }) as IEnumerable;
                // A result that is not enumerable becomes null through as and throws here; an
                // element that is not a DbBase makes Cast throw InvalidCastException, and ToList
                // forces both checks before the response is returned.
                response.EntityObjects = result.Cast<DbBase>().ToList();
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }


        /// <summary>
        /// Single-entity variant of ReadMany: no paging or ordering, and the method found takes
        /// only connection, expression and includes.
        /// </summary>
        public DefaultResponse Read(DefaultRequest request, string type)
        {
            DefaultResponse response = new DefaultResponse(request.RequestId);
            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                Type dataType = GeneralHelper.GetType(type);
                MethodInfo genericMethod = GeneralHelper.GetType(_defaultDao.GetType().FullName).GetMethod("Read", new Type[] { typeof(IRaSystemConnection), typeof(string), typeof(IEnumerable<string>) });
                MethodInfo closedMethod = genericMethod.MakeGenericMethod(dataType);

                object expression = request.Parameters != null && request.Parameters.ContainsKey("expression") && request.Parameters["expression"] != null ? request.Parameters["expression"].Data : null;
                object includes = request.Parameters != null && request.Parameters.ContainsKey("includes") && request.Parameters["includes"] != null ? request.Parameters["includes"].Data : null;

                var result = closedMethod.Invoke(_defaultDao,  new[] { _rcardSystemDao.RaSystemConnection, expression, includes });
                // The single result is wrapped in a one-element list so the response shape matches
                // ReadMany and Select; a null result gives a list holding one null entry.
                response.EntityObjects = new List<DbBase>{(DbBase)result};
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }


        /// <summary>
        /// Like ReadMany but the reflected Select overload has no descending flag, so
        /// request.OrderByDescending is not passed on.
        /// </summary>
        public DefaultResponse Select(DefaultRequest request, string type)
        {
            DefaultResponse response = new DefaultResponse(request.RequestId);
            if (!this.ValidateRequest(request, response, ValidateProperties.All))
            {
                return response;
            }
            try
            {
                Type dataType = GeneralHelper.GetType(type);
                MethodInfo genericMethod = GeneralHelper.GetType(_defaultDao.GetType().FullName).GetMethod("Select", new Type[] { typeof(IRaSystemConnection), typeof(string), typeof(IEnumerable<string>), typeof(int), typeof(int), typeof(string) });
                MethodInfo closedMethod = genericMethod.MakeGenericMethod(dataType);

                object expression = request.Parameters != null && request.Parameters.ContainsKey("expression") && request.Parameters["expression"] != null ? request.Parameters["expression"].Data : null;
                object includes = request.Parameters != null && request.Parameters.ContainsKey("includes") && request.Parameters["includes"] != null ? request.Parameters["includes"].Data : null;

                // Six arguments in signature order; for example StartRow 20, PageSize 10 and
                // OrderBy "Name" are handed to the DAO exactly as received.
                var result = closedMethod.Invoke(_defaultDao, new[]{ _rcardSystemDao.RaSystemConnection, expression, includes, request.StartRow, request.PageSize, request.OrderBy}) as IEnumerable;
                // Results are cast to DbBase and materialised, with the same failure cases as in
                // ReadMany.
                response.EntityObjects = result.Cast<DbBase>().ToList();
            }
            catch (Exception e)
            {
                CreateFailureResponse(response, e);
            }

            return response;
        }
    }
}
