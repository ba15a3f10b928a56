/*
 * Wraps a RaCli connection for one operator. On construction, unless told not to, it reads from
 * the connection the operator's name, id, system name, security-group bitmap, per-table
 * permissions and menu-access flags. Each public operation first checks IsConnected, and returns
 * early or logs when the check fails. The class also forwards database change messages to RaCli as
 * a ¤-separated key=value string, returns the connection string without its Provider part, and
 * throttles progress reports to the DAO to about one every 250 ms.
 */
using Mono.Options;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DaldaLia.M5.RaServerDataAccess
{
    public class RaSystemConnection : IRaSystemConnection
    {
        public string UserName { get { return _userName; } }
        public int OperatorId { get; private set; }
        public string SystemName { get; private set; }
        public bool CanSeeEvents { get; private set; }
        public bool CanSeeAlarms { get; private set; }
        public bool CanSeeSystem { get; private set; }
        public bool CanUseRControl { get; private set; }
        public bool CanSeeUsers { get; private set; }
        public bool CanSeeMessages { get; private set; }
        public bool CanSeeBookings { get; private set; }

        public bool ShowDebugMessages { get; set; }

        public ILogger Logger { get; set; }

        public byte[] MySecurityGroups { get; private set; }
        public Dictionary<int, Permission> MyTableSecurityRights { get; private set; }

        public ILanguageService LanguageService { get; private set; }

        /// <summary>
        /// Each read makes a GetSystemTime round trip to the server, and any exception from it
        /// counts as disconnected, so callers pay for this check on every use.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (RaCliConnection == null) return false;
                try { RaCliConnection.GetSystemTime();  }
                catch (Exception) { return false; }
                return true;
            }
        }

        #region Private members

        private string _userName;
        /// <summary>
        /// Tick count of the last progress report passed on to the DAO; 0 means the next report is
        /// sent at once.
        /// </summary>
        private int _progressLastUpdated = 0;

        /// <summary>
        /// 32 bytes give 256 bits, enough for group ids 1 to 255 in CreateSecurityBytes.
        /// </summary>
        private int _securitybyteslen = 32;

        #endregion

        public RACLILib.RaCliConnection RaCliConnection { get; private set; }
        public IRcardSystemDao RcardSystemDao { get; private set; }
        /// <summary>
        /// The connection must be assigned before InitRaCliData runs, because that method reads it.
        /// CanSeeUsers, CanSeeMessages and CanSeeBookings keep their default false until
        /// InitRaCliData sets them.
        /// </summary>
        internal RaSystemConnection(IRcardSystemDao rcardSystemDao, RACLILib.RaCliConnection connection, ILanguageService languageService, bool initRaCliData = true)
		{
            RcardSystemDao = rcardSystemDao; 
            RaCliConnection = connection;
            LanguageService = languageService;

            ShowDebugMessages = false;

            OperatorId = -1;
            SystemName = "?";
            CanSeeSystem = CanUseRControl = CanSeeEvents = CanSeeAlarms = false;
            _userName = "";

            if (initRaCliData) InitRaCliData();
        }

        /// <summary>
        /// The third argument is a bool, so this resolves to the public constructor below and not
        /// the internal one. The DAO is null, so OnServerProgressInfo reports nothing.
        /// </summary>
        public RaSystemConnection(RACLILib.RaCliConnection connection, bool initRaCliData = true) : this((IRcardSystemDao)null, connection, initRaCliData) { }

        /// <summary>
        /// LanguageService is not set here and stays null.
        /// </summary>
        public RaSystemConnection(IRcardSystemDao rcardSystemDao, RACLILib.RaCliConnection connection, bool initRaCliData = true)
        {
            RcardSystemDao = rcardSystemDao;
            RaCliConnection = connection;
            OperatorId = -1;
            SystemName = "?";
            ShowDebugMessages = false;
            CanSeeEvents = CanSeeAlarms = CanSeeSystem = false;
            _userName = "";

            if (initRaCliData) InitRaCliData();
        }
        
        /// <summary>
        /// Public so that a caller who passed initRaCliData false can run it later. When
        /// disconnected it returns before creating anything, leaving MySecurityGroups and
        /// MyTableSecurityRights null.
        /// </summary>
        public void InitRaCliData()
        {
            if (!IsConnected) return;

            object groups = new object();
            object rights = new object();

            // Recreated on each call so that running this method again does not fail on duplicate
            // keys in Add.
            MyTableSecurityRights = new Dictionary<int, Permission>();

            _userName = RaCliConnection.UserName;

            dynamic administrator = RaCliConnection.GetRaAdministratorObject();
            OperatorId = (int)administrator.Number; //operator primary key

            RaCliConnection.GetMySecurityGroups(ref groups); //security groups       
            MySecurityGroups = CreateSecurityBytes((object[])groups);

            // The null-indexed value holds ¤-separated settings. For "A=1¤SystemName=Main" this
            // yields "Main". SingleOrDefault throws if two entries start with "SystemName", and
            // only the text up to the next '=' is kept.
            string sysName = ((RACLILib.IRaCliConnection)RaCliConnection)[null].Split('¤').SingleOrDefault(x => x.StartsWith("SystemName"));
            if (sysName != null) SystemName = sysName.Split('=')[1];

            string rName;
            ((RACLILib.IRaCliConnection)RaCliConnection).GetPermissions(ref rights, out rName); //rights for tables                 
            object[] permlist = (object[])rights;          
            // Table numbers are 1-based: element 0 becomes key 1. Null or unparsable entries
            // become Permission(0).
            for (int i = 0; i < permlist.Length; i++)
            {
                ulong x = 0;
                ulong.TryParse((permlist[i]?.ToString() ?? ""), out x);
                MyTableSecurityRights.Add(i+1, new Permission(x));
            }

            //Check for access
            dynamic admin = RaCliConnection.GetRaAdministratorObject();
            // Each flag is a separate menu-access check against the operator's security groups,
            // fetched through a fresh administrator object.
            CanSeeEvents   = admin.RaSecurityGroups.CheckMenuAccess(RACLILib.RaMenus.RAMENU_EVENTS);
            CanSeeAlarms   = admin.RaSecurityGroups.CheckMenuAccess(RACLILib.RaMenus.RAMENU_ALARMS);
            CanSeeSystem   = admin.RaSecurityGroups.CheckMenuAccess(RACLILib.RaMenus.RAMENU_SYSUNITS);
            CanUseRControl = admin.RaSecurityGroups.CheckMenuAccess(RACLILib.RaMenus.RAMENU_INDICATION);
            CanSeeUsers    = admin.RaSecurityGroups.CheckMenuAccess(RACLILib.RaMenus.RAMENU_USERS);
            CanSeeMessages = admin.RaSecurityGroups.CheckMenuAccess(RACLILib.RaMenus.RAMENU_ELS_DOCUMENTS);
            CanSeeBookings = admin.RaSecurityGroups.CheckMenuAccess(RACLILib.RaMenus.RAMENU_RESERVATIONS);
        }


        public string GetDbConnectionString()
        {
            if (!IsConnected) return "";
            string cString;
            RaCliConnection.GetConnectionString(out cString);

            // Drops every segment containing "Provider=" (case-insensitive) and re-appends ';' to
            // each remaining one. "Provider=P;Data Source=x;Initial Catalog=y;" becomes "Data
            // Source=x;Initial Catalog=y;;", which the next line trims to a single trailing ';'.
            string c = cString.Split(';').Where(cStr => cStr.IndexOf("Provider=", StringComparison.OrdinalIgnoreCase) == -1).Aggregate("", (current, cStr) => current + (cStr + ";"));
            if (c.EndsWith(";;")) c = c.Substring(0, c.Length - 1);
            return c;
        }


        /// <summary>
        /// When disconnected the message is logged as lost and not queued. Debug output goes to
        /// Logger when set, otherwise to the console.
        /// </summary>
        public void SignalDbChanges(M5DbMessage msg)
        {
            if (!IsConnected)
            {
                if (Logger != null)
                {
                    Logger.Info("Not connected to RaCli!");
                }
                else
                {
                    System.Console.WriteLine("Not connected to RaCli!");
                }
                return;
            }
            // M5 wants to know what has changed, so the changes are translated to a M5 string
            RaCliConnection.SignalDbChanges(msg.SystemName, msg.OperatorPrimaryKey, msg.TableNr, msg.PostPrimaryKey, (int)msg.Event, CreateChangeString(msg));
            if (ShowDebugMessages)
            {
                string dbgMsg = "# MSG: " + msg.Event.ToString() + "\t\tPostId: " + msg.PostPrimaryKey.ToString() + "\tTableNr: " + msg.TableNr.ToString() + "\tSystem: " + msg.SystemName + "\tOperator: " + msg.OperatorPrimaryKey;

                if (Logger != null)
                {
                    Logger.Info(dbgMsg);
                }
                else
                {
                    System.Console.WriteLine(dbgMsg);
                }

                // Changes is cast to a dictionary here and in CreateChangeString. Null values
                // print as empty text.
                var dbgStr = ((Dictionary<string, object>)msg.Changes).Select(change => "\t* " + change.Key + ": " + change.Value?.ToString());
                foreach (var str in dbgStr)
                {
                    if (Logger != null)
                    {
                        Logger.Info(str);
                    }
                    else
                    {
                        System.Console.WriteLine(str);
                    }
                }
            }
        }

        public void OnServerProgressInfo(int id, int progessValue, int progressMax)
        {
            // A report goes out if it is the first, the final one (value equals max), or at least
            // 250 ms after the last. Sent at tick 1000, a report at 1100 is skipped and one at
            // 1250 is sent.
            if (_progressLastUpdated == 0 || progessValue == progressMax || (Environment.TickCount - _progressLastUpdated) >= 250)
            {
                this.RcardSystemDao?.OnServerWorkInfoEvent(id, (int)M5DbMessage.EventType.WorkProgress, 0, progessValue, progressMax, 0, 0, "");
                // Resetting to 0 on completion lets the first report of the next run through
                // immediately.
                _progressLastUpdated = (progessValue == progressMax) ? 0 : Environment.TickCount;
            }
        }
    
        /// <summary>
        /// {"Name":"A","Age":3} gives "Name=A¤Age=3¤", trailing separator included, in the
        /// dictionary's enumeration order.
        /// </summary>
        private string CreateChangeString(M5DbMessage msg)
        {
            var changes = (Dictionary<string, object>)msg.Changes;
            return changes.Keys.Aggregate("", (current, cKey) => current + (cKey + "=" + changes[cKey]?.ToString() + "¤"));
        }

        /// <summary>
        /// Group n sets bit (n-1)%8 of byte (n-1)/8. Group 10 sets bit 1 of bytes[1], value 2.
        /// </summary>
        private byte[] CreateSecurityBytes(IEnumerable<object> groups)
        {
            byte[] bytes = new byte[_securitybyteslen];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = 0;
            }

            //make string byte[] and check the bit at index
            foreach (object group in groups)
            {             
                byte groupId = 0;
                // The id is the text before the first comma. Text that does not parse, including
                // values above 255, leaves 0 and the group is ignored.
                byte.TryParse(((String)group).Split(',')[0], out groupId);

                if (groupId != 0)
                {
                    int idx = ((int)groupId - 1) / 8;
                    int bit = ((int)groupId - 1) % 8;
                    bytes[idx] = (byte)(bytes[idx] | ((int)Math.Pow(2, bit)));                   
                }
            }
            return bytes;
        }

    }
}
