/*
 * Declares the drawing operations a client can call: creating, updating and deleting drawings and
 * the icons placed on them, reading drawings whole or paged, fetching backgrounds as raw bytes,
 * managing relations between drawings and units, listing state windows, and publishing. Drawing
 * writes return an int while icon writes return the icon model, so callers handle two result
 * styles. Publishing comes with a progress event and a public OnProgressChangeEvent that takes the
 * same show flag and value that ProgressBarEventArgs carries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using SystemResources;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Drawings, their icons and unit relations, state windows and publishing (implemented by DrawingProvider).
    /// </summary>
    public interface IDrawingProvider
    {
        /// <summary>
        /// PublishWorkRunning has a public setter, so any caller can change it; nothing in this
        /// contract ties its value to PublishDrawings.
        /// </summary>
        bool PublishWorkRunning { get; set; }
        event EventHandler<ProgressBarEventArgs> ProgressChangeEvent;
        int Create(DrawingModel drawing);
        int Update(DrawingModel drawing);
        int UpdateShowInRControl(DrawingModel drawing);
        void Delete(DrawingModel drawing);
        ObservableCollection<DrawingModel> GetDrawings();
        ObservableCollection<DrawingModel> GetAllRControlDrawings(int startPage, int pageSize);
        void ClearServerDrawingCache();
        string GetAlarmSystemAccessLevelNames(int conNumber);
        byte[] GetDrawingBackground(int drawingId);
        byte[] GetDrawingItemBackground(int iconId);
        DrawingModel GetDrawing(int drawingId);
        DrawingModel NewDrawingByCopyingDrawing(DrawingModel drawing);
        DrawingItemModel CreateDrawingItem(DrawingModel drawing, BaseModel templateObject);
        DrawingItemIconModel Create(DrawingItemIconModel icon);
        DrawingItemIconModel Update(DrawingItemIconModel icon);
        void Delete(DrawingItemIconModel icon);
        ObservableCollection<DrawingItemIconModel> GetAllDrawingItemIcons();
        ObservableCollection<DrawingUnitRelationModel> GetAllDrawingUnitRelations();
        DrawingUnitRelationModel GetDrawingUnitRelation(int drawingId, int unitId);
        List<StateWindowTransferObject> GetAllStateWindows(bool overview = false);
        DrawingModel UpgradeIndigrafDrawing(int stateWindowId);
        DrawingUnitRelationModel SetDrawingToUnitRelation(DrawingUnitRelationModel relation);
        void DeleteDrawingToUnitMap(DrawingUnitRelationModel relation);
        void PublishDrawings(int workId);
        void OnProgressChangeEvent(bool progressBarShow, double progressBarValue);
        RelationStatus GetRelationStatus(DrawingUnitRelationModel relation);
    }
}
