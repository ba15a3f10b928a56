/*
 * Wraps one RACLILib connection and turns server records into the report's model objects. Logon
 * must run first: it creates the connection, and every read method passes that connection to a new
 * worker built over a new Repository. Logoff closes the connection and clears it.
 * GetAllAttendanceAreasWithAttendees loads all areas, drops those that no list configuration
 * prints, and only then fetches attendees. Single-record lookups take the first row a worker
 * returns. When no row exists, they return null, a placeholder model or an empty-named model,
 * depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using RACLILib;
using DaldaLia.M5.AttendanceListsPrinter.Configuration;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess.DbClasses;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess.Workers;
using DaldaLia.M5.AttendanceListsPrinter.Model;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess
{
    internal partial class RaServerDataAccess
    {
        /// <summary>
        /// Passed as the event-type argument to Open in Logon.
        /// </summary>
        private const RaEventType LogonEventTypes = (RaEventType)115;

        /// <summary>
        /// Set by Logon and cleared by Logoff; every read method hands this instance to its worker,
        /// so reads need a prior Logon.
        /// </summary>
        public RaCliConnection RaCliConnection { get; private set; }
        public ILogger Logger { get; private set; }

        public RaServerDataAccess(ILogger logger)
        {
            Logger = logger;
        }

        /// <summary>
        /// Creates a new connection object on each call, then opens it with the configured system
        /// name, address and credentials. A COMException is logged, the process exit code is set,
        /// and a plain Exception replaces it. Exceptions of other types pass through unchanged and
        /// leave the exit code as it was.
        /// </summary>
        public void Logon(ServerConfiguration serverConfig)
        {
            RaCliConnection = new RaCliConnection();

            try
            {
                Logger.Debug($"Server logon to '{serverConfig.SystemName}'");
                RaCliConnection.Open(LogonEventTypes, serverConfig.SystemName, serverConfig.IPAddress,
                    serverConfig.UserName, serverConfig.Password, 64);
            }
            catch (COMException e)
            {
                Logger.Error(e);
                // Only this one COM error code is reported as an unreachable server or unknown
                // system.
                if (e.ErrorCode == -1610346479)
                {
                    Environment.ExitCode = (int)ExitCode.ServerNotFound;
                    throw new Exception("The specified server could not be reached or the specified system doesn't exist in the server");
                }
                else
                {
                    // All remaining COM errors are reported as a credentials failure.
                    Environment.ExitCode = (int)ExitCode.ServerLogonFailure;
                    throw new Exception("Invalid user name or password");

                }

            }
        }

        /// <summary>
        /// With no connection, the null-conditional call skips Close. After a successful Close the
        /// property is cleared, so a later Logon starts fresh. A COMException from Close is logged
        /// and rethrown with its stack intact, and in that case the property is not cleared.
        /// </summary>
        public void Logoff()
        {
            try
            {
                Logger.Debug("Server logoff");
                RaCliConnection?.Close();
                RaCliConnection = null;
            }
            catch (COMException e)
            {
                Logger.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Filtering runs before GetAttendeesInAreas, so attendees are fetched only for areas that
        /// some report prints. The returned list may be empty, and in that case attendee loading is
        /// skipped.
        /// </summary>
        internal List<AttendanceAreaModel> GetAllAttendanceAreasWithAttendees(
            XmlConfiguration xmlConfiguration)
        {

            var areas = GetAllAttendanceAreas();
            RemoveUnusedAreas(areas, xmlConfiguration);
            if (areas.Count > 0)
            {
                GetAttendeesInAreas(areas);
            }
            else
            {
                Logger.Debug("No attendance areas to use in report");
            }
            return areas;
        }

        /// <summary>
        /// Reads every area row through a worker and maps each row to a model holding only its key
        /// and name. Areas are logged in the order the worker returns them.
        /// </summary>
        internal List<AttendanceAreaModel> GetAllAttendanceAreas()
        {
            var worker = new AttendanceAreaWorker(new Repository());
            var areas = worker.ReadAllAttendanceAreas(RaCliConnection);

            var areaModelList = new List<AttendanceAreaModel>();
            Logger.Debug($"{areas.Count} attendance areas found in the database");

            foreach (var area in areas)
            {
                var areaModel = ToAttendanceAreaModel(area);
                areaModelList.Add(areaModel);
                Logger.Debug($"  + Area '{areaModel.Name}' loaded");
            }

            return areaModelList;
        }

        /// <summary>
        /// Removes in place every area that no list configuration wants. An area stays when at
        /// least one configuration either prints all areas or has an area filter whose allowed
        /// values contain the area's name. Example: one configuration filters on "Lobby" and none
        /// prints all; area "Lobby" stays, and "Garage" is removed and logged. With zero
        /// configurations, every area is removed.
        /// </summary>
        internal void RemoveUnusedAreas(List<AttendanceAreaModel> areas, XmlConfiguration xmlConfiguration)
        {
            bool IsAreaUnused(AttendanceAreaModel area)
            {
                foreach (var listConfiguration in xmlConfiguration.ListConfigurations)
                {
                    var areaFilter = listConfiguration.Table.GetAttendanceAreaFilter();
                    // A configuration without an area filter keeps an area only if it prints all
                    // areas.
                    bool areaFilterContainsArea = (areaFilter != null && areaFilter.AllowedValues.Contains(area.Name));
                    if (listConfiguration.Table.IsPrintAllAreas || areaFilterContainsArea)
                    {
                        return false;
                    }
                }
                Logger.Debug($"  - Area {area.Name} was removed as it is not used by any report");
                return true;
            }
            areas.RemoveAll(IsAreaUnused);
        }

        /// <summary>
        /// A card whose user key is null or 0 counts as a visitor card.
        /// </summary>
        private static bool IsVisitor(CardModel card)
        {
            return card.UserId == null || card.UserId == 0;
        }

        /// <summary>
        /// Returns null when no unit matches the key; otherwise maps the first row.
        /// </summary>
        private UnitModel GetUnit(int unitId)
        {
            var worker = new UnitWorker(new Repository());
            var units = worker.ReadUnitById(RaCliConnection, unitId);
            if (units.Count == 0)
            {
                return null;
            }
            return ToModelObject(units[0]);
        }

        private static UnitModel ToModelObject(Unit unit)
        {
            return new UnitModel()
            {
                UnitId = unit.PkUnitNumber,
                Name = unit.Name
            };
        }

        /// <summary>
        /// Returns null when the worker finds no event for the card; otherwise maps the first
        /// returned row.
        /// </summary>
        private EventModel GetLastEventForCard(int cardId)
        {
            var worker = new SystemEventWorker(new Repository());
            var events = worker.ReadLastEventByCardId(RaCliConnection, cardId);
            if (events.Count == 0)
            {
                return null;
            }
            return ToModelObject(events[0]);
        }

        /// <summary>
        /// An event with no unit gets UnitId 0. The event time text is parsed by RaServerDateTime,
        /// which throws if the text doesn't match its pattern.
        /// </summary>
        private static EventModel ToModelObject(SystemEvent systemEvent)
        {
            var unit = systemEvent.Unit ?? 0;
            return new EventModel() { EventId = systemEvent.Number, TimeStamp = RaServerDateTime.ToDateTime(systemEvent.EventTime), UnitId = unit };
        }


        private static AttendanceAreaModel ToAttendanceAreaModel(AttendanceArea area)
        {

            return new AttendanceAreaModel()
            {
                Id = area.PkAttendanceArea,
                Name = area.Name
            };
        }

        /// <summary>
        /// A missing user yields a placeholder whose first and last names are a deleted-user
        /// marker, so report cells still show text. Department and group are looked up only for
        /// non-zero foreign keys. A key that finds no row leaves its property null, because both
        /// lookups return null then.
        /// </summary>
        internal UserModel GetUser(int userId)
        {
            var worker = new UserWorker(new Repository());
            var users = worker.ReadUsersById(RaCliConnection, userId);
            if (users.Count == 0)
            {
                return new UserModel()
                {
                    FirstName = "[Deleted user]",
                    LastName = "[Deleted user]"
                };
            }
            var userModel = ToModelObject(users[0]);
            if (users[0].FkDepartment != 0)
            {
                userModel.Department = GetDepartment(users[0].FkDepartment);
            }
            if (users[0].FkUserGroup != 0)
            {
                userModel.Group = GetUserGroup(users[0].FkUserGroup);
            }
            return userModel;
        }

        /// <summary>
        /// Same pattern as GetUser, for visitors: a placeholder when the row is missing. Company
        /// and category are looked up only when their nullable keys are present and non-zero.
        /// Unlike the user lookups, GetCompany and GetVisitorCategory return an empty-named model
        /// when nothing matches, not null.
        /// </summary>
        internal VisitorModel GetVisitor(int visitorId)
        {
            var worker = new VisitorWorker(new Repository());
            var visitors = worker.ReadVisitorsById(RaCliConnection, visitorId);
            if (visitors.Count == 0)
            {
                return new VisitorModel() { FirstName = "[Deleted visitor]", LastName = "[Deleted visitor]" };
            }
            var visitorModel = ToModelObject(visitors[0]);
            if (visitors[0].Company != null && visitors[0].Company != 0)
            {
                visitorModel.Company = GetCompany((int)visitors[0].Company);
            }
            if (visitors[0].VisitorCategory != null && visitors[0].VisitorCategory != 0)
            {
                visitorModel.VisitorCategory = GetVisitorCategory((int)visitors[0].VisitorCategory);
            }
            return visitorModel;
        }

        private UserGroupModel GetUserGroup(int userGroupId)
        {
            var worker = new UserGroupWorker(new Repository());
            var userGroups = worker.ReadUserGroupById(RaCliConnection, userGroupId);
            if (userGroups.Count == 0)
            {
                return null;
            }
            return new UserGroupModel() { Id = userGroups[0].PkGroupNumber, Name = userGroups[0].GroupName };
        }

        /// <summary>
        /// Tries the card read first and falls back to the visitor-card read only when the first
        /// read returns nothing. When both reads are empty, a CardModel with every property null is
        /// returned, which IsVisitor treats as a visitor because UserId is null.
        /// </summary>
        internal CardModel GetCard(int cardId)
        {
            var worker = new CardWorker(new Repository());
            var cards = worker.ReadCardById(RaCliConnection, cardId);
            if (cards.Count == 0)
            {
                cards = worker.ReadVisitorCardById(RaCliConnection, cardId);
            }

            if (cards.Count == 0)
            {
                return new CardModel();
            }

            return new CardModel()
            {
                Name = cards[0].Name,
                Identity = cards[0].CardIdentity,
                VisitorId = cards[0].FkVisitor,
                UserId = cards[0].FkUserNumber
            };
        }

        /// <summary>
        /// Copies user fields one to one, except the phones: Phone1 goes to Fax, Phone2 to
        /// PhoneHome and Phone3 to PhoneMobile. AttendeeModel reverses this when it reads the Phone
        /// columns.
        /// </summary>
        private static UserModel ToModelObject(User user)
        {
            return new UserModel()
            {
                FirstName = user.FirstName,
                LastName = user.LastName,
                EmploymentNumber = user.EmploymentNumber,
                EmploymentText = user.EmploymentText,
                Id = user.PkUserNumber,
                PhoneInternalNumber = user.PhoneConnectionNumber,
                PhoneInternalText = user.PhoneConnectionText,
                PhoneHome = user.Phone2,
                PhoneMobile = user.Phone3,
                MailingAddress = user.Address,
                PostalCode = user.PostalCode,
                City = user.City,
                Fax = user.Phone1,
                EmailAddress = user.Email
            };
        }

        private static VisitorModel ToModelObject(Visitor visitor)
        {
            return new VisitorModel()
            {
                Id = visitor.PkVisitor,
                FirstName = visitor.FirstName,
                LastName = visitor.LastName,
                Comment = visitor.Comment
            };
        }


        /// <summary>
        /// Returns null when not found; the model's Id is the requested key, not a value read from
        /// the row.
        /// </summary>
        internal DepartmentModel GetDepartment(int departmentId)
        {
            var worker = new DepartmentWorker(new Repository());
            var departments = worker.ReadDepartmentsById(RaCliConnection, departmentId);
            if (departments.Count == 0)
            {
                return null;
            }
            return new DepartmentModel() { Id = departmentId, Name = departments[0].DepartmentName };
        }

        /// <summary>
        /// An unknown company yields Id 0 and an empty name, not null.
        /// </summary>
        internal CompanyModel GetCompany(int companyId)
        {
            var worker = new CompanyWorker(new Repository());
            var companies = worker.ReadCompanyById(RaCliConnection, companyId);
            if (companies.Count == 0)
            {
                return new CompanyModel() {Name = ""};
            }
            return new CompanyModel() { Id = companies[0].PkCompany, Name = companies[0].CompanyName };
        }

        /// <summary>
        /// An unknown category yields Id 0 and an empty name, not null.
        /// </summary>
        internal VisitorCategoryModel GetVisitorCategory(int visitorCategoryId)
        {
            var worker = new VisitorCategoryWorker(new Repository());
            var visitorCategories = worker.ReadVisitorCategoryById(RaCliConnection, visitorCategoryId);
            if (visitorCategories.Count == 0)
            {
                return new VisitorCategoryModel() { Name = "" };
            }
            return new VisitorCategoryModel() { Id = visitorCategories[0].PkVisitorCategory, Name = visitorCategories[0].VisitorCategoryName };
        }
    }
}
