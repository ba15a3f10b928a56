/*
 * Brings the converted-graphic table in line with its sources: item icons, drawing backgrounds,
 * and drawing items that carry an area. SynchronizeGraphicalObjects reads the sources and the
 * stored graphics and relations, then runs three passes for each source kind. One finds sources
 * without a row, one finds rows whose sync stamp differs from the source's change stamp, and one
 * finds rows whose source is gone. The relations of the gone rows are collected too, and
 * UpdateDatabase writes in a fixed order: create, update, delete relations, delete graphics. A
 * stored row is matched to its source by DrawingIconId together with IconSourceTable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using BO = DaldaLia.M5.BusinessObjects;
using DRWG = DaldaLia.M5.BusinessObjects.Drawings;
using DA = DaldaLia.M5.DataAccessContract;
using LOG = DaldaLia.M5.LoggingContract;
using DaldaLia.M5.ImageToolkit;

namespace DaldaLia.M5.BusinessLogic.DrawingToRTouch50Converter
{
    /// <summary>
    /// Holds the data-access objects given at construction, plus snapshots of the compared tables
    /// that are replaced on every SynchronizeGraphicalObjects call. The instance helpers therefore
    /// only see valid data after that call has loaded them, and two overlapping runs on one
    /// instance would overwrite each other's snapshots.
    /// </summary>
    public class RTouch50Graphics
    {
        readonly LOG.ILogger _logger;
        readonly DA.IDrawingAlarmAreaDao _drawingAlarmAreaDao;
        readonly DA.IDrawingConvertedGraphicDao _drawingConvertedGraphicDao;
        readonly DA.IDrawingConvertedGraphicRelationDao _drawingConvertedGraphicRelationDao;
        readonly DA.IDrawingDao _drawingDao;
        readonly DA.IDrawingItemIconDao _drawingItemIconDao;
        readonly DA.IDrawingLinkDrawingDao _drawingLinkDrawingDao;
        /// <summary>
        /// Drawings read at the start of a run; each one's BackgroundImage is the source of a
        /// converted row with IconSourceTable DRAWING.
        /// </summary>
        List<DRWG.Drawing> _allDrawings;
        /// <summary>
        /// Alarm areas followed by link drawings, kept in one list so the area passes treat them
        /// alike; the runtime type of each element decides which table it maps to.
        /// </summary>
        List<DRWG.DrawingItem> _allDrawingItemsWithArea;
        /// <summary>
        /// Every stored converted graphic at the start of the run; the new, updated and obsolete
        /// passes all compare against this same snapshot, so rows created during the run are not in
        /// it.
        /// </summary>
        List<BO.DrawingConvertedGraphic> _allDrawingConvertedGraphics;
        /// <summary>
        /// Every stored relation at the start of the run, used only to find the relations that
        /// point at obsolete graphics.
        /// </summary>
        List<BO.DrawingConvertedGraphicRelation> _allDrawingConvertedGraphicRelations;

        //-------------------------------------------------------------------
        public RTouch50Graphics(LOG.ILogger logger,
          DA.IDrawingAlarmAreaDao drawingAlarmAreaDao,
          DA.IDrawingConvertedGraphicDao drawingConvertedGraphicDao,
          DA.IDrawingConvertedGraphicRelationDao drawingConvertedGraphicRelationDao,
          DA.IDrawingDao drawingDao,
          DA.IDrawingItemIconDao drawingItemIconDao,
          DA.IDrawingLinkDrawingDao drawingLinkDrawingDao)
        {
            this._logger=logger;
            this._drawingAlarmAreaDao=drawingAlarmAreaDao;
            this._drawingConvertedGraphicDao=drawingConvertedGraphicDao;
            this._drawingConvertedGraphicRelationDao=drawingConvertedGraphicRelationDao;
            this._drawingDao=drawingDao;
            this._drawingItemIconDao=drawingItemIconDao;
            this._drawingLinkDrawingDao=drawingLinkDrawingDao;
        }

        //-------------------------------------------------------------------
        public void SynchronizeGraphicalObjects(DA.IRaSystemConnection connection, int workId)
        {
            // Progress is reported as a value out of 100; this method reports 5, 10 and 15, and
            // the database writes that follow report nothing further.
            connection.OnServerProgressInfo(workId, 5, 100);

            // All reads happen before any comparison, so each pass sees the same state of the
            // tables.
            _allDrawingConvertedGraphics=_drawingConvertedGraphicDao.Read(connection);
            var allDrawingItemIcons=this._drawingItemIconDao.Read(connection);
            this._allDrawings=this._drawingDao.Read(connection);
            // The list is built fresh on every run so items from an earlier run do not linger;
            // alarm areas come first, then link drawings.
            this._allDrawingItemsWithArea=new List<DRWG.DrawingItem>();
            _allDrawingItemsWithArea.AddRange(this._drawingAlarmAreaDao.Read(connection));
            _allDrawingItemsWithArea.AddRange(this._drawingLinkDrawingDao.Read(connection));
            this._allDrawingConvertedGraphicRelations=new List<BO.DrawingConvertedGraphicRelation>(this._drawingConvertedGraphicRelationDao.Read(connection));

            // With an empty converted-graphic table every icon, drawing and area item lands here,
            // and the update and obsolete lists stay empty.
            var newGraphicObjects=new List<BO.DrawingConvertedGraphic>();
            newGraphicObjects.AddRange(GetNewDrawingItemIcons(this._allDrawingConvertedGraphics, allDrawingItemIcons));
            newGraphicObjects.AddRange(GetNewDrawingBackgrounds());
            newGraphicObjects.AddRange(GetNewDrawingItemsWithArea());

            connection.OnServerProgressInfo(workId, 10, 100);

            var updatedGraphicObjects=new List<BO.DrawingConvertedGraphic>();
            updatedGraphicObjects.AddRange(GetUpdatedDrawingItemIcons(this._allDrawingConvertedGraphics, allDrawingItemIcons));
            updatedGraphicObjects.AddRange(GetUpdatedDrawingBackgrounds());
            updatedGraphicObjects.AddRange(GetUpdatedDrawingItemsWithArea());

            // For example, if icon 7 has been removed but a row with DrawingIconId 7 and table
            // DRAWING_ITEM_ICON remains, that row is placed here and its relations are gathered in
            // the next step.
            var obsoleteGraphicObjects=new List<BO.DrawingConvertedGraphic>();
            obsoleteGraphicObjects.AddRange(GetObsoleteDrawingItemIcons(this._allDrawingConvertedGraphics, allDrawingItemIcons));
            obsoleteGraphicObjects.AddRange(GetObsoleteDrawingBackgrounds());
            obsoleteGraphicObjects.AddRange(GetObsoleteDrawingItemsWithArea(this._allDrawingConvertedGraphics, this._allDrawingItemsWithArea));

            // Relations are found from the obsolete list itself, so they can only be gathered
            // after all three obsolete passes have run.
            var drawingConvertedGraphicRelationsToDelete=new List<BO.DrawingConvertedGraphicRelation>();
            drawingConvertedGraphicRelationsToDelete.AddRange(GetObsoleteDrawingConvertedGraphicRelations(obsoleteGraphicObjects));

            connection.OnServerProgressInfo(workId, 15, 100);

            // Nothing is written until every list is complete; an exception from any pass above,
            // such as an unsupported area type, leaves the database untouched by this run.
            UpdateDatabase(connection, drawingConvertedGraphicRelationsToDelete, obsoleteGraphicObjects, newGraphicObjects, updatedGraphicObjects);
        }

        //-------------------------------------------------------------------
        void UpdateDatabase(DA.IRaSystemConnection connection, IEnumerable<BO.DrawingConvertedGraphicRelation> drawingConvertedGraphicRelationsToDelete, IEnumerable<BO.DrawingConvertedGraphic> obsoleteGraphicObjects, IEnumerable<BO.DrawingConvertedGraphic> newGraphicObjects, List<BO.DrawingConvertedGraphic> updatedGraphicObjects)
        {
            // New rows are created first, then existing ones updated; each new object reaches
            // Create with the Id of 0 set when it was built.
            foreach(var newGraphicObject in newGraphicObjects)
            {
                _drawingConvertedGraphicDao.Create(connection, newGraphicObject);
                this._logger.Info("ICON CREATE "+newGraphicObject.DrawingIconId.ToString(CultureInfo.InvariantCulture)+" "+ newGraphicObject.IconSourceTable.ToString());
            }
            foreach(var updatedGraphicObject in updatedGraphicObjects)
            {
                this._drawingConvertedGraphicDao.Update(connection, updatedGraphicObject);
                this._logger.Info("ICON UPDATE "+updatedGraphicObject.DrawingIconId.ToString(CultureInfo.InvariantCulture)+" "+ updatedGraphicObject.IconSourceTable.ToString());
            }
            // Relations are deleted before the graphics they reference, so no relation is left
            // pointing at a row that is removed below.
            foreach(var drawingConvertedGraphicRelation in drawingConvertedGraphicRelationsToDelete)
            {
                this._drawingConvertedGraphicRelationDao.DeleteById(connection, drawingConvertedGraphicRelation.Id);
                this._logger.Info("ICON DELETE RELATED"+drawingConvertedGraphicRelation.DrawingConvertedGraphicId.ToString(CultureInfo.InvariantCulture)+" "+ drawingConvertedGraphicRelation.SourceTable.ToString());
            }

            // Only the Id of each obsolete object is passed to the delete; the other copied fields
            // are read solely for the log line.
            foreach(var obsoleteGraphicObject in obsoleteGraphicObjects)
            {
                _drawingConvertedGraphicDao.DeleteById(connection, obsoleteGraphicObject.Id);
                this._logger.Info("ICON DELETE "+obsoleteGraphicObject.DrawingIconId.ToString(CultureInfo.InvariantCulture)+" "+ obsoleteGraphicObject.IconSourceTable.ToString());
            }
        }

        /// <summary>
        /// Collect every relation that refers to one of the given converted graphics
        /// </summary>
        /// <param name="drawingConvertedGraphics"></param>
        /// <returns></returns>
        IEnumerable<BO.DrawingConvertedGraphicRelation> GetObsoleteDrawingConvertedGraphicRelations(List<BO.DrawingConvertedGraphic> drawingConvertedGraphics)
        {
            // Each relation is tested against the whole obsolete list by Find, so the cost grows
            // with the product of both counts; a matching relation is copied into a new object
            // rather than returned as is.
            var deletedDrawingConvertedGraphicRelations=new List<BO.DrawingConvertedGraphicRelation>();
            foreach(var drawingConvertedGraphicRelation in this._allDrawingConvertedGraphicRelations)
            {
                // A relation matches when its DrawingConvertedGraphicId equals the Id of any
                // obsolete graphic; with an empty obsolete list nothing is returned.
                if(drawingConvertedGraphics.Find(delegate(BO.DrawingConvertedGraphic graphic)
                {
                    return graphic.Id==drawingConvertedGraphicRelation.DrawingConvertedGraphicId;
                })!=null)
                {
                    deletedDrawingConvertedGraphicRelations.Add(new BO.DrawingConvertedGraphicRelation
                    {
                        Id=drawingConvertedGraphicRelation.Id,
                        CentralUnitConnectionId=drawingConvertedGraphicRelation.CentralUnitConnectionId,
                        ChangedTimeStamp=drawingConvertedGraphicRelation.ChangedTimeStamp,
                        DrawingConvertedGraphicId=drawingConvertedGraphicRelation.DrawingConvertedGraphicId,
                        DrawingConvertedId=drawingConvertedGraphicRelation.DrawingConvertedId,
                        DrawingItemId=drawingConvertedGraphicRelation.DrawingItemId,
                        SourceTable=drawingConvertedGraphicRelation.SourceTable
                    });
                }
            }

            return deletedDrawingConvertedGraphicRelations;
        }

        /// <summary>
        /// Render Every DrawingItemIcon that we can find
        /// </summary>
        /// <param name="existingConvertedGraphics"></param>
        /// <param name="allDrawingItemIcons"></param>
        /// <returns></returns>
        static IEnumerable<BO.DrawingConvertedGraphic> GetNewDrawingItemIcons(List<BO.DrawingConvertedGraphic> existingConvertedGraphics, IEnumerable<DRWG.DrawingItemIcon> allDrawingItemIcons)
        {
            var newDrawingConvertedGraphics=new List<BO.DrawingConvertedGraphic>();

            foreach(var drawingItemIcon in allDrawingItemIcons)
            {
                // Only the first row with this icon's Id and the DRAWING_ITEM_ICON table counts;
                // rows with the same Id from other tables belong to other sources and are ignored.
                var convertedGraphic=existingConvertedGraphics.Find(delegate(BO.DrawingConvertedGraphic graphic)
                {
                    return graphic.DrawingIconId==drawingItemIcon.Id&&graphic.IconSourceTable==SystemResources.RaTable.DRAWING_ITEM_ICON;
                });
                if(convertedGraphic==null)
                {
                    // The raw ItemIcon bytes are stored unchanged as BMP, and RaStampSync takes
                    // the icon's ChangedTimeStamp so the update pass finds no difference on the
                    // next run.
                    var newConvertedGraphic=new BO.DrawingConvertedGraphic
                    {
                        Id=0,
                        RaStampSync=drawingItemIcon.ChangedTimeStamp,
                        DrawingIconId=drawingItemIcon.Id,
                        GraphicObject=drawingItemIcon.ItemIcon,
                        GraphicType=SystemResources.DataFormatType.BMP,
                        IconSourceTable=SystemResources.RaTable.DRAWING_ITEM_ICON
                    };
                    newDrawingConvertedGraphics.Add(newConvertedGraphic);
                }
            }

            return newDrawingConvertedGraphics;
        }

        /// <summary>
        /// Updated every DrawingItemIcon that has been changed
        /// </summary>
        /// <param name="allDrawingConvertedGraphics"></param>
        /// <param name="allDrawingItemIcons"></param>
        /// <returns></returns>
        static IEnumerable<BO.DrawingConvertedGraphic> GetUpdatedDrawingItemIcons(List<BO.DrawingConvertedGraphic> allDrawingConvertedGraphics, IEnumerable<DRWG.DrawingItemIcon> allDrawingItemIcons)
        {
            var updatedDrawingConvertedGraphics=new List<BO.DrawingConvertedGraphic>();

            foreach(var drawingItemIcon in allDrawingItemIcons)
            {
                var convertedGraphic=allDrawingConvertedGraphics.Find(delegate(BO.DrawingConvertedGraphic graphic)
                {
                    return graphic.DrawingIconId==drawingItemIcon.Id&&graphic.IconSourceTable==SystemResources.RaTable.DRAWING_ITEM_ICON;
                });
                // Any difference between the stamps triggers an update, not only a newer source
                // stamp. For example, a stored row with RaStampSync T1 against an icon whose
                // ChangedTimeStamp is now T2 yields an update carrying the row's Id and T2.
                if(convertedGraphic!=null&&convertedGraphic.RaStampSync!=drawingItemIcon.ChangedTimeStamp)
                {
                    // The row keeps its own Id and ChangedTimeStamp, while the image and
                    // RaStampSync come from the icon.
                    var updatedConvertedGraphic=new BO.DrawingConvertedGraphic
                    {
                        Id=convertedGraphic.Id,
                        DrawingIconId=drawingItemIcon.Id,
                        GraphicObject=drawingItemIcon.ItemIcon,
                        GraphicType=SystemResources.DataFormatType.BMP,
                        IconSourceTable=SystemResources.RaTable.DRAWING_ITEM_ICON,
                        RaStampSync=drawingItemIcon.ChangedTimeStamp,
                        ChangedTimeStamp=convertedGraphic.ChangedTimeStamp
                    };
                    updatedDrawingConvertedGraphics.Add(updatedConvertedGraphic);
                }
            }

            return updatedDrawingConvertedGraphics;
        }


        /// <summary>
        /// Delete all elements that are in DrawingConvertedGraphic but not in DrawingItemIcon based on their IconSourceTable
        /// </summary>
        /// <param name="allDrawingConvertedGraphics"></param>
        /// <param name="allDrawingItemIcons"></param>
        /// <returns></returns>
        static IEnumerable<BO.DrawingConvertedGraphic> GetObsoleteDrawingItemIcons(IEnumerable<BO.DrawingConvertedGraphic> allDrawingConvertedGraphics, List<DRWG.DrawingItemIcon> allDrawingItemIcons)
        {
            var obsoleteDrawingConvertedGraphics=new List<BO.DrawingConvertedGraphic>();
            // Only rows from the DRAWING_ITEM_ICON table are checked here; background and area
            // rows have their own obsolete passes.
            foreach(var drawingConvertedGraphic in allDrawingConvertedGraphics.Where(delegate(BO.DrawingConvertedGraphic graphic)
            {
                return graphic.IconSourceTable==SystemResources.RaTable.DRAWING_ITEM_ICON;
            }))
            {
                // A row is obsolete when no icon has the Id stored in its DrawingIconId.
                var sourceIcon=allDrawingItemIcons.Find(delegate(DRWG.DrawingItemIcon item)
                {
                    return item.Id==drawingConvertedGraphic.DrawingIconId;
                });
                if(sourceIcon==null)
                {
                    // Type and table are set to the icon values here; the filter above already
                    // limits the rows to that table.
                    var obsoleteDrawingConvertedGraphic=new BO.DrawingConvertedGraphic
                    {
                        Id=drawingConvertedGraphic.Id,
                        DrawingIconId=drawingConvertedGraphic.DrawingIconId,
                        GraphicObject=drawingConvertedGraphic.GraphicObject,
                        GraphicType=SystemResources.DataFormatType.BMP,
                        IconSourceTable=SystemResources.RaTable.DRAWING_ITEM_ICON,
                        RaStampSync=drawingConvertedGraphic.RaStampSync
                    };
                    obsoleteDrawingConvertedGraphics.Add(obsoleteDrawingConvertedGraphic);
                }
            }

            return obsoleteDrawingConvertedGraphics;
        }

        /// <summary>
        /// Render every missing Drawing Background
        /// </summary>
        /// <returns></returns>
        List<BO.DrawingConvertedGraphic> GetNewDrawingBackgrounds()
        {
            var newDrawingConvertedGraphics=new List<BO.DrawingConvertedGraphic>();

            // Each drawing yields at most one background row, keyed by the drawing's Id and the
            // DRAWING table.
            foreach(var drawing in this._allDrawings)
            {
                var convertedGraphic=this._allDrawingConvertedGraphics.Find(delegate(BO.DrawingConvertedGraphic drwConv)
                {
                    return drwConv.DrawingIconId==drawing.Id&&drwConv.IconSourceTable==SystemResources.RaTable.DRAWING;
                });
                if(convertedGraphic==null)
                {
                    // The BackgroundImage bytes are stored as JPG without any conversion in this
                    // method.
                    var newConvertedGraphic=new BO.DrawingConvertedGraphic
                    {
                        Id=0,
                        DrawingIconId=drawing.Id,
                        GraphicObject=drawing.BackgroundImage,
                        GraphicType=SystemResources.DataFormatType.JPG,
                        IconSourceTable=SystemResources.RaTable.DRAWING,
                        RaStampSync=drawing.ChangedTimeStamp
                    };
                    newDrawingConvertedGraphics.Add(newConvertedGraphic);
                }
            }

            return newDrawingConvertedGraphics;
        }

        /// <summary>
        /// Render every Drawing Background that has changed
        /// </summary>
        /// <returns></returns>
        List<BO.DrawingConvertedGraphic> GetUpdatedDrawingBackgrounds()
        {
            var updatedDrawingConvertedGraphics=new List<BO.DrawingConvertedGraphic>();

            foreach(var drawing in this._allDrawings)
            {
                var convertedGraphic=this._allDrawingConvertedGraphics.Find(delegate(BO.DrawingConvertedGraphic drwConv)
                {
                    return drwConv.DrawingIconId==drawing.Id&&drwConv.IconSourceTable==SystemResources.RaTable.DRAWING;
                });
                // As with icons, any stamp mismatch counts as a change, and the background bytes
                // are taken again from the drawing.
                if(convertedGraphic!=null&&convertedGraphic.RaStampSync!=drawing.ChangedTimeStamp)
                {
                    var updatedConvertedGraphic=new BO.DrawingConvertedGraphic
                    {
                        Id=convertedGraphic.Id,
                        DrawingIconId=drawing.Id,
                        GraphicObject=drawing.BackgroundImage,
                        GraphicType=SystemResources.DataFormatType.JPG,
                        IconSourceTable=SystemResources.RaTable.DRAWING,
                        RaStampSync=drawing.ChangedTimeStamp,
                        ChangedTimeStamp=convertedGraphic.ChangedTimeStamp
                    };
                    updatedDrawingConvertedGraphics.Add(updatedConvertedGraphic);
                }
            }

            return updatedDrawingConvertedGraphics;
        }

        /// <summary>
        /// Remove every Drawing Background that does not exist
        /// </summary>
        /// <returns></returns>
        List<BO.DrawingConvertedGraphic> GetObsoleteDrawingBackgrounds()
        {
            var deletedDrawingConvertedGraphics=new List<BO.DrawingConvertedGraphic>();
            // Only DRAWING-table rows are examined, and a row is obsolete when no loaded drawing
            // has its DrawingIconId.
            foreach(var drawingConvertedGraphic in this._allDrawingConvertedGraphics.Where(delegate(BO.DrawingConvertedGraphic graphic)
            {
                return graphic.IconSourceTable==SystemResources.RaTable.DRAWING;
            }))
            {
                var sourceDrawing=this._allDrawings.Find(delegate(DRWG.Drawing drawing)
                {
                    return drawing.Id==drawingConvertedGraphic.DrawingIconId;
                });
                if(sourceDrawing==null)
                {
                    // Unlike the icon pass, table and type are copied from the stored row.
                    var obsoleteConvertedGraphic=new BO.DrawingConvertedGraphic
                    {
                        Id=drawingConvertedGraphic.Id,
                        DrawingIconId=drawingConvertedGraphic.DrawingIconId,
                        GraphicObject=drawingConvertedGraphic.GraphicObject,
                        IconSourceTable=drawingConvertedGraphic.IconSourceTable,
                        GraphicType=drawingConvertedGraphic.GraphicType,
                        RaStampSync=drawingConvertedGraphic.RaStampSync
                    };
                    deletedDrawingConvertedGraphics.Add(obsoleteConvertedGraphic);
                }
            }

            return deletedDrawingConvertedGraphics;
        }

        /// <summary>
        /// Render every missing DrawingItem with Area
        /// </summary>
        /// <returns></returns>
        IEnumerable<BO.DrawingConvertedGraphic> GetNewDrawingItemsWithArea()
        {
            var newDrawingConvertedGraphics=new List<BO.DrawingConvertedGraphic>();

            foreach(var item in this._allDrawingItemsWithArea)
            {
                // The target table comes from the item's runtime type, so an alarm area and a link
                // drawing with the same Id map to different rows and never match each other.
                var convertedGraphic=this._allDrawingConvertedGraphics.Find(delegate(BO.DrawingConvertedGraphic drwConv)
                {
                    return drwConv.DrawingIconId==item.Id&&drwConv.IconSourceTable==DrawingItemTable.GetTargetTable(item.GetType());
                });
                if(convertedGraphic==null)
                {
                    // The area is tessellated on creation, so GetAreaFromItem runs once for each
                    // missing item; an item type it does not handle throws here.
                    var newConvertedGraphic=new BO.DrawingConvertedGraphic
                    {
                        Id=0,
                        DrawingIconId=item.Id,
                        GraphicObject=GetAreaFromItem(item),
                        GraphicType=SystemResources.DataFormatType.AREA,
                        IconSourceTable=DrawingItemTable.GetTargetTable(item.GetType()),
                        RaStampSync=item.ChangedTimeStamp
                    };
                    newDrawingConvertedGraphics.Add(newConvertedGraphic);
                }
            }

            return newDrawingConvertedGraphics;
        }

        /// <summary>
        /// Render every DrawingItem with Area that has changed
        /// </summary>
        /// <returns></returns>
        IEnumerable<BO.DrawingConvertedGraphic> GetUpdatedDrawingItemsWithArea()
        {
            var updatedDrawingConvertedGraphics=new List<BO.DrawingConvertedGraphic>();

            foreach(var item in this._allDrawingItemsWithArea)
            {
                var convertedGraphic=this._allDrawingConvertedGraphics.Find(delegate(BO.DrawingConvertedGraphic drwConv)
                {
                    return drwConv.DrawingIconId==item.Id&&drwConv.IconSourceTable==DrawingItemTable.GetTargetTable(item.GetType());
                });
                // The same stamp rule applies as above, and a changed item is tessellated again
                // whatever part of it changed.
                if(convertedGraphic!=null&&convertedGraphic.RaStampSync!=item.ChangedTimeStamp)
                {
                    var updatedConvertedGraphic=new BO.DrawingConvertedGraphic
                    {
                        Id=convertedGraphic.Id,
                        DrawingIconId=item.Id,
                        GraphicObject=GetAreaFromItem(item),
                        GraphicType=SystemResources.DataFormatType.AREA,
                        IconSourceTable=DrawingItemTable.GetTargetTable(item.GetType()),
                        RaStampSync=item.ChangedTimeStamp,
                        ChangedTimeStamp=convertedGraphic.ChangedTimeStamp
                    };
                    updatedDrawingConvertedGraphics.Add(updatedConvertedGraphic);
                }
            }

            return updatedDrawingConvertedGraphics;
        }

        /// <summary>
        /// Map Item to Area
        /// </summary>
        /// <returns></returns>
        static byte[] GetAreaFromItem(DRWG.DrawingItem item)
        {
            List<Point> area;
            // The type tests run in this order and the first match wins; any other DrawingItem
            // type throws NotImplementedException, which stops the whole sync run before its
            // database writes.
            if(item is DRWG.DrawingAlarmArea)
            {
                area=((DRWG.DrawingAlarmArea) item).AreaCorners;
            } else if(item is DRWG.DrawingAttendanceArea)
            {
                area=((DRWG.DrawingAttendanceArea) item).AreaCorners;
            } else if(item is DRWG.DrawingLinkDrawing)
            {
                area=((DRWG.DrawingLinkDrawing) item).AreaCorners;
            }
            else
            {
                throw new NotImplementedException("The type "+item.GetType()+" is not supported.");
            }
            // The corner list is passed straight to Tessellation.Tessellate, and its byte result is
            // stored as the graphic.
            return Tessellation.Tessellate(area);
        }

        /// <summary>
        /// Remove every DrawingItems with Area that do not exist
        /// </summary>
        /// <param name="existingConvertedGraphics"></param>
        /// <param name="allDrawingItemsWithArea"></param>
        /// <returns></returns>
        static IEnumerable<BO.DrawingConvertedGraphic> GetObsoleteDrawingItemsWithArea(IEnumerable<BO.DrawingConvertedGraphic> existingConvertedGraphics, List<DRWG.DrawingItem> allDrawingItemsWithArea)
        {
            var obsoleteDrawingConvertedGraphics=new List<BO.DrawingConvertedGraphic>();
            // Rows are selected by whether DrawingItemTable.ContainsArea accepts their table, so
            // this one pass covers area rows of every such table at once.
            foreach(var convertedGraphic in existingConvertedGraphics.Where(delegate(BO.DrawingConvertedGraphic graphic)
            {
                return DrawingItemTable.ContainsArea(graphic.IconSourceTable);
            })) 
            { 
                // Each stored row is judged on its own, so two rows with the same key both survive
                // while their source exists.
                var sourceItem=allDrawingItemsWithArea.Find(delegate(DRWG.DrawingItem item)
                {
                    // The source must match both the Id and the exact runtime type mapped from the
                    // row's table; because the types are compared with ==, an item of a derived
                    // type would not match and its row would count as obsolete.
                    return item.Id==convertedGraphic.DrawingIconId&&item.GetType()==DrawingItemTable.GetObjectType(convertedGraphic.IconSourceTable);
                });
                if(sourceItem==null)
                {
                    var obsoleteDrawingConvertedGraphic=new BO.DrawingConvertedGraphic
                    {
                        Id=convertedGraphic.Id,
                        DrawingIconId=convertedGraphic.DrawingIconId,
                        GraphicObject=convertedGraphic.GraphicObject,
                        IconSourceTable=convertedGraphic.IconSourceTable,
                        GraphicType=convertedGraphic.GraphicType,
                        RaStampSync=convertedGraphic.RaStampSync
                    };
                    obsoleteDrawingConvertedGraphics.Add(obsoleteDrawingConvertedGraphic);
                }
            }

            return obsoleteDrawingConvertedGraphics;
        }
    }
}
