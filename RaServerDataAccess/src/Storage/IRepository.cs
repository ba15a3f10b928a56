using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.QueryClasses;

namespace DaldaLia.M5.RaServerDataAccess.Storage
{
    /// <summary>
    /// interface for transferring data to server
    /// </summary>
    public interface IRepository
    {
        /// <summary>
        /// send data to server and get new tid
        /// </summary>
        T CreateObject<T>(IRaSystemConnection connection, string storedProcedureName,
            T sourceObject) where T : IDbBase;

        /// <summary>
        /// send data to server and get new tid
        /// </summary>
        /// <param name="id">object id</param>
        T CreateObject<T>(IRaSystemConnection connection, string storedProcedureName,
         T sourceObject,int id) where T : IDbBase;

        /// <summary>
        /// Read data from sql
        /// </summary>
        List<T> ReadObjects<T>(IRaSystemConnection connection, string storedProcedureName);

        /// <summary>
        /// Read data from sql by specific id
        /// </summary>
        List<T> ReadObjectsById<T>(IRaSystemConnection connection, string storedProcedureName, int id);

        /// <summary>
        /// Read data from sql by specific parameters
        /// </summary>
        List<T> ReadObjectsByParams<T>(IRaSystemConnection connection, string storedProcedureName, List<dynamic> listParam);

        /// <summary>
        /// Read by specific query object
        /// </summary>
        List<T> ReadByQueryObject<T>(IRaSystemConnection connection, IBaseQuery baseQuery);

        /// <summary>
        /// send data to server without get tid
        /// </summary>
        T UpdateObject<T>(IRaSystemConnection connection, string storedProcedureName,
            T sourceObject, int id) where T : IDbBase;

        /// <summary>
        /// delete data in sql
        /// </summary>
        bool DeleteObjectById(IRaSystemConnection connection, string storedProcedureName, int id);
    }
}
