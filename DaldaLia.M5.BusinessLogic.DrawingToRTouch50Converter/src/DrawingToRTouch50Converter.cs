/*
 * Keeps a converted copy of each source drawing in step with the source: converted drawing rows,
 * links between drawing items and graphic objects, and an XML text describing each drawing's
 * placed items. Convert syncs graphic objects, then runs ConvertDrawings, then syncs relations,
 * and reports progress along the way. ConvertDrawings reads the source drawings and the stored
 * converted drawings, graphics and relations into fields that most helper methods read. It then
 * creates missing converted drawings, deletes obsolete ones, creates, updates and deletes graphic
 * relations, and rewrites converted drawings whose data is stale. The cached lists are reloaded
 * between these phases because later helpers look up ids that earlier writes have just created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using static M5ServerTypes.Types;
using DaldaLia.M5.BusinessLogic.DrawingLogic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LoggingContract;
using SystemResources;

namespace DaldaLia.M5.BusinessLogic.DrawingToRTouch50Converter
{
    /// <summary>
    /// Holds no data between runs beyond the three cached lists below; those are replaced at the
    /// start of each ConvertDrawings call, so one instance works on one conversion at a time.
    /// </summary>
    public class DrawingToRTouch50Converter : IDrawingToRTouch50Converter
    {
        readonly ILogger _logger;
        readonly IDrawingConvertedDao _drawingConvertedDao;
        readonly IDrawingConvertedGraphicDao _drawingConvertedGraphicDao;
        readonly DrawingLogic.DrawingLogic _drawingLogic;
        readonly RTouch50Graphics _rTouch50Graphics;
        readonly RTouch50Relations _rTouch50Relations;
        readonly IDrawingConvertedGraphicRelationDao _drawingConvertedGraphicRelationDao;
        readonly IDrawingConvertedUnitRelationDao _drawingConvertedUnitRelationDao;

        /// <summary>
        /// Stored links between converted drawings and graphic objects. Loaded in ConvertDrawings
        /// and reloaded after each write phase; the relation diff helpers and GetXmlDrawing search
        /// it.
        /// </summary>
        List<DrawingConvertedGraphicRelation> _drawingConvertedGraphicRelations;
        /// <summary>
        /// Stored graphic objects, read once per ConvertDrawings call after graphics are
        /// synchronized. GetGraphicObject throws when an icon has no match in this list.
        /// </summary>
        List<DrawingConvertedGraphic> _drawingConvertedGraphics;
        /// <summary>
        /// Stored converted drawings. GetDrawingConvertedId and GetXmlDrawing find entries here by
        /// source drawing id, so it must be reloaded after new converted drawings are created.
        /// </summary>
        List<DrawingConverted> _allConvertedDrawings;

        public DrawingToRTouch50Converter(ILogger logger, IDrawingConvertedDao drawingConvertedDao, IDrawingConvertedUnitRelationDao drawingConvertedUnitRelationDao,
            IDrawingConvertedGraphicRelationDao drawingConvertedGraphicRelationDao, IDrawingConvertedGraphicDao drawingConvertedGraphicDao, DrawingLogic.DrawingLogic drawingLogic, RTouch50Graphics rTouch50Graphics, RTouch50Relations rTouch50Relations)
        {
            _logger = logger;
            _drawingConvertedDao = drawingConvertedDao;
            _drawingConvertedUnitRelationDao = drawingConvertedUnitRelationDao;
            _drawingConvertedGraphicRelationDao = drawingConvertedGraphicRelationDao;
            _drawingConvertedGraphicDao = drawingConvertedGraphicDao;
            _drawingLogic = drawingLogic;
            _rTouch50Graphics = rTouch50Graphics;
            _rTouch50Relations = rTouch50Relations;
        }

        /// <summary>
        /// Order matters: graphic objects are synchronized first so the graphics read in
        /// ConvertDrawings already contain every icon and background, and relations are
        /// synchronized last over the rows that ConvertDrawings wrote. Progress goes 20, 25, 30, 35
        /// inside ConvertDrawings and 75 here, out of 100.
        /// </summary>
        public void Convert(IRaSystemConnection connection, int workId)
        {
            _rTouch50Graphics.SynchronizeGraphicalObjects(connection, workId);
            ConvertDrawings(connection, workId);
            _rTouch50Relations.Synchronize(connection, workId);
            connection.OnServerProgressInfo(workId, 75, 100);
        }

        /// <summary>
        /// Runs the whole drawing diff against the database. Every drawing in the
        /// drawings-without-relations list is skipped by the create and update helpers and treated
        /// as deleted.
        /// </summary>
        private void ConvertDrawings(IRaSystemConnection connection, int workId)
        {
            connection.OnServerProgressInfo(workId, 20, 100);

            var drawings = GetAllDrawings(connection);
            _drawingConvertedGraphics = _drawingConvertedGraphicDao.Read(connection);
            _drawingConvertedGraphicRelations = _drawingConvertedGraphicRelationDao.Read(connection);
            _allConvertedDrawings = _drawingConvertedDao.Read(connection);
            var allDrawingConvertedUnitRelations = _drawingConvertedUnitRelationDao.Read(connection);

            // A drawing is in this list when no unit relation refers to it; such drawings get no
            // converted copy.
            var drawingsWithoutRelations = GetDrawingsWithoutRelations(connection, drawings);

            // Create new drawings to rTouch5.0
            foreach (var convertedDrawing in GetNewRTouchDrawings(drawings, drawingsWithoutRelations))
            {
                // New rows are written with null DrawingData, which makes GetUpdatedRTouchDrawings
                // treat them as changed later in this same call and fill in their XML.
                _drawingConvertedDao.Create(connection, convertedDrawing);
            }

            // Runs before the caches are reloaded, because it looks for converted drawings in the
            // cache as it stood before the new rows were created. The graphic relations it has
            // already deleted come back and are merged into the delete list below.
            var obsoleteGraphicRelationsToDelete = DeleteObsoleteObjects(connection, allDrawingConvertedUnitRelations, drawings, drawingsWithoutRelations);

            connection.OnServerProgressInfo(workId, 25, 100);

            // Reloaded so newly created converted drawings have their database ids;
            // GetDrawingConvertedId would otherwise find no entry for them and fail with a null
            // reference.
            _allConvertedDrawings.Clear();
            _allConvertedDrawings.AddRange(_drawingConvertedDao.Read(connection));
            allDrawingConvertedUnitRelations.Clear();
            allDrawingConvertedUnitRelations.AddRange(_drawingConvertedUnitRelationDao.Read(connection));
            _drawingConvertedGraphicRelations.Clear();
            _drawingConvertedGraphicRelations.AddRange(_drawingConvertedGraphicRelationDao.Read(connection));

            // Create new relations for rTouch5.0
            var graphicRelationsToCreate = GetDrawingConvertedRelationsToCreate(drawings, drawingsWithoutRelations);
            var graphicRelationsToUpdate = new List<DrawingConvertedGraphicRelation>(DrawingConvertedRelationsToUpdate(drawings, drawingsWithoutRelations));
            obsoleteGraphicRelationsToDelete.AddRange(GetDrawingConvertedRelationsToDelete(drawings, drawingsWithoutRelations));
            foreach (var relation in graphicRelationsToCreate)
            {
                _drawingConvertedGraphicRelationDao.Create(connection, relation);
                _logger.Info("CREATE " + relation.SourceTable + " ID:" + relation.DrawingItemId.ToString(CultureInfo.InvariantCulture));
            }
            foreach (var relation in graphicRelationsToUpdate)
            {
                _drawingConvertedGraphicRelationDao.Update(connection, relation);
                _logger.Info("UPDATE " + relation.SourceTable + " ID:" + relation.DrawingItemId.ToString(CultureInfo.InvariantCulture));
            }
            // Holds both the relations already removed by DeleteObsoleteObjects and the stale ones
            // found for drawings that are kept; each entry is passed to DeleteById and logged.
            foreach (var relation in obsoleteGraphicRelationsToDelete)
            {
                _drawingConvertedGraphicRelationDao.DeleteById(connection, relation.Id);
                _logger.Info("DELETE " + relation.SourceTable + " ID:" + relation.DrawingItemId.ToString(CultureInfo.InvariantCulture));
            }

            connection.OnServerProgressInfo(workId, 30, 100);

            // Reloaded again so GetXmlDrawing, called while finding updated drawings, builds its
            // XML from the relations as they now stand in the database.
            _allConvertedDrawings.Clear();
            _allConvertedDrawings.AddRange(_drawingConvertedDao.Read(connection));
            allDrawingConvertedUnitRelations.Clear();
            allDrawingConvertedUnitRelations.AddRange(_drawingConvertedUnitRelationDao.Read(connection));
            _drawingConvertedGraphicRelations.Clear();
            _drawingConvertedGraphicRelations.AddRange(_drawingConvertedGraphicRelationDao.Read(connection));

            //Update changed drawings to rTouch5.0
            var updatedRTouchDrawings = new List<DrawingConverted>(GetUpdatedRTouchDrawings(drawings, drawingsWithoutRelations));
            foreach (var drawing in updatedRTouchDrawings)
            {
                _drawingConvertedDao.Update(connection, drawing);
                _logger.Info("UPDATE " + drawing.GetType() + " ID:" + drawing.Id.ToString(CultureInfo.InvariantCulture));
            }

            connection.OnServerProgressInfo(workId, 35, 100);

            // For each rewritten drawing, each of its unit relations is passed to Update as read;
            // this method changes no field on them.
            foreach (var drawingConverted in updatedRTouchDrawings)
            {
                foreach (var drawingConvertedUnitRelation in allDrawingConvertedUnitRelations.FindAll(relation => relation.DrawingConvertedId == drawingConverted.Id))
                {
                    _drawingConvertedUnitRelationDao.Update(connection, drawingConvertedUnitRelation);
                }
            }
        }

        /// <summary>
        /// Deletes child rows before parents: unit relations, then graphic relations, then the
        /// converted drawings they point at through DrawingConvertedId. Returns the graphic
        /// relations it deleted so the caller can log them with the other deletions.
        /// </summary>
        private List<DrawingConvertedGraphicRelation> DeleteObsoleteObjects(IRaSystemConnection connection,
            List<DrawingConvertedUnitRelation> drawingConvertedUnitRelations, List<Drawing> allDrawings, List<Drawing> drawingsWithoutRelations)
        {
            var deletedRTouchDrawings = GetDeletedRTouchDrawings(allDrawings, drawingsWithoutRelations);
            var drawingGraphicRelationsToDelete = new List<DrawingConvertedGraphicRelation>(GetDrawingConvertedGraphicRelationsToDelete(_drawingConvertedGraphicRelations, deletedRTouchDrawings));

            foreach (var unitRelation in new List<DrawingConvertedUnitRelation>(GetDrawingConvertedUnitRelationsToDelete(drawingConvertedUnitRelations, deletedRTouchDrawings)))
            {
                _drawingConvertedUnitRelationDao.DeleteById(connection, unitRelation.Id);
            }
            foreach (var delGraphicRelation in drawingGraphicRelationsToDelete)
            {
                _drawingConvertedGraphicRelationDao.DeleteById(connection,delGraphicRelation.Id);
            }
            foreach (var deletedRTouchDrawing in deletedRTouchDrawings)
            {
                _drawingConvertedDao.DeleteById(connection,deletedRTouchDrawing);
            }
            return drawingGraphicRelationsToDelete;
        }

        /// <summary>
        /// ReadDrawings gives the list of drawings; each one is then read again by id with
        /// ReadDrawing, and those per-id results are what this method returns and what callers
        /// later search for Items.
        /// </summary>
        private List<Drawing> GetAllDrawings(IRaSystemConnection connection)
        {
            var tmpDrawings = _drawingLogic.ReadDrawings(connection);
            var drawings = new List<Drawing>();
            foreach (var drawing in tmpDrawings)
            {
                drawings.Add(_drawingLogic.ReadDrawing(connection, drawing.Id));                  
            }
            return drawings;
        }

        /// <summary>
        /// Builds the list of drawings with no unit relation, matched on DrawingId. With no unit
        /// relations at all, every drawing lands here and the run removes every converted drawing.
        /// </summary>
        private List<Drawing> GetDrawingsWithoutRelations(IRaSystemConnection connection, List<Drawing> allDrawings)
        {
            var drawingUnitRelations = _drawingLogic.ReadUnitRelations(connection);
            var drawingsWithoutRelations = new List<Drawing>();
            foreach (var drawing in allDrawings)
            {
                if(drawingUnitRelations.Find(r => r.DrawingId == drawing.Id) == null)
                    drawingsWithoutRelations.Add(_drawingLogic.ReadDrawing(connection, drawing.Id));
            }
            return drawingsWithoutRelations;
        }

        /// <summary>
        /// Matches on Id only, so drawings read separately (as this class does in GetAllDrawings
        /// and GetDrawingsWithoutRelations) still compare equal.
        /// </summary>
        private bool IsFound(Drawing drawing, List<Drawing> drawings)
        {
            if (drawings.Find(dwr => dwr.Id == drawing.Id) != null)
                return true;
            return false;
        }

        /// <summary>
        /// Uses exact type equality, so a subclass of one of these four types does not count.
        /// Cameras and attendance areas are not in the list, so no relation is created for them
        /// here even though other helpers accept those types.
        /// </summary>
        private bool SupportedObjects(DrawingItem drawingItem)
        {
            return drawingItem.GetType() == typeof(DrawingAlarmSection) ||
            drawingItem.GetType() == typeof(DrawingAlarmArea) ||
            drawingItem.GetType() == typeof(DrawingDoor) ||
            drawingItem.GetType() == typeof(DrawingLinkDrawing);
        }

        /// <summary>
        /// For each kept drawing, adds one background relation (source table DRAWING, item id equal
        /// to the drawing id, central unit connection 0) if none exists, and one relation per
        /// supported item that has none with the same item id and source table. A door gets a
        /// second relation for its opened icon when that icon has a graphic object.
        /// GetGraphicObject throws if a needed graphic is missing, which stops the whole run.
        /// </summary>
        private List<DrawingConvertedGraphicRelation> GetDrawingConvertedRelationsToCreate(List<Drawing> allDrawings, List<Drawing> drawingsWithoutRelations)
        {
            var graphicRelationsToCreate = new List<DrawingConvertedGraphicRelation>();
            foreach (var drawing in allDrawings)
            {                
                if (IsFound(drawing, drawingsWithoutRelations)) 
                    continue;

                // Narrows the relations to this drawing's converted row once, so the item checks
                // below only search within it.
                var itemRelations = _drawingConvertedGraphicRelations.FindAll(relation => relation.DrawingConvertedId == GetDrawingConvertedId(drawing));

                if (itemRelations.Find(relation => relation.DrawingItemId == drawing.Id && relation.SourceTable == RaTable.DRAWING) == null)
                {
                    graphicRelationsToCreate.Add(new DrawingConvertedGraphicRelation
                    {
                        CentralUnitConnectionId = 0,
                        DrawingConvertedGraphicId = GetGraphicObject(drawing).Id,
                        DrawingConvertedId = GetDrawingConvertedId(drawing),
                        DrawingItemId = drawing.Id,
                        Id = 0,
                        SourceTable = RaTable.DRAWING
                    });
                }

                drawing.Items.Where(SupportedObjects)
                    .ToList().ForEach(item =>
                    {
                        // An item counts as present when any relation has its id and its source
                        // table; items in different tables can share an id, so the table must
                        // match too.
                        if (itemRelations.Find(relation =>
                                relation.DrawingItemId == item.Id &&
                                relation.SourceTable == DrawingItemTable.GetSourceTable(item)) == null)
                        {
                            graphicRelationsToCreate.Add(new DrawingConvertedGraphicRelation
                            {
                                Id = 0,
                                DrawingItemId = item.Id,
                                DrawingConvertedId = GetDrawingConvertedId(drawing),
                                DrawingConvertedGraphicId = GetGraphicObject(item).Id,
                                CentralUnitConnectionId = GetCentralUnitConnectionId(item),
                                SourceTable = DrawingItemTable.GetSourceTable(item)
                            });

                            DrawingConvertedGraphic openedIconGraphic;
                            // The assignment inside the condition runs only for doors; a door
                            // whose opened icon has no graphic object gets only the closed-icon
                            // relation.
                            if (item is DrawingDoor && (openedIconGraphic = GetOpenedIconGraphic(item)) != null)
                            {
                                graphicRelationsToCreate.Add(new DrawingConvertedGraphicRelation
                                {
                                    Id = 0,
                                    DrawingItemId = item.Id,
                                    DrawingConvertedId = GetDrawingConvertedId(drawing),
                                    DrawingConvertedGraphicId = openedIconGraphic.Id,
                                    CentralUnitConnectionId = GetCentralUnitConnectionId(item),
                                    SourceTable = DrawingItemTable.GetSourceTable(item)
                                });
                            }
                        }
                    });
            }
            return graphicRelationsToCreate;
        }

        /// <summary>
        /// Doors and link drawings fall through to 0, as do other types not tested here.
        /// </summary>
        private int GetCentralUnitConnectionId(DrawingItem item)
        {
            if (item is DrawingAlarmSection)
                return ((DrawingAlarmSection) item).AlarmSection.CentralUnitConnectionId;
            if (item is DrawingAlarmArea)
                return ((DrawingAlarmArea) item).AlarmArea.CentralUnitConnectionId;
            if (item is DrawingAttendanceArea)
                return ((DrawingAttendanceArea) item).AttendanceArea.CentralUnitConnectionId;
            return 0;
        }

        /// <summary>
        /// Returns copies of existing relations (keeping Id, source table and timestamp) whose
        /// graphic id no longer matches what the drawing or item should show now. Relations for
        /// items that have none at all are left to the create step.
        /// </summary>
        private IEnumerable<DrawingConvertedGraphicRelation> DrawingConvertedRelationsToUpdate(IEnumerable<Drawing> allDrawings, List<Drawing> drawingsWithoutRelations)
        {
            var relationsToUpdate = new List<DrawingConvertedGraphicRelation>();

            foreach (var drawing in allDrawings)
            {                
                if (IsFound(drawing, drawingsWithoutRelations)) continue;

                // The background relation is the one in DRAWING table for this converted drawing;
                // it is updated only when its graphic id differs from the drawing's current
                // background graphic.
                var itemRelations = _drawingConvertedGraphicRelations.FindAll(relation => relation.DrawingConvertedId == GetDrawingConvertedId(drawing));
                var backgroundRelation = itemRelations.Find(relation => relation.DrawingConvertedId == GetDrawingConvertedId(drawing) && relation.SourceTable == RaTable.DRAWING);

                if (backgroundRelation != null && backgroundRelation.DrawingConvertedGraphicId != GetGraphicObject(drawing).Id)
                    relationsToUpdate.Add(new DrawingConvertedGraphicRelation
                    {
                        Id = backgroundRelation.Id,
                        SourceTable = backgroundRelation.SourceTable,
                        CentralUnitConnectionId = backgroundRelation.CentralUnitConnectionId,
                        ChangedTimeStamp = backgroundRelation.ChangedTimeStamp,
                        DrawingConvertedId = GetDrawingConvertedId(drawing),
                        DrawingConvertedGraphicId = GetGraphicObject(drawing).Id,
                        DrawingItemId = drawing.Id
                    });

                foreach (var drawingItem in drawing.Items.Where(SupportedObjects))
                {
                    var itemSourceTable = DrawingItemTable.GetSourceTable(drawingItem);
                    var itemRelationsOld = itemRelations.FindAll(relation => relation.DrawingItemId == drawingItem.Id && relation.SourceTable == itemSourceTable);

                    if (itemRelationsOld == null)
                        continue;

                    // A door can have two relations, one per icon. Relations already pointing at
                    // the current closed or opened graphic are taken out and that target is
                    // zeroed; any target still nonzero then takes over the next leftover relation.
                    // Example: relations R1 to graphic 5 and R2 to graphic 9, closed icon now 5
                    // and opened icon now 7. R1 matches, so the closed target becomes 0; nothing
                    // matches 7, so R2 is rewritten to point at 7.
                    if (drawingItem is DrawingDoor)
                    {
                        int closedIconId = GetGraphicObject(drawingItem).Id;
                        // Zero means the opened icon has no graphic object, so no leftover
                        // relation is claimed for it.
                        int openedIconId = GetOpenedIconGraphic(drawingItem) != null ? GetOpenedIconGraphic(drawingItem).Id : 0;

                        var closedIconRelation = itemRelationsOld.Find(relation => relation.DrawingConvertedGraphicId == closedIconId);
                        if (closedIconRelation != null)
                        {
                            itemRelationsOld.Remove(closedIconRelation);
                            closedIconId = 0;
                        }
                        var openedIconRelation = itemRelationsOld.Find(relation => relation.DrawingConvertedGraphicId == openedIconId);
                        if (openedIconRelation != null)
                        {
                            itemRelationsOld.Remove(openedIconRelation);
                            openedIconId = 0;
                        }

                        if (closedIconId > 0)
                        {
                            // Takes the first remaining relation; removing it afterwards keeps the
                            // opened-icon step from claiming the same row.
                            var firstOrDefault = itemRelationsOld.Find(relation => true);
                            if (firstOrDefault != null)
                            {
                                relationsToUpdate.Add(new DrawingConvertedGraphicRelation
                                {
                                    Id = firstOrDefault.Id,
                                    DrawingItemId = firstOrDefault.DrawingItemId,
                                    DrawingConvertedId = GetDrawingConvertedId(drawing),
                                    DrawingConvertedGraphicId = closedIconId,
                                    CentralUnitConnectionId = GetCentralUnitConnectionId(drawingItem),
                                    ChangedTimeStamp = firstOrDefault.ChangedTimeStamp,
                                    SourceTable = firstOrDefault.SourceTable
                                });
                                itemRelationsOld.Remove(firstOrDefault);
                            }
                        }

                        if (openedIconId > 0)
                        {
                            var firstOrDefault = itemRelationsOld.Find(relation => true);
                            if (firstOrDefault != null)
                            {
                                relationsToUpdate.Add(new DrawingConvertedGraphicRelation
                                {
                                    Id = firstOrDefault.Id,
                                    DrawingItemId = firstOrDefault.DrawingItemId,
                                    DrawingConvertedId = GetDrawingConvertedId(drawing),
                                    DrawingConvertedGraphicId = openedIconId,
                                    CentralUnitConnectionId = GetCentralUnitConnectionId(drawingItem),
                                    ChangedTimeStamp = firstOrDefault.ChangedTimeStamp,
                                    SourceTable = firstOrDefault.SourceTable
                                });
                                itemRelationsOld.Remove(firstOrDefault);
                            }
                        }
                    }
                    else
                    {
                        // For non-door items every relation with a different graphic id is
                        // rewritten to the current one, so duplicates for one item all end up
                        // pointing at the same graphic.
                        foreach (var item in itemRelationsOld)
                        {
                            if (item.DrawingConvertedGraphicId == GetGraphicObject(drawingItem).Id)
                                continue;

                            relationsToUpdate.Add(new DrawingConvertedGraphicRelation
                            {
                                Id = item.Id,
                                DrawingItemId = item.DrawingItemId,
                                DrawingConvertedId = GetDrawingConvertedId(drawing),
                                DrawingConvertedGraphicId = GetGraphicObject(drawingItem).Id,
                                CentralUnitConnectionId = GetCentralUnitConnectionId(drawingItem),
                                ChangedTimeStamp = item.ChangedTimeStamp,
                                SourceTable = item.SourceTable
                            });
                        }
                    }
                }                
            }
            return relationsToUpdate;
        }

        /// <summary>
        /// For each kept drawing, marks a relation stale when what it points at is gone. A
        /// background relation is stale when no drawing has its DrawingItemId; an item relation is
        /// stale when the drawing has no item with both that id and that source table. Returned
        /// entries are field-by-field copies of the stored ones.
        /// </summary>
        private List<DrawingConvertedGraphicRelation> GetDrawingConvertedRelationsToDelete(List<Drawing> allDrawings, List<Drawing> drawingsWithoutRelations)
        {
            var graphicRelationsToDelete = new List<DrawingConvertedGraphicRelation>();
            foreach (var drawing in allDrawings)
            {
                if (IsFound(drawing, drawingsWithoutRelations))
                    continue;

                _drawingConvertedGraphicRelations.Where(relation => relation.DrawingConvertedId == GetDrawingConvertedId(drawing)).ToList().ForEach(relation =>
                {
                    if (relation.SourceTable == RaTable.DRAWING)
                    {
                        if (allDrawings.Find(drw => drw.Id == relation.DrawingItemId) == null)
                        {
                            graphicRelationsToDelete.Add(new DrawingConvertedGraphicRelation
                            {
                                CentralUnitConnectionId = relation.CentralUnitConnectionId,
                                Id = relation.Id,
                                ChangedTimeStamp = relation.ChangedTimeStamp,
                                DrawingConvertedGraphicId = relation.DrawingConvertedGraphicId,
                                DrawingConvertedId = relation.DrawingConvertedId,
                                DrawingItemId = relation.DrawingItemId,
                                SourceTable = relation.SourceTable
                            });
                        }
                    }
                    else
                    {
                        if (drawing.Items.Find(item => item.Id == relation.DrawingItemId && DrawingItemTable.GetSourceTable(item) == relation.SourceTable) == null)
                        {
                            graphicRelationsToDelete.Add(new DrawingConvertedGraphicRelation()
                            {
                                CentralUnitConnectionId = relation.CentralUnitConnectionId,
                                Id = relation.Id,
                                ChangedTimeStamp = relation.ChangedTimeStamp,
                                DrawingConvertedGraphicId = relation.DrawingConvertedGraphicId,
                                DrawingConvertedId = relation.DrawingConvertedId,
                                DrawingItemId = relation.DrawingItemId,
                                SourceTable = relation.SourceTable
                            });
                        }
                    }
                });
            }
            return graphicRelationsToDelete;
        }

        /// <summary>
        /// Precondition: a converted row for the drawing is in the cache. If not, Find returns null
        /// and reading Id throws a NullReferenceException, so callers run only after new converted
        /// rows have been created and the cache reloaded.
        /// </summary>
        private int GetDrawingConvertedId(Drawing drawing)
        {
            return _allConvertedDrawings.Find(converted => converted.DrawingId == drawing.Id).Id;
        }

        /// <summary>
        /// Finds the graphic object by icon id and icon source table together. For doors this is
        /// the closed icon; the opened icon is looked up by GetOpenedIconGraphic.
        /// </summary>
        private DrawingConvertedGraphic GetGraphicObject(DrawingItem item)
        {
            var convertedGraphic = _drawingConvertedGraphics.Find(gr => gr.DrawingIconId == GetItemIconId(item) && gr.IconSourceTable == DrawingItemTable.GetItemIconSourceTable(item));
            if (convertedGraphic == null) 
                throw new NoNullAllowedException("Graphic object with id " + item.Id.ToString(CultureInfo.InvariantCulture) + " not found");
            return convertedGraphic;
        }

        /// <summary>
        /// Returns null instead of throwing when no graphic matches, so callers can treat the
        /// opened icon as optional.
        /// </summary>
        private DrawingConvertedGraphic GetOpenedIconGraphic(DrawingItem item)
        {
            return _drawingConvertedGraphics.Find(gr => gr.DrawingIconId == GetOpenedIconId(item) && gr.IconSourceTable == DrawingItemTable.GetItemIconSourceTable(item));
        }

        /// <summary>
        /// A drawing's background graphic is stored with the drawing id as its DrawingIconId and
        /// DRAWING as its source table.
        /// </summary>
        private DrawingConvertedGraphic GetGraphicObject(Drawing drawing)
        {
            var convertedGraphic = _drawingConvertedGraphics.Find(gr => gr.DrawingIconId == drawing.Id && gr.IconSourceTable == RaTable.DRAWING);
            if (convertedGraphic == null)
                throw new NoNullAllowedException("Graphic object for item id not found:" + drawing.Id.ToString(CultureInfo.InvariantCulture));
            return convertedGraphic;
        }

        /// <summary>
        /// Collects every unit relation attached to any of the given converted drawings; an empty
        /// input gives an empty list.
        /// </summary>
        static private IEnumerable<DrawingConvertedUnitRelation> GetDrawingConvertedUnitRelationsToDelete(List<DrawingConvertedUnitRelation> allUnitRelations,
            List<DrawingConverted> drawingsConvertedToDelete)
        {
            var relationsToDelete = new List<DrawingConvertedUnitRelation>();

            foreach (var drawingConverted in drawingsConvertedToDelete)
            {
                var drawingConvertedUnitRelations = allUnitRelations.Where(relation => relation.DrawingConvertedId == drawingConverted.Id);
                relationsToDelete.AddRange(drawingConvertedUnitRelations);
            }

            return relationsToDelete;
        }

        /// <summary>
        /// Same selection as the unit relation version above, over graphic relations.
        /// </summary>
        static private IEnumerable<DrawingConvertedGraphicRelation> GetDrawingConvertedGraphicRelationsToDelete(List<DrawingConvertedGraphicRelation> allGraphicRelations,
            List<DrawingConverted> drawingsConvertedToDelete)
        {
            var relationsToDelete = new List<DrawingConvertedGraphicRelation>();

            foreach (var drawingConverted in drawingsConvertedToDelete)
            {
                var drawingConvertedGraphicRelations = allGraphicRelations.Where(relation => relation.DrawingConvertedId == drawingConverted.Id);
                relationsToDelete.AddRange(drawingConvertedGraphicRelations);
            }

            return relationsToDelete;
        }

        /// <summary>
        /// Areas and link drawings are identified by their own item id, while sections, cameras and
        /// doors use the id of their assigned icon. Any other type throws NotImplementedException,
        /// so a new item type must be added here before it can get a graphic.
        /// </summary>
        static private int GetItemIconId(DrawingItem item)
        {
            if (item is DrawingAttendanceArea)
                return ((DrawingAttendanceArea) item).Id;

            if (item is DrawingAlarmArea)
                return ((DrawingAlarmArea) item).Id;

            if (item is DrawingLinkDrawing)
                return ((DrawingLinkDrawing) item).Id;

            if (item is DrawingAlarmSection)
                return ((DrawingAlarmSection) item).AlarmSectionIcon.Icon.Id;

            if (item is DrawingCamera)
                return ((DrawingCamera) item).CameraIcon.Icon.Id;

            if (item is DrawingDoor)
                return ((DrawingDoor) item).ClosedIcon.Icon.Id;

            throw new NotImplementedException("The type:" + item.GetType() + " is not implemented!");
        }

        /// <summary>
        /// Only doors have an opened icon; 0 is returned for every other type.
        /// </summary>
        static private int GetOpenedIconId(DrawingItem item)
        {
            if (item is DrawingDoor)
                return ((DrawingDoor) item).OpenedIcon.Icon.Id;
            return 0;
        }

        /// <summary>
        /// Creates a converted row only for kept drawings that have none yet. DrawingData stays
        /// null so the update step fills it in.
        /// </summary>
        private List<DrawingConverted> GetNewRTouchDrawings(List<Drawing> allDrawings, List<Drawing> drawingsWithoutRelations)
        {
            var drawings = new List<DrawingConverted>();

            foreach (var drawing in allDrawings)
            {                
                if (IsFound(drawing, drawingsWithoutRelations)) 
                    continue;

                if (_allConvertedDrawings.Find(converted => converted.DrawingId == drawing.Id) != null) continue;

                drawings.Add(new DrawingConverted
                {
                    ChangedTimeStamp = drawing.ChangedTimeStamp,
                    Id = 0,
                    DrawingData = null,
                    DrawingName = drawing.Name,
                    DrawingType = DataFormatType.CONCATENATED_OBJECTS,
                    DrawingId = drawing.Id
                });
            }

            return drawings;
        }

        /// <summary>
        /// A drawing counts as changed when any of these holds, checked in order: it has no data
        /// yet, the leading part of its timestamp differs, its name differs, or the freshly built
        /// XML differs byte for byte from the stored data. The returned row keeps the stored id and
        /// timestamp and carries the new name and XML.
        /// </summary>
        private List<DrawingConverted> GetUpdatedRTouchDrawings(List<Drawing> allDrawings, List<Drawing> drawingsWithoutRelations)
        {
            var drawings = new List<DrawingConverted>();

            foreach (var drawing in allDrawings)
            {                
                if (IsFound(drawing, drawingsWithoutRelations)) continue;

                DrawingConverted converted = _allConvertedDrawings.Find(drw => drw.DrawingId == drawing.Id);

                if (converted == null)
                    continue;

                bool hasChanged = false;
                // Compares only the characters from index 1 up to the first "/" found at or after
                // index 2. Example: for "x123/abc" IndexOf returns 4 and Substring(1, 3) gives
                // "123". A timestamp with no "/" there makes IndexOf return -1 and Substring throw
                // ArgumentOutOfRangeException.
                if (converted.DrawingData == null) hasChanged = true;
                else if (drawing.ChangedTimeStamp.Substring(1, drawing.ChangedTimeStamp.IndexOf("/", 2, StringComparison.Ordinal) - 1) != converted.ChangedTimeStamp.Substring(1, converted.ChangedTimeStamp.IndexOf("/", 2, StringComparison.Ordinal) - 1))
                    hasChanged = true;
                else if (converted.DrawingName != drawing.Name) hasChanged = true;
                else if (!converted.DrawingData.SequenceEqual(Encoding.UTF8.GetBytes(GetXmlDrawing(drawing)))) hasChanged = true;

                if (!hasChanged) continue;

                drawings.Add(new DrawingConverted
                {
                    ChangedTimeStamp = converted.ChangedTimeStamp,
                    Id = converted.Id,
                    DrawingData = Encoding.UTF8.GetBytes(GetXmlDrawing(drawing)),
                    DrawingName = drawing.Name,
                    DrawingType = DataFormatType.CONCATENATED_OBJECTS,
                    DrawingId = drawing.Id
                });
            }

            return drawings;
        }

        /// <summary>
        /// Converted rows whose source drawing no longer exists, or still exists but has no unit
        /// relation, are returned for deletion.
        /// </summary>
        private List<DrawingConverted> GetDeletedRTouchDrawings(List<Drawing> allDrawings, List<Drawing> drawingsWithoutRelations)
        {
            var drawings = new List<DrawingConverted>();

            foreach (var convertedDrawing in _allConvertedDrawings)
            {
                var sourceDrawing = allDrawings.Find(drw => drw.Id == convertedDrawing.DrawingId);
                if (sourceDrawing == null || IsFound(sourceDrawing, drawingsWithoutRelations))
                {
                    drawings.Add(new DrawingConverted
                    {
                        ChangedTimeStamp = convertedDrawing.ChangedTimeStamp,
                        Id = convertedDrawing.Id,
                        DrawingData = convertedDrawing.DrawingData,
                        DrawingName = convertedDrawing.DrawingName,
                        DrawingType = DataFormatType.CONCATENATED_OBJECTS,
                        DrawingId = convertedDrawing.DrawingId
                    });
                }
            }
            return drawings;
        }

        /// <summary>
        /// Builds the XML from this drawing's item relations, so only items with a stored relation
        /// appear, and a door with two relations appears twice. It needs the drawing's converted
        /// row and its background relation in the caches; without them the lookups yield null and
        /// the method throws. It also relies on the delete step having removed relations whose item
        /// is gone, since each relation's item is dereferenced.
        /// </summary>
        private string GetXmlDrawing(Drawing drawing)
        {
            var drawingConverted = _allConvertedDrawings.Find(converted => converted.DrawingId == drawing.Id);
            var drawingGraphicalObjectRelations = _drawingConvertedGraphicRelations.FindAll(relation => relation.DrawingConvertedId == drawingConverted.Id && relation.SourceTable != RaTable.DRAWING);
            var graphicalObjects = new List<ObjectNode>();
            foreach (var drawingConvertedGraphicRelation in drawingGraphicalObjectRelations)
            {
                DrawingItem drawingObject = drawing.Items.Find(item => item.Id == drawingConvertedGraphicRelation.DrawingItemId && DrawingItemTable.GetSourceTable(item) == drawingConvertedGraphicRelation.SourceTable);
                // Area-shaped items get the bounding box centre added to their location;
                // point-shaped items keep their location.
                var location = AdjustLocationToCenter(drawingObject);
                var labelPosition = GetAreaLabelPosition(drawingObject);

                graphicalObjects.Add(new ObjectNode
                {
                    Type = drawingObject.GetType(),
                    ObjectGuid = GuidFactory.CreateGuid(drawingObject),
                    Angle = GetAngle(drawingObject),
                    LocationX = location.X,
                    LocationY = location.Y,
                    Name = drawingObject.Name,
                    GraphicObjectGuid = GuidFactory.CreateGraphicalObjectGuid(drawingConvertedGraphicRelation.DrawingConvertedGraphicId),
                    ShowObjectTextAttribute = GetShowTextAttribute(drawingObject),
                    ShowObjectIconAttribute = GetShowIconAttribute(drawingObject, drawingConvertedGraphicRelation.DrawingConvertedGraphicId),
                    IconSizeInPercent = GetDrawingItemIconSize(drawingObject),
                    LabelX = labelPosition.X,
                    LabelY = labelPosition.Y,
                    DoorCmdAttribute = GetDoorCmdAttribute(drawingObject)
                });
            }

            var backgroundRelation = _drawingConvertedGraphicRelations.Find(relation =>
                relation.DrawingConvertedId == drawingConverted.Id && relation.SourceTable == RaTable.DRAWING);

            // The result has the form drawing(guid, name, desc, file, show) holding gfxs with one
            // gfx per object. Null name and description are written as empty strings.
            // XDocument.ToString leaves out the declaration, so the stored bytes begin at the
            // drawing element, and the byte comparison in GetUpdatedRTouchDrawings works on that
            // same form.
            var xml = new XDocument(
                new XDeclaration("1.0", "utf-8", null),
                new XElement("drawing",
                    new XAttribute("guid", GuidFactory.CreateDrawingGuid(drawingConverted.Id)),
                    new XAttribute("name", drawing.Name ?? ""),
                    new XAttribute("desc", drawing.Description ?? ""),
                    new XAttribute("file", GuidFactory.CreateGraphicalObjectGuid(backgroundRelation.DrawingConvertedGraphicId)),
                    new XAttribute("show", "{}"),
                    new XElement("gfxs", graphicalObjects.Select(CreateXMLAttributeForGraphicObject))));

            return xml.ToString();
        }

        /// <summary>
        /// Always writes guid, name, file and position. The optional attributes are written only
        /// when they carry a value: angle when above 0, cap when either flag value is above 0, cmd
        /// when not empty, and size when set. labelX and labelY are always written because
        /// GetXmlDrawing sets them from a Point, which is (0,0) for items other than alarm areas
        /// and link drawings.
        /// </summary>
        private XElement CreateXMLAttributeForGraphicObject(ObjectNode objectNode)
        {
            var list = new List<XAttribute>
            {
                new XAttribute("guid", objectNode.ObjectGuid),
                new XAttribute("name", objectNode.Name ?? ""),
                new XAttribute("file", objectNode.GraphicObjectGuid),
                new XAttribute("xpos", objectNode.LocationX),
                new XAttribute("ypos", objectNode.LocationY),
            };

            if (objectNode.Angle > 0)
                list.Add(new XAttribute("angle", objectNode.Angle));

            if (objectNode.ShowObjectTextAttribute > 0 || objectNode.ShowObjectIconAttribute > 0)
            {
                // Text flags fill bits 0, 1 and 4; the icon flag is masked to two bits and moved
                // to bits 2 and 3. Example: a door showing name and position (text 3) with its
                // opened icon (icon 1) gives 3 | 4 = 7.
                int cap = objectNode.ShowObjectTextAttribute | ((objectNode.ShowObjectIconAttribute & 3) << 2);
                list.Add(new XAttribute("cap", cap));
            }

            if (objectNode.DoorCmdAttribute.Length > 0)
                list.Add(new XAttribute("cmd", objectNode.DoorCmdAttribute));

            if (objectNode.IconSizeInPercent != null)
                list.Add(new XAttribute("size", objectNode.IconSizeInPercent));

            if (objectNode.LabelX != null)
                list.Add(new XAttribute("labelX", objectNode.LabelX));

            if (objectNode.LabelY != null)
                list.Add(new XAttribute("labelY", objectNode.LabelY));

            return new XElement("gfx", list);
        }

        /// <summary>
        /// Types other than door, camera and alarm section return null, so their gfx has no size
        /// attribute.
        /// </summary>
        private static int? GetDrawingItemIconSize(DrawingItem drawingItem)
        {
            if (drawingItem is DrawingDoor)
                return ((DrawingDoor)drawingItem).IconSize.IconSizeInPercent;

            if (drawingItem is DrawingCamera)
                return ((DrawingCamera)drawingItem).IconSize.IconSizeInPercent;

            if (drawingItem is DrawingAlarmSection)
                return ((DrawingAlarmSection)drawingItem).IconSize.IconSizeInPercent;

            return null;
        }

        /// <summary>
        /// Gives the label position relative to the area's bounding box centre, cast to int.
        /// Example: label at (60, 30) and centre (20, 10) give (40, 20).
        /// </summary>
        private Point GetAreaLabelPosition(DrawingItem drawingItem)
        {
            if (drawingItem is DrawingAlarmArea)
            {
                var area = (DrawingAlarmArea)drawingItem;
                var areaCenter = GetCenterOfArea(area.AreaCorners);
                return new Point((int)(area.LabelX - areaCenter.X), (int)(area.LabelY - areaCenter.Y));
            }

            if (drawingItem is DrawingLinkDrawing)
            {
                var area = (DrawingLinkDrawing)drawingItem;
                var areaCenter = GetCenterOfArea(area.AreaCorners);
                return new Point((int)(area.LabelX - areaCenter.X), (int)(area.LabelY - areaCenter.Y));
            }

            return new Point(0,0);
        }

        /// <summary>
        /// For areas and link drawings the returned point is the item location plus the bounding
        /// box centre of its corners. Example: location (100, 50) and corners spanning (0, 0) to
        /// (40, 20) give centre (20, 10) and result (120, 60). Unsupported types are logged as
        /// fatal and then thrown.
        /// </summary>
        private Point AdjustLocationToCenter(DrawingItem drawingItem)
        {
            if (drawingItem is DrawingAlarmArea)
            {
                var centerOfArea = GetCenterOfArea(((DrawingAlarmArea)drawingItem).AreaCorners);
                return new Point(drawingItem.LocationOnDrawing.X + centerOfArea.X, drawingItem.LocationOnDrawing.Y + centerOfArea.Y);
            }

            if (drawingItem is DrawingAttendanceArea)
            {
                var centerOfArea = GetCenterOfArea(((DrawingAttendanceArea)drawingItem).AreaCorners);
                return new Point(drawingItem.LocationOnDrawing.X + centerOfArea.X, drawingItem.LocationOnDrawing.Y + centerOfArea.Y);
            }

            if (drawingItem is DrawingLinkDrawing)
            {
                var centerOfArea = GetCenterOfArea(((DrawingLinkDrawing)drawingItem).AreaCorners);
                return new Point(drawingItem.LocationOnDrawing.X + centerOfArea.X, drawingItem.LocationOnDrawing.Y + centerOfArea.Y);
            }            

            if (drawingItem is DrawingAlarmSection)
            {
                return new Point(drawingItem.LocationOnDrawing.X, drawingItem.LocationOnDrawing.Y);
            }

            if (drawingItem is DrawingCamera)
            {
                return new Point(drawingItem.LocationOnDrawing.X, drawingItem.LocationOnDrawing.Y);
            }

            if (drawingItem is DrawingDoor)
            {
                return new Point(drawingItem.LocationOnDrawing.X, drawingItem.LocationOnDrawing.Y);
            }

            var exception = new NotImplementedException("The object type is not supported. " + drawingItem.GetType());
            _logger.Fatal(exception);
            throw exception;
        }

        /// <summary>
        /// Returns the midpoint of the bounding box, not the average of the points; integer
        /// division rounds toward zero. Example: X from 10 to 25 gives 15 / 2 = 7, plus 10, so 17.
        /// An empty list makes Max throw InvalidOperationException.
        /// </summary>
        private static Point GetCenterOfArea(List<Point> points)
        {
            int maxX = points.Max(point => point.X);
            int minX = points.Min(point => point.X);
            int maxY = points.Max(point => point.Y);
            int minY = points.Min(point => point.Y);
            int midX = ((maxX - minX) / 2) + minX;
            int midY = ((maxY - minY) / 2) + minY;

            return new Point(midX, midY);
        }

        /// <summary>
        /// Bit 0 is always "show name"; bit 1 holds the second text flag (door position, section
        /// alarm address, camera index); link drawings use bit 4 for allowing alarms to continue
        /// into linked drawings. Types not listed return 0.
        /// </summary>
        private int GetShowTextAttribute(DrawingItem drawingItem)
        {
            if (drawingItem is DrawingDoor)
            {
                var drawingDoor = (DrawingDoor)drawingItem;
                return (drawingDoor.ShowNameOnDrawing.IsActivated ? 1 : 0) + ((drawingDoor.ShowPosOnDrawing.IsActivated ? 1 : 0) << 1);
            }

            if (drawingItem is DrawingAlarmArea)
            {
                var drawingAlarmArea = (DrawingAlarmArea)drawingItem;
                return (drawingAlarmArea.ShowNameOnDrawing.IsActivated ? 1 : 0);
            }

            if (drawingItem is DrawingAlarmSection)
            {
                var drawingAlarmSection = (DrawingAlarmSection)drawingItem;
                return (drawingAlarmSection.ShowNameOnDrawing.IsActivated ? 1 : 0) + ((drawingAlarmSection.ShowAlarmAddressOnDrawing.IsActivated ? 1 : 0) << 1);
            }

            if (drawingItem is DrawingAttendanceArea)
            {
                var drawingAttendanceArea = (DrawingAttendanceArea)drawingItem;
                return (drawingAttendanceArea.ShowNameOnDrawing.IsActivated ? 1 : 0);
            }

            if (drawingItem is DrawingCamera)
            {
                var drawingCamera = (DrawingCamera)drawingItem;
                return (drawingCamera.ShowNameOnDrawing.IsActivated ? 1 : 0) + ((drawingCamera.ShowIndexOnDrawing.IsActivated ? 1 : 0) << 1);
            }

            if (drawingItem is DrawingLinkDrawing)
            {
                var drawingLinkDrawing = (DrawingLinkDrawing)drawingItem;
                return (drawingLinkDrawing.ShowNameOnDrawing.IsActivated ? 1 : 0) +
                       ((drawingLinkDrawing.AllowAlarmToContinueInLinksToDrawing.IsActivated ? 1 : 0) << 4);
            }

            return 0;
        }

        /// <summary>
        /// Returns 1 only when the relation's graphic is a drawing item icon matching the door's
        /// opened icon; closed icons, non-doors and unknown graphic ids all give 0.
        /// </summary>
        private int GetShowIconAttribute(DrawingItem drawingItem, int grapicalObjectId)
        {
            if (drawingItem is DrawingDoor)
            {
                var grapicalObject = _drawingConvertedGraphics.Find(item => item.Id == grapicalObjectId && item.IconSourceTable == RaTable.DRAWING_ITEM_ICON);
                if (grapicalObject != null)
                {
                    var drItem = (DrawingDoor)drawingItem;
                    if (drItem.ClosedIcon.Icon.Id == grapicalObject.DrawingIconId)
                        return 0;
                    if (drItem.OpenedIcon.Icon.Id == grapicalObject.DrawingIconId)
                        return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Builds a list of door commands separated by "/". Each group uses the non-short-circuit
        /// "|" so every active command is appended; when any command in the first group is active,
        /// UNLOCKED_BY_CARD_OR_CODE follows it, and when any in the second group is active,
        /// PINCODE_MODE follows. A non-door item, or a door with nothing active, gives an empty
        /// string, so no cmd attribute is written.
        /// </summary>
        private string GetDoorCmdAttribute(DrawingItem drawingItem)
        {
            string doorcmd = "";
            var drItem = drawingItem as DrawingDoor;
            if (drItem == null)
                return doorcmd;

            if (AddTimedCmdAttribute(ref doorcmd, drItem.AllowUnlockDoorAsTimeCode, DoorManoverControl.UNLOCK) |
                AddBoolAccessLevelCmdAttribute(ref doorcmd, drItem.AllowDoorOpenType1, DoorManoverControl.CARD_AND_CODE_REQUIRED_WITH_LONG_OPERATIONTIME) |
                AddBoolAccessLevelCmdAttribute(ref doorcmd, drItem.AllowDoorOpenType2, DoorManoverControl.CARD_AND_CODE_REQUIRED_WITH_DOUBLE_OPERATIONTIME) |
                AddBoolAccessLevelCmdAttribute(ref doorcmd, drItem.AllowLockDoorAsCode, DoorManoverControl.LOCKED_BY_CARD_OR_CODE))
            {
                AddCmdAttribute(ref doorcmd, DoorManoverControl.UNLOCKED_BY_CARD_OR_CODE);
            }

            if (AddTimedCmdAttribute(ref doorcmd, drItem.AllowUnlockDoor, DoorManoverControl.UNLOCKED) |
                AddTimedCmdAttribute(ref doorcmd, drItem.AllowSetCardOnlyOnDoor, DoorManoverControl.UNLOCKED_BY_ONLY_CARD) |
                AddTimedCmdAttribute(ref doorcmd, drItem.AllowSetPinOnlyOnDoor, DoorManoverControl.UNLOCKED_BY_ONLY_PINCODE) |
                AddTimedCmdAttribute(ref doorcmd, drItem.AllowSetCardAndPinOnDoor, DoorManoverControl.UNLOCKED_BY_CARD_AND_PIN) |
                AddTimedCmdAttribute(ref doorcmd, drItem.AllowBlockDoor, DoorManoverControl.FORCED_LOCKED))
            {
                AddCmdAttribute(ref doorcmd, DoorManoverControl.PINCODE_MODE);
            }

            return doorcmd;
        }

        /// <summary>
        /// Appends the numeric command code, then optionally time, option and access level,
        /// separated by commas. Each value is written only when all earlier ones are set, so an
        /// access level without a time is dropped. Example: code C with time 5, option 1 and level
        /// 2 gives "C,5,1,2".
        /// </summary>
        private void AddCmdAttribute(ref string doorCmdAttribute, DoorManoverControl doorCmd, int? time = null, int? option = null, int? accessLevel = null)
        {
            doorCmdAttribute += (doorCmdAttribute.Length > 0 ? "/" : "");
            doorCmdAttribute += ((int)doorCmd).ToString();
            if (time != null)
            {
                doorCmdAttribute += ",";
                doorCmdAttribute += time;
                if (option != null)
                {
                    doorCmdAttribute += ",";
                    doorCmdAttribute += option;
                    if (accessLevel != null)
                    {
                        doorCmdAttribute += ",";
                        doorCmdAttribute += accessLevel;
                    }
                }
            }
        }

        /// <summary>
        /// When the flag is active, appends only the bare command code and reports true; otherwise
        /// leaves the string as it is.
        /// </summary>
        private bool AddBoolCmdAttribute(ref string doorCmdAttribute, BoolProperty boolCmd, DoorManoverControl doorCmd)
        {
            if (boolCmd.IsActivated)
            {
                AddCmdAttribute(ref doorCmdAttribute, doorCmd);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes time and option as 0 so the access level still has its fixed third position after
        /// the code.
        /// </summary>
        private bool AddBoolAccessLevelCmdAttribute(ref string doorCmdAttribute, BoolWithAccessLevelProperty boolCmd, DoorManoverControl doorCmd)
        {
            if (boolCmd.IsActivated)
            {
                AddCmdAttribute(ref doorCmdAttribute, doorCmd, 0, 0, boolCmd.AccessLevel);
                return true;
            }
            return false;
        }

        private bool AddTimedCmdAttribute(ref string doorCmdAttribute, BoolWithTimeSpanProperty timeSpanCmd, DoorManoverControl doorCmd)
        {
            if (timeSpanCmd.IsActivated)
            {
                // The option is 1 when the user may shorten the time span and 0 otherwise.
                AddCmdAttribute(ref doorCmdAttribute, doorCmd, timeSpanCmd.TimeSpan, timeSpanCmd.UserCanShortenTimeSpan ? 1 : 0, timeSpanCmd.AccessLevel);
                return true;
            }
            return false;
        }        

        /// <summary>
        /// Only cameras and alarm sections carry a direction; all other items return 0, so their
        /// gfx gets no angle attribute.
        /// </summary>
        private int GetAngle(DrawingItem drawingItem)
        {
            if (drawingItem is DrawingCamera)
                return ((DrawingCamera)drawingItem).CameraDirection.Angle;
            if (drawingItem is DrawingAlarmSection)
                return ((DrawingAlarmSection)drawingItem).IconDirection.Angle;

            return 0;
        }
    }
}
