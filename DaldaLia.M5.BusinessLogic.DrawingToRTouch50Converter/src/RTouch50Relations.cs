/*
 * Brings the converted-drawing unit relations in line with the current drawing unit relations.
 * Synchronize reads three lists once, then inserts missing rows, deletes obsolete ones and updates
 * changed ones, in that order. Each source relation is matched by its Id against
 * DrawingUnitRelationId, and to a converted drawing by DrawingId. The delete and update passes
 * work on the snapshot read before the inserts, so rows created in the same run are neither
 * deleted nor updated. No row can be both deleted and updated, since obsolete rows have no
 * matching source relation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;

namespace DaldaLia.M5.BusinessLogic.DrawingToRTouch50Converter
{
    public class RTouch50Relations
    {
        /// <summary>
        /// Synchronize only reads through _drawingConvertedDao and _drawingUnitRelationDao. Every
        /// write goes through _drawingConvertedUnitRelationDao.
        /// </summary>
        private readonly IDrawingConvertedDao _drawingConvertedDao;
        private readonly IDrawingConvertedUnitRelationDao _drawingConvertedUnitRelationDao;
        private readonly IDrawingUnitRelationDao _drawingUnitRelationDao;

        public RTouch50Relations(IDrawingConvertedDao drawingConvertedDao, IDrawingConvertedUnitRelationDao drawingConvertedUnitRelationDao, IDrawingUnitRelationDao drawingUnitRelationDao)
        {
            _drawingConvertedDao = drawingConvertedDao;
            _drawingConvertedUnitRelationDao = drawingConvertedUnitRelationDao;
            _drawingUnitRelationDao = drawingUnitRelationDao;
        }

        public void Synchronize(IRaSystemConnection connection, int workId)
        {
            // Progress is reported as 40, 45 and 50 out of 100 before each phase. This method
            // never reports a higher value.
            connection.OnServerProgressInfo(workId, 40, 100);
            List<DrawingUnitRelation> drawingUnitRelations = _drawingUnitRelationDao.Read(connection);

            List<DrawingConvertedUnitRelation>
                existingDrawingConvertedUnitRelations = _drawingConvertedUnitRelationDao.Read(connection);

            List<DrawingConverted> existingDrawingConverted = _drawingConvertedDao.Read(connection);

            // This list is fully built before the loop, so a missing converted drawing throws
            // before any Create runs.
            IEnumerable<DrawingConvertedUnitRelation> relationsToAdd = GetRelationsToAdd(drawingUnitRelations,
                existingDrawingConvertedUnitRelations, existingDrawingConverted);

            foreach (DrawingConvertedUnitRelation relation in relationsToAdd)
            {
                _drawingConvertedUnitRelationDao.Create(connection, relation);
            }

            connection.OnServerProgressInfo(workId, 45, 100);
            // Selects snapshot rows whose DrawingUnitRelationId matches no current source relation
            // Id.
            IEnumerable<DrawingConvertedUnitRelation> obsoleteRelations = GetObsoleteRelations(
                existingDrawingConvertedUnitRelations, drawingUnitRelations);

            foreach (DrawingConvertedUnitRelation relation in obsoleteRelations)
            {
                _drawingConvertedUnitRelationDao.DeleteById(connection, relation.Id);
            }

            connection.OnServerProgressInfo(workId, 50, 100);
            // A source relation with no converted drawing throws here, after the inserts and
            // deletes above have already been written.
            IEnumerable<DrawingConvertedUnitRelation> changedRelation = GetChangedRelations(drawingUnitRelations,
                existingDrawingConverted, existingDrawingConvertedUnitRelations);

            foreach (DrawingConvertedUnitRelation relation in changedRelation)
            {
                _drawingConvertedUnitRelationDao.Update(connection, relation);
            }
        }

        /// <summary>
        /// For each source relation, the converted drawing must exist or the method throws. A
        /// relation with no existing converted row is skipped, since the add phase covers it. A row
        /// is left alone when it already points at the same converted drawing and
        /// RelationHelper.Equals returns true. List.Find returns the first match, so with duplicate
        /// DrawingUnitRelationId values only the first row is considered.
        /// </summary>
        private static IEnumerable<DrawingConvertedUnitRelation> GetChangedRelations(
            IEnumerable<DrawingUnitRelation> drawingUnitRelations, List<DrawingConverted> drawingsConverted,
            List<DrawingConvertedUnitRelation> convertedRelations)
        {
            List<DrawingConvertedUnitRelation> changedDrawingConvertedUnitRelations =
                new List<DrawingConvertedUnitRelation>();

            foreach (DrawingUnitRelation relation in drawingUnitRelations)
            {
                DrawingConverted converted =
                    drawingsConverted.Find(converted1 => converted1.DrawingId == relation.DrawingId);

                if (converted == null)
                {
                    throw new NullReferenceException("Didn't find a ConvertedDrawing to create the relation." +
                                                     relation.Id.ToString(CultureInfo.InvariantCulture));
                }

                DrawingConvertedUnitRelation convertedRelation =
                    convertedRelations.Find(r => r.DrawingUnitRelationId == relation.Id);

                if (convertedRelation == null) continue;

                if (converted.Id == convertedRelation.DrawingConvertedId &&
                    RelationHelper.Equals(relation, convertedRelation)) continue;

                // Builds a fresh object that keeps the existing Id and ChangedTimeStamp, so Update
                // targets the same row. Unit, converted drawing and flags come from the source.
                // Booleans are stored as 1 or 0, so BringToFrontOnAlarm true becomes 1.
                changedDrawingConvertedUnitRelations.Add(
                    new DrawingConvertedUnitRelation
                        {
                            Id = convertedRelation.Id,
                            ChangedTimeStamp = convertedRelation.ChangedTimeStamp,
                            UnitId = relation.UnitId,
                            DrawingUnitRelationId = relation.Id,
                            DrawingConvertedId = converted.Id,
                            BringToFrontOnAlarm = relation.BringToFrontOnAlarm ? 1 : 0,
                            IsDefaultDrawing = relation.IsDefaultDrawing ? 1 : 0,
                            IsEvacuationPlan = relation.IsEvacuationPlan ? 1 : 0,
                            IsLogonRequired = relation.IsLogonRequired ? 1 : 0,
                            IsPublicDoorStatePlan = relation.IsPublicDoorStatePlan ? 1 : 0,
                            IsPublicAlarmZonePlan = relation.IsPublicAlarmZonePlan ? 1 : 0,
                        });
            }

            return changedDrawingConvertedUnitRelations;
        }

        /// <summary>
        /// Each converted row costs a linear Find over the source list. For example, rows with
        /// DrawingUnitRelationId 5 and 7 against source Ids {5} yield only the row with 7.
        /// </summary>
        private static IEnumerable<DrawingConvertedUnitRelation> GetObsoleteRelations(
            IEnumerable<DrawingConvertedUnitRelation> convertedRelations,
            List<DrawingUnitRelation> drawingUnitRelations)
        {
            List<DrawingConvertedUnitRelation> obsoleteRelations = new List<DrawingConvertedUnitRelation>();

            foreach (DrawingConvertedUnitRelation convertedRelation in convertedRelations)
            {
                if (drawingUnitRelations.Find(
                    relation => relation.Id == convertedRelation.DrawingUnitRelationId) ==
                    null)
                {
                    obsoleteRelations.Add(convertedRelation);
                }
            }

            return obsoleteRelations;
        }

        /// <summary>
        /// Selects source relations with no converted row pointing at their Id. Each new row leaves
        /// Id and ChangedTimeStamp at their defaults for Create to handle. For example, source Ids
        /// {5, 9} against existing links {5} produce one row for relation 9.
        /// </summary>
        private static IEnumerable<DrawingConvertedUnitRelation> GetRelationsToAdd(
            IEnumerable<DrawingUnitRelation> drawingUnitRelations,
            List<DrawingConvertedUnitRelation> drawingConvertedUnitRelations,
            List<DrawingConverted> drawingsConverted)
        {
            List<DrawingConvertedUnitRelation> relationsToAdd = new List<DrawingConvertedUnitRelation>();

            foreach (DrawingUnitRelation relation in drawingUnitRelations)
            {
                if (drawingConvertedUnitRelations.Find(
                    drawingConvertedUnitRelation =>
                    drawingConvertedUnitRelation.DrawingUnitRelationId == relation.Id) ==
                    null)
                {
                    DrawingConverted drawingConverted =
                        drawingsConverted.Find(converted => converted.DrawingId == relation.DrawingId);
                    // The exception message appends the relation Id in invariant culture, so it
                    // reads the same on any locale.
                    if (drawingConverted == null)
                    {
                        throw new NullReferenceException("Didn't find a CovertedDrawing to create the relation." +
                                                         relation.Id.ToString(CultureInfo.InvariantCulture));
                    }

                    relationsToAdd.Add(
                        new DrawingConvertedUnitRelation
                            {
                                DrawingUnitRelationId = relation.Id,
                                UnitId = relation.UnitId,
                                DrawingConvertedId = drawingConverted.Id,
                                BringToFrontOnAlarm = relation.BringToFrontOnAlarm ? 1 : 0,
                                IsDefaultDrawing = relation.IsDefaultDrawing ? 1 : 0,
                                IsEvacuationPlan = relation.IsEvacuationPlan ? 1 : 0,
                                IsLogonRequired = relation.IsLogonRequired ? 1 : 0,
                                IsPublicDoorStatePlan = relation.IsPublicDoorStatePlan ? 1 : 0,
                                IsPublicAlarmZonePlan = relation.IsPublicAlarmZonePlan ? 1 : 0,
                            });
                }
            }

            return relationsToAdd;
        }
    }
}
