namespace DaldaLia.M5.RaServerDataAccess.QueryClasses
{
    /// <summary>
    /// interface for query base
    /// </summary>
    public interface IBaseQuery
    {
        ///<summary>
        /// get procedure name
        ///</summary>
        string GetProcedureName();

        /// <summary>
        /// get order of stored procedure params
        /// </summary>
        string[] ParamOrder();
    }
}
