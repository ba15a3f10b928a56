namespace DaldaLia.M5.RaServerDataAccess
{
    using System.Collections.Generic;
    using System.Linq;
    using BusinessObjects;
    using DataAccessContract;
    using DbClasses;
    using DbWorkers;
    using DrawingConverters;
    using BusinessObject = BusinessObjects.Drawings.Drawing;

    /// <summary>
    /// Data access for floor-plan drawings and status windows. Create and Update validate the
    /// drawing before any database write.
    /// </summary>
    public class DrawingDao : IDrawingDao
    {
        private readonly DrawingWorker _drawingWorker;

        public DrawingDao(DrawingWorker drawingWorker)
        {
            _drawingWorker = drawingWorker;
        }
        #region IDrawingDao Members

        /// <summary>
        /// Gets a list of sw's.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="overview"></param>
        /// <returns></returns>
        public List<StateWindow> GetStateWindows(IRaSystemConnection connection, bool overview = false)
        {
            // The overview list copies only the key, name, system and type. Field1 to Field7 are
            // left unset, so overview results are not suitable for editing.
            if (!overview)
            {
                return _drawingWorker.GetStateWindows(connection, false).Select(sw => new StateWindow
                {
                    AutoPrimaryKey = sw.AutoPrimaryKey,
                    Field1 = sw.Field1,
                    Field2 = sw.Field2,
                    Field3 = sw.Field3,
                    Field4 = sw.Field4,
                    Field5 = sw.Field5,
                    Field6 = sw.Field6,
                    Field7 = sw.Field7,
                    Name = sw.Name,
                    RaSystem = sw.RaSystem,
                    Type = sw.Type
                }).ToList();
            }
            else
            {
                return _drawingWorker.GetStateWindows(connection, true).Select(sw => new StateWindow
                {
                    AutoPrimaryKey = sw.AutoPrimaryKey,
                    Name = sw.Name,
                    RaSystem = sw.RaSystem,
                    Type = sw.Type
                }).ToList();
            }
        }

        public StateWindow GetStateWindowById(IRaSystemConnection connection, int id)
        {
            // The result is dereferenced without a check, so a missing id throws
            // NullReferenceException.
            var sw = _drawingWorker.GetStateWindowById(connection, id);
            return new StateWindow()
            {
                AutoPrimaryKey = sw.AutoPrimaryKey,
                Field1 = sw.Field1,
                Field2 = sw.Field2,
                Field3 = sw.Field3,
                Field4 = sw.Field4,
                Field5 = sw.Field5,
                Field6 = sw.Field6,
                Field7 = sw.Field7,
                Name = sw.Name,
                RaSystem = sw.RaSystem,
                Type = sw.Type
            };
        }

        /// <summary>
        /// Creates a new drawing in the Ra database
        /// </summary>
        /// <param name="connection">RaSystemConnection</param>
        /// <param name="drawing">The drawing to create</param>
        /// <returns>The created drawing</returns>
        public BusinessObject Create(IRaSystemConnection connection, BusinessObject drawing)
        {
            // Validation runs first, so an invalid drawing throws ApplicationException and nothing
            // is written.
            ValidateDrawing(drawing);
            var drawingBase = _drawingWorker.Create(connection, drawing.ToBase());
            // The same instance passed in is returned, with the database key and change stamp
            // copied back onto it.
            drawing.Id = drawingBase.PkDrawing;
            drawing.ChangedTimeStamp = drawingBase.RaStamp;
            return drawing;
        }

        /// <summary>
        /// Reads a specific drawing from the Ra database
        /// </summary>
        /// <param name="connection">RaSystemConnection</param>
        /// <param name="drawingId">The PkDrawing based Drawing Id</param>
        /// <returns>The drawing</returns>
        public BusinessObject ReadById(IRaSystemConnection connection, int drawingId)
        {
            return _drawingWorker.ReadById(connection, drawingId).ToBusiness();
        }

        /// <summary>
        /// Reads all drawings from the Ra database
        /// </summary>
        /// <param name="connection">RaSystemConnection</param>
        /// <returns>The drawings</returns>
        public List<BusinessObject> Read(IRaSystemConnection connection)
        {
            return _drawingWorker.Read(connection).ToBusiness();
        }

        /// <summary>
        /// Reads all drawings from the Ra database without the image
        /// </summary>
        /// <param name="connection">RaSystemConnection</param>
        /// <returns>The drawings</returns>
        public List<BusinessObject> ReadWithoutImages(IRaSystemConnection connection)
        {
            return _drawingWorker.ReadWithoutImage(connection).ToBusiness();
        }

        /// <summary>
        /// Reads all drawings from the Ra database without the image in a paging fashion
        /// </summary>
        /// <param name="connection">RaSystemConnection</param>
        /// <param name="startRow"></param>
        /// <param name="pageSize"></param>
        /// <param name="showInRControl"></param>
        /// <returns>The drawings</returns>
        public List<BusinessObject> ReadWithoutImagesPaging(IRaSystemConnection connection, int startRow, int pageSize, bool showInRControl = false)
        {
            return _drawingWorker.ReadWithoutImagesPaging(connection, startRow, pageSize, showInRControl).ToBusiness();
        }

        /// <summary>
        /// Updates a drawing in the Ra database
        /// </summary>
        /// <param name="connection">RaSystemConnection</param>
        /// <param name="drawing">The drawing to Update</param>
        /// <returns>The updated drawing</returns>
        public BusinessObject Update(IRaSystemConnection connection, BusinessObject drawing)
        {
            ValidateDrawing(drawing);
            var drawingBase = _drawingWorker.Update(connection, drawing.ToBase());
            // Linked external objects are updated after the drawing row, using the row the update
            // returned.
            _drawingWorker.UpdateExternalObjects(connection, drawingBase);
            drawing.ChangedTimeStamp = drawingBase.RaStamp;
            return drawing;
        }

        /// <summary>
        /// Skips validation, unlike Update, and only refreshes the change stamp on the drawing
        /// passed in.
        /// </summary>
        public BusinessObject UpdateShowInRControl(IRaSystemConnection connection, BusinessObject drawing)
        {
            var drawingBase = _drawingWorker.UpdateShowInRControl(connection, drawing.ToBase());
            drawing.ChangedTimeStamp = drawingBase.RaStamp;
            return drawing;
        }

        /// <summary>
        /// Deletes a drawing from the Ra database
        /// </summary>
        /// <param name="connection">RaSystemConnection</param>
        /// <param name="drawing">The drawing to delete</param>
        public bool Delete(IRaSystemConnection connection, BusinessObject drawing)
        {
            return _drawingWorker.Delete(connection, drawing.ToBase());
        }

        /// <summary>
        /// Deletes a drawing from the Ra database
        /// </summary>
        /// <param name="connection">RaSystemConnection</param>
        /// <param name="drawingId">The id of the drawing to delete</param>
        public bool Delete(IRaSystemConnection connection, int drawingId)
        {
            return _drawingWorker.Delete(connection, drawingId);
        }

        #endregion

        private static void ValidateDrawing(BusinessObjects.BusinessObject businessObject)
        {
            if (!businessObject.Validate())
            {
                // All validation errors are joined into one message, one error per line.
                throw new System.ApplicationException(string.Join(System.Environment.NewLine, businessObject.GetValidationErrors()));
            }
        }
    }
}
