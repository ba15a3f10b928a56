using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    /// <summary>
    /// worker for the section table
    /// </summary>
    public class DrawingAlarmSectionWorker
    {
        /// <summary>
        /// The logger is stored here but is not called by any method in this class.
        /// </summary>
        private readonly ILogger _logger;
        private readonly Storage.IRepository _repository;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="repository"></param>
        public DrawingAlarmSectionWorker(ILogger logger, Storage.IRepository repository)
        {
            this._logger = logger;
            this._repository = repository;
        }

        /// <summary>
        /// reads all sections on one drawing
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="drawingId"></param>
        /// <returns></returns>
        public List<DrawingAlarmSectionBase> ReadByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            // Returns every alarm section on the drawing, passed through from the repository.
            return _repository.ReadObjectsById<DrawingAlarmSectionBase>(connection, "SP_74_GetAllDrawingSectionsByDrawingId", drawingId);
        }

        /// <summary>
        /// reads an existing section
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="sectionId"></param>
        /// <returns></returns>
        public DrawingAlarmSectionBase Read(IRaSystemConnection connection, int sectionId)
        {
            // Null comes back when zero or several sections match.
            List<DrawingAlarmSectionBase> myResult = _repository.ReadObjectsById<DrawingAlarmSectionBase>(connection, "SP_74_GetDrawingSectionById", sectionId);
            if (myResult.Count != 1)
                return null;

            return myResult[0];
        }




        /// <summary>
        /// reads all sections
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public List<DrawingAlarmSectionBase> Read(IRaSystemConnection connection)
        {
            return _repository.ReadObjects<DrawingAlarmSectionBase>(connection, "SP_74_GetDrawingSections");
        }

        /// <summary>
        /// updates an existing drawing section
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="section"></param>
        /// <returns></returns>
        public DrawingAlarmSectionBase Update(IRaSystemConnection connection, DrawingAlarmSectionBase section)
        {
            // Updates the row keyed by the section's PkDrawingSection.
            return _repository.UpdateObject(connection, "SP_74_GetDrawingSectionById", section, section.PkDrawingSection);
        }

        /// <summary>
        /// writes an new drawing section
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="section"></param>
        /// <returns></returns>
        public DrawingAlarmSectionBase Create(IRaSystemConnection connection, DrawingAlarmSectionBase section)
        {
            // Create is handed the get-all procedure name. The repository decides the operation.
            return _repository.CreateObject(connection, "SP_74_GetDrawingSections", section);
        }

        public bool Delete(IRaSystemConnection connection, DrawingAlarmSectionBase drawingAlarmSectionBase)
        {
            // Calls the key-based overload with the section's primary key.
            return Delete(connection, drawingAlarmSectionBase.PkDrawingSection);
        }

        public bool Delete(IRaSystemConnection connection, int drawingAlarmSectionId)
        {
            return _repository.DeleteObjectById(connection, "SP_74_GetDrawingSectionById", drawingAlarmSectionId);
        }

        /// <summary>
        /// Removes every section on the given drawing, using the by-drawing procedure name.
        /// </summary>
        public bool DeleteByDrawingId(IRaSystemConnection connection, int drawingId)
        {
            return _repository.DeleteObjectById(connection, "SP_74_GetAllDrawingSectionsByDrawingId", drawingId);
        }

    }
}
