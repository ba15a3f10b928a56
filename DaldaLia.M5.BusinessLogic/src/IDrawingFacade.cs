using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using SystemResources;

namespace DaldaLia.M5.BusinessLogic
{
    using System.Collections.Generic;
    using DaldaLia.M5.BusinessObjects;

    /// <summary>
    /// Provides Facade methods related to Drawing
    /// </summary>
    public interface IDrawingFacade
    {
        Drawing CreateDrawing(IRaSystemConnection connection, Drawing drawing);

        /// <summary>
        /// The target drawing id is a long here, while the other drawing ids in this interface are
        /// ints.
        /// </summary>
        DrawingItem CreateDrawingItem(IRaSystemConnection connection, long targetDrawingId, BusinessObject businessObject);

        Drawing ReadDrawing(IRaSystemConnection connection, int drawingId);

        Drawing ReadDrawingBackground(IRaSystemConnection connection, int drawingId);

        /// <summary>
        /// Takes an icon id, not a drawing id like the other read methods.
        /// </summary>
        DrawingItemIcon ReadDrawingItemBackground(IRaSystemConnection connection, int iconId);

        List<Drawing> ReadDrawings(IRaSystemConnection connection);

        List<Drawing> ReadDrawingsWithoutImages(IRaSystemConnection connection);

        bool DeleteDrawing(IRaSystemConnection connection, Drawing drawing);

        Drawing UpdateDrawing(IRaSystemConnection connection, Drawing drawing);

        Drawing UpdateDrawingShowInRControl(IRaSystemConnection connection, Drawing drawing);

        void RefreshAllDrawingUnitRelations(IRaSystemConnection connection, int workId);

        /// <summary>
        /// Takes no connection, so it can only change the given drawing object in memory. Save the
        /// result through CreateDrawing to store it.
        /// </summary>
        void TransformToCopyOfDrawing(Drawing drawing);

        DrawingUnitRelation SetRelation(IRaSystemConnection connection, DrawingUnitRelation relationToSet);

        DrawingUnitRelation ReadUnitRelationById(IRaSystemConnection connection, int drawingUnitRelationId);

        List<DrawingUnitRelation> ReadUnitRelations(IRaSystemConnection connection);

        /// <summary>
        /// Delete all unit relations
        /// </summary>
        /// <param name="connection"></param>
        void DeleteUnitRelations(IRaSystemConnection connection);

        /// <summary>
        /// Deletes a single relation. DeleteUnitRelations deletes every relation.
        /// </summary>
        void DeleteUnitRelationsById(IRaSystemConnection connection, int drawingUnitRelationId);
        
        RelationStatus GetRelationStatus(IRaSystemConnection connection, DrawingUnitRelation relation);

        /// <summary>
        /// Looks up the relation by its drawing and unit pair, not by the relation's own id.
        /// </summary>
        DrawingUnitRelation ReadUnitRelation(IRaSystemConnection connection, int drawingId, int unitId);

        /// <summary>
        /// Retrieves all state windows belonging to the type "Indicator/State", in the form of a list of StateWindow objects.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="overview"></param>
        /// <returns>A list of StateWindow that have the WindowType "Indicator/State".</returns>
        List<StateWindow> GetStateWindows(IRaSystemConnection connection, bool overview = false);

        /// <summary>
        /// Will upgrade the given (FT) state windows to become state windows (ST). This is primarily used in the upgrade of M5 to a new version.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="stateWindowId">The id of the IndiGraf state window to convert.</param>
        /// <returns>A new, unsaved Drawing built from it.</returns>
        Drawing UpgradeStateWindow(IRaSystemConnection connection, int stateWindowId);

        /// <summary>
        /// Pages through the drawings: startRow gives the position of the first row and pageSize
        /// gives how many rows to return, so callers step startRow by pageSize.
        /// </summary>
        List<Drawing> GetAllRControlDrawings(IRaSystemConnection connection, int startRow, int pageSize);
    }
}
