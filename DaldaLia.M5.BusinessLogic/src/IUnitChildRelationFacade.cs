namespace DaldaLia.M5.BusinessLogic
{
    using System.Collections.Generic;
    using BusinessObjects;
    using DataAccessContract;
    using SystemResources;
    using Unit = BusinessObjects.Unit;

    /// <summary>
    /// Provides operations for getting children of a unit 
    /// </summary>
    /// <remarks>
    /// Deprecated replaced by generic IObjectRelationFacade
    /// </remarks>
    public interface IUnitChildRelationFacade
    {
        /// <summary>
        /// Indicates if a unit has any children or not
        /// </summary>
        /// <param name="connection">System Connection</param>
        /// <param name="unit">Unit to find children of</param>
        /// <param name="childTypes">Types of children to look for</param>
        /// <returns><c>true</c> if unit has any children of specified type, otherwise <c>false</c>.</returns>
        bool HasChildren(IRaSystemConnection connection, Unit unit, ChildRelationObjectTypes childTypes);

        /// <summary>
        /// Find children of a unit
        /// </summary>
        /// <param name="connection">System Connection</param>
        /// <param name="unit">Unit to find children of</param>
        /// <param name="childTypes">Types of children to look for</param>
        /// <returns>List of children</returns>
        List<BusinessObject> GetChildren(IRaSystemConnection connection, Unit unit, ChildRelationObjectTypes childTypes);
    }
}
