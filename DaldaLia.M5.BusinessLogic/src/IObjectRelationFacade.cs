namespace DaldaLia.M5.BusinessLogic
{
    using System.Collections.Generic;
    using BusinessObjects;
    using DataAccessContract;
    using SystemResources;

    /// <summary>
    /// Provides operations for object relations
    /// </summary>
    public interface IObjectRelationFacade
    {
        /// <summary>
        /// Indicates if an object has any children or not
        /// </summary>
        /// <param name="connection">System Connection</param>
        /// <param name="parentObject">Object to find children of</param>
        /// <param name="childTypes">Types of children to look for</param>
        /// <returns><c>true</c> if object has any children of specified type, otherwise <c>false</c>.</returns>
        bool HasChildren(IRaSystemConnection connection, BusinessObject parentObject, ChildRelationObjectTypes childTypes);

        /// <summary>
        /// Find children of an object
        /// </summary>
        /// <param name="connection">System Connection</param>
        /// <param name="parentObject">Object to find children of</param>
        /// <param name="childTypes">Types of children to look for</param>
        /// <returns>List of children</returns>
        List<BusinessObject> GetChildren(IRaSystemConnection connection, BusinessObject parentObject, ChildRelationObjectTypes childTypes);

        /// <summary>
        /// Find all objects which references the supplied object.
        /// </summary>
        /// <param name="connection">System Connection</param>
        /// <param name="targetObject">Reference identifying the object being referenced.</param>
        /// <param name="referencingObjectTypes">Types of objects that can reference referencedObject</param>
        /// <returns>A List of business objects</returns>
        List<BusinessObject> GetReferencingObjects(IRaSystemConnection connection, BusinessObject targetObject, ReferencingObjectTypes referencingObjectTypes);
    }
}
