using System;
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.Converters;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.QueryClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;
using static SystemResources.Unit;

namespace DaldaLia.M5.RaServerDataAccess
{
    /// <summary>
    /// Reads alarm references through AlarmRefQuery filters; create and update throw, only delete
    /// by id writes.
    /// </summary>
    public class AlarmRefDao : IAlarmRefDao
    {        
        private readonly IRepository _repository;


        public AlarmRefDao(IRepository repository)
        {                 
            _repository = repository;
        }

        #region Implement IAlarmRefDao 

        public AlarmRef Create(IRaSystemConnection connection, AlarmRef alarmRef)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Lese eine bestimmte AlarmRef Definition aus der Datenbank
        /// </summary>
        /// <param name="connection">Connection zur Datenbank die für den Zugriff verwendet werden soll</param>
        /// <param name="alarmRefId">Id der AlarmRef Definition</param>
        public AlarmRef ReadById(IRaSystemConnection connection, int alarmRefId)
        {
            // The filter is on PkNumber; a count other than one gives null.
            List<AlarmRefBase> alarmRefs = _repository.ReadByQueryObject<AlarmRefBase>(connection, new AlarmRefQuery { PkNumber = alarmRefId });            

            if (alarmRefs.Count != 1)
            {
                return null;
            }

            return AlarmRefConverter.ToBusiness(alarmRefs[0]);
            
        }

        public AlarmRef ReadByCompositeId(IRaSystemConnection connection, AlarmSectionCompositeId compositeId)
        {
            // A unit id of 0 means no unit is set, so there is nothing to look up and null is
            // returned before any query.
            if (compositeId.UnitId == 0 )
            {
                return null;
            }
           
            List<AlarmRefBase> alarmRefs;
            // The narrow query needs both an area and a direction; if either is missing, the
            // search falls back to unit and unit I/O number only.
            if (compositeId.AlarmAreaId != 0 && compositeId.InputOrOutput != InputOutputType.None )
            {
                // The enum is cast to int to match the Type column filter.
                alarmRefs = _repository.ReadByQueryObject<AlarmRefBase>(connection, new AlarmRefQuery { FkZone = compositeId.AlarmAreaId, Type = (int) compositeId.InputOrOutput, FkUnit = compositeId.UnitId, UnitIONumber = compositeId.UnitInputOutputNumber });
            }
            else
            {
                alarmRefs = _repository.ReadByQueryObject<AlarmRefBase>(connection, new AlarmRefQuery { FkUnit= compositeId.UnitId, UnitIONumber = compositeId.UnitInputOutputNumber });
            }
            // Unlike ReadById, several matches are accepted and the first row is returned; the
            // order depends on the query.
            if (alarmRefs.Count > 0)
            {
                return AlarmRefConverter.ToBusiness(alarmRefs[0]);
            }
            return null;
        }

        /// <summary>
        /// Lese alle AlarmRef Definitionen aus der Datenbank
        /// </summary>
        /// <param name="connection">Connection zur Datenbank die für den Zugriff verwendet werden soll</param>
        /// <returns>Liste der AlarmRef Definitionen (einschliesslich der Definitionen der Alarmbereiche, in welchen die AlarmRef definiert ist)</returns>
        public List<AlarmRef> Read(IRaSystemConnection connection)
        {
            return AlarmRefConverter.ToBusiness(_repository.ReadByQueryObject<AlarmRefBase>(connection, new AlarmRefQuery() ));
        }


        /// <summary>
        /// Lese alle AlarmRef Definitionen aus der Datenbank die einem Alarmbereich zugeordnet sind
        /// </summary>
        /// <param name="connection">Connection zur Datenbank die für den Zugriff verwendet werden soll</param>
        /// <param name="alarmareaId">Id des Alarmbereiches dessen alarmRef gelesen werden sollen</param>
        /// <returns>Liste der AlarmRef Definitionen</returns>
        public List<AlarmRef> ReadByAlarmAreaId(IRaSystemConnection connection, int alarmareaId)
        {
            return AlarmRefConverter.ToBusiness(_repository.ReadByQueryObject<AlarmRefBase>(connection, new AlarmRefQuery { FkZone = alarmareaId }));

        }


        /// <summary>
        /// Lese alle AlarmRef Definitionen aus der Datenbank die einem Alarmbereich zugeordnet sind
        /// </summary>
        /// <param name="connection">Connection zur Datenbank die für den Zugriff verwendet werden soll</param>
        /// <param name="centralUnitConnetionId">Id der Konfigurationsverbindung dessen ALarmRef gelesen werden sollen</param>
        /// <param name="inputOutputType">Bestimmt ob die Alarmrefs für die Eingänge oder Ausgänge gelesen werden sollen</param>
        /// <returns>Liste der AlarmRef Definitionen</returns>
        public List<AlarmRef> ReadByCentralUnitConnectionId(IRaSystemConnection connection, int centralUnitConnetionId, InputOutputType inputOutputType)
        {
            // Filters by connection and direction but not by area; the next method adds the area.
            return AlarmRefConverter.ToBusiness(_repository.ReadByQueryObject<AlarmRefBase>(connection, new AlarmRefQuery { ConnectionId = centralUnitConnetionId, Type= (int) inputOutputType }));
        }


        /// <summary>
        /// Lese alle AlarmRef Definitionen aus der Datenbank die einem Alarmbereich zugeordnet sind
        /// </summary>
        /// <param name="connection">Connection zur Datenbank die für den Zugriff verwendet werden soll</param>
        /// <param name="centralUnitConnetionId">Id der Konfigurationsverbindung dessen ALarmRef gelesen werden sollen</param>
        /// <param name="inputOutputType">Bestimmt ob die Alarmrefs für die Eingänge oder Ausgänge gelesen werden sollen</param>
        /// <param name="alarmAreaId">AlarmbereichsId dessne ALarmRef gelesen werden sollen sollen</param>
        /// <returns>Liste der AlarmRef Definitionen</returns>
        public List<AlarmRef> ReadByCentralUnitConnectionIdAndAlarmareaId(IRaSystemConnection connection, int centralUnitConnetionId, InputOutputType inputOutputType, int alarmAreaId)
        {
            return AlarmRefConverter.ToBusiness(_repository.ReadByQueryObject<AlarmRefBase>(connection, new AlarmRefQuery { ConnectionId = centralUnitConnetionId, Type = (int)inputOutputType, FkZone = alarmAreaId }));
        }


        /// <summary>
        /// Lese alle AlarmRef Definitionen aus der Datenbank för ein bestimmtes Einagbeelement in einem bestimmten Alarmbereich.
        /// </summary>
        /// <param name="connection">Connection zur Datenbank die für den Zugriff verwendet werden soll</param>
        /// <param name="alarmAreaId">Id des Alarmbereiches dessen alarmRef gelesen werden sollen</param>
        /// <param name="unitId">Id des Einganbselementes(Referenziert ein Element aus der Tabelle UNIT)</param>
        /// <returns>Liste der AlarmRef Definitionen</returns>
        public List<AlarmRef> ReadInputByAlarmAreaIdAndUnitId(IRaSystemConnection connection, int alarmAreaId, int unitId)
        {
            // Always filters on inputs, whatever the reference's own type.
            return AlarmRefConverter.ToBusiness(_repository.ReadByQueryObject<AlarmRefBase>(connection, new AlarmRefQuery { FkZone = alarmAreaId, FkUnit= unitId, Type = (int) InputOutputType.Input }));
        }


        /// <summary>
        /// Lese alle AlarmRef Definitionen aus der Datenbank die einem Alarmbereich zugeordnet sind und einen bestimmten Wert des DeviceInputFlag haben
        /// </summary>
        /// <param name="connection">Connection zur Datenbank die für den Zugriff verwendet werden soll</param>
        /// <param name="zonId">Id des Alarmbereiches dessen alarmRef gelesen werden sollen</param>
        /// <param name="inputType">Wert des DeviceInputFlag als Filter der alarmRef die gelesen werden sollen</param>
        /// <returns>Liste der AlarmRef Definitionen</returns>
        public List<AlarmRef> ReadByAlarmAreaIdAndInputType(IRaSystemConnection connection, int zonId, InputOutputType inputType)
        {
            return AlarmRefConverter.ToBusiness(_repository.ReadByQueryObject<AlarmRefBase>(connection, new AlarmRefQuery { FkZone= zonId, Type=(int) inputType }));
        }


        public AlarmRef Update(IRaSystemConnection connection, AlarmRef alarmRef)
        {
            // Updates are not supported for alarm references.
            throw new NotSupportedException();
        }


        /// <summary>
        /// Lösche eine bestimmte AlarmRef Definition aus der Datenbank
        /// </summary>
        /// <param name="connection">Connection zur Datenbank die für den Zugriff verwendet werden soll</param>
        /// <param name="alarmRef">Id der AlarmRef Definition</param>
        public bool Delete(IRaSystemConnection connection, int alarmRef)
        {
            // Deletes by primary number through the by-index procedure; the result reports the
            // repository outcome.
            return _repository.DeleteObjectById(connection,"SP_42_Get_By_Index", alarmRef);
        }


        /// <summary>
        /// Lösche eine bestimmte AlarmRef Definition aus der Datenbank
        /// </summary>
        /// <param name="connection">Connection zur Datenbank die für den Zugriff verwendet werden soll</param>
        /// <param name="alarmRef">AlarmRef Instanz die gelöscht werden soll</param>
        public bool Delete(IRaSystemConnection connection, AlarmRef alarmRef)
        {
            // Only the Id of the instance is used.
            return Delete(connection, alarmRef.Id);
        }

#endregion
    }
}
