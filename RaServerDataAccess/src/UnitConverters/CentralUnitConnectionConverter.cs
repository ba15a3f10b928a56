/*
 * Maps between ConnectionBase records and CentralUnitConnection objects, copying Number to Id and
 * Name to Name in each direction. Any other fields keep their defaults, so a round trip carries
 * only these two values. The list overloads build their items inline instead of calling the
 * single-item methods.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.UnitConverters
{
    public static class CentralUnitConnectionConverter
    {
        /// <summary>
        /// A null argument throws a NullReferenceException when Number is read, because there is no
        /// null check.
        /// </summary>
        public static CentralUnitConnection ToBusiness(ConnectionBase connectionBase)
        {
            var centralUnitConnection = new CentralUnitConnection
            {
                Id = connectionBase.Number,
                Name = connectionBase.Name
            };
            return centralUnitConnection;
        }

        public static List<CentralUnitConnection> ToBusiness(List<ConnectionBase> connectionBase)
        {
            // The list overloads repeat the field mapping, so a new field must be added both here
            // and in the single-item method.
            return connectionBase.Select(x => new CentralUnitConnection
            {
                Id = x.Number,
                Name = x.Name
            }).ToList();
        }

        public static ConnectionBase ToBase(CentralUnitConnection centralUnitConnection)
        {
            return new ConnectionBase
            {
                Number = centralUnitConnection.Id,
                Name = centralUnitConnection.Name
            };
        }

        public static List<ConnectionBase> ToBase(List<CentralUnitConnection> centralUnitConnection)
        {
            return centralUnitConnection.Select(x => new ConnectionBase
            {
                Name = x.Name,
                Number = x.Id
            }).ToList();
        }
    }
}
