/*
 * Reads and writes alarm system records through the shared repository and addresses each stored
 * procedure by a name kept in a constant. ReadById, ReadByDomainId and the connection lookup fetch
 * AlarmSystemBase rows by a single integer key, while Read and Create use the ordered all-systems
 * procedure. AlarmSystemConverter turns rows into business objects and back.
 * ReadAccessLevelNamesById also unpacks access level names from a row's configuration options into
 * one delimited string. Create and Update write values the database assigned back into the passed
 * object and return it.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.Converters;
using DaldaLia.M5.RaServerDataAccess.DataAccessExceptions;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;
using DaldaLia.M5.LoggingContract;
using System.Linq;

namespace DaldaLia.M5.RaServerDataAccess
{
    public class AlarmSystemDao : IAlarmSystemDao
    {
        /// <summary>
        /// Read and Create use the first name; SpGetByIndex serves ReadById, Update and both Delete
        /// overloads.
        /// </summary>
        private const string SpGetAllAlarmSystems = "SP_43_Get_All_Order_Domain_Connection";
        private const string SpGetAllAlarmSystemsByDomain = "SP_43_Get_By_Domain";
        private const string SpGetByIndex = "SP_43_Get_By_Index";
        private const string SpGetByConNumber = "SP_43_Get_By_Connection";

        private readonly IRepository _repository;
        private readonly ILogger _log;


        public AlarmSystemDao(ILogger log, IRepository repository)
        {
            _log = log;

            _repository = repository;            
        }

        #region Implement IAlarmSystemDao


        public AlarmSystem ReadById(IRaSystemConnection connection, int alarmSystemId)
        {
            var lists = AlarmSystemConverter.ToBusiness(_repository.ReadObjectsById<AlarmSystemBase>(connection, SpGetByIndex, alarmSystemId));

            // Both an empty result and more than one row return null.
            if (lists.Count != 1)
            {
                return null;
            }

            return lists[0];
        }




        /// <summary>
        /// conNumber goes to the by-connection procedure, so it selects a system by its connection
        /// number and not by the system's own id.
        /// </summary>
        public string ReadAccessLevelNamesById(IRaSystemConnection connection, int conNumber)
        {
            string result = "";

            List<AlarmSystemBase> resultValues = _repository.ReadObjectsById<AlarmSystemBase>(connection, SpGetByConNumber, conNumber);

            // Any row count other than one returns the empty string, the same result as a system
            // with no access level names.
            if (resultValues.Count == 1)
            {
                ConfigurationOptionList list = resultValues[0].Options;
                // Reads keys accesslevelname[0] through accesslevelname[7]; invariant culture
                // keeps the index digits the same in every culture.
                for (int accessLevelCounter = 0; accessLevelCounter < 8; accessLevelCounter++)
                {
                    // The separator goes before every name except the first, so one matched row
                    // always yields seven ¤ characters: names A and B at indexes 0 and 1, with the
                    // rest empty, give A¤B¤¤¤¤¤¤.
                    if (accessLevelCounter > 0)
                    {
                        result += "¤";
                    }

                    // A null from FindValue is absorbed by ?. and appends nothing, so after
                    // splitting on ¤, position i still belongs to level i.
                    result += list.FindValue("accesslevelname[" + accessLevelCounter.ToString(CultureInfo.InvariantCulture) + "]", "")?.ToString();
                }
            }

            return result;
        }




        public List<AlarmSystem> Read(IRaSystemConnection connection)
        {
            return AlarmSystemConverter.ToBusiness(_repository.ReadObjects<AlarmSystemBase>(connection, SpGetAllAlarmSystems));
        }


        public List<AlarmSystem> ReadByDomainId(IRaSystemConnection connection, int domainId)
        {

            return AlarmSystemConverter.ToBusiness(_repository.ReadObjectsById<AlarmSystemBase>(connection, SpGetAllAlarmSystemsByDomain, domainId).ToList());
        }


        public AlarmSystem Update(IRaSystemConnection connection, AlarmSystem alarmSystem) 
        {
            // The update is keyed by alarmSystem.Id, and only the returned RaStamp is copied back.
            AlarmSystemBase updatedObject = _repository.UpdateObject(connection, SpGetByIndex, AlarmSystemConverter.ToBase(alarmSystem), alarmSystem.Id);

            alarmSystem.ChangedTimeStamp = updatedObject.RaStamp;

            return alarmSystem;
        }


        public void Delete(IRaSystemConnection connection, int alarmSystem)
        {
            _repository.DeleteObjectById(connection, SpGetByIndex, alarmSystem);
        }


        public AlarmSystem Create(IRaSystemConnection connection, AlarmSystem alarmSystem)
        {
           AlarmSystemBase createdObject = _repository.CreateObject(connection, SpGetAllAlarmSystems, AlarmSystemConverter.ToBase(alarmSystem));

            // The new Id comes from the created record's PkNumber and overwrites any value the
            // caller set.
            alarmSystem.Id = createdObject.PkNumber;
            alarmSystem.ChangedTimeStamp = createdObject.RaStamp;

            return alarmSystem;
        }



        public void Delete(IRaSystemConnection connection, AlarmSystem alarmSystem)
        {
            // Calls the repository directly with the object's Id, which has the same effect as the
            // integer overload.
            _repository.DeleteObjectById(connection, SpGetByIndex, alarmSystem.Id);
        }
        
        #endregion
    }
}
