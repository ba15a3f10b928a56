/*
 * Gives callers the drawing operations, mostly by passing them to the drawing logic object. It
 * adds the rules that span several stores: a drawing that a link drawing references cannot be
 * deleted, a drawing's unit relations are deleted before it, items of a new drawing are written
 * with the new drawing id, and setting a drawing-to-unit relation updates an existing match
 * instead of adding a second one. It also derives a colour status for a relation and a last-sync
 * stamp from the stored change stamps. Apart from the injected collaborators it keeps no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessLogic.DrawingLogic;
using DaldaLia.M5.BusinessLogic.DrawingToRTouch50Converter;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.UsageCounterContract;
using SystemResources;

namespace DaldaLia.M5.BusinessLogic
{
	/// <summary>
	/// Feature keys reported to the usage counter; within this class only PublishDrawing is
	/// recorded.
	/// </summary>
	public enum DrawingFeature
	{
		ReadDrawing,
		SaveDrawing,
		PublishDrawing
	}

	public class DrawingFacade : IDrawingFacade
	{
		/// <summary>
		/// Text identifiers passed to the language service; each enum value is what GetText
		/// receives to pick the entry.
		/// </summary>
		private enum TextTranslations
		{
			DrawingCanNotBeRemovedLinkedToOtherDrawing = 59600,
			CopyOf = 59601,
		}

		private readonly DrawingLogic.DrawingLogic _drawingLogic;
		private readonly DrawingItemFactory _drawingItemFactory;
		private readonly IRcard5000 _rcard5000;
		private readonly ILanguageService _languageService;
		private readonly IDrawingAlarmSectionDao _alarmSectionDao;
		private readonly IDrawingItemIconDao _drawingItemIconDao;
		private readonly IDrawingUnitRelationDao _drawingUnitRelationDao;
		private readonly IDrawingConvertedUnitRelationDao _drawingConvertedUnitRelationDao;
		private readonly ILogger _logger;
		private readonly IndigrafConverter _stateWindowConverter;
		private readonly IDrawingLinkDrawingDao _drawingLinkDrawingDao;
		private readonly IDrawingToRTouch50Converter _rTouch50Converter;
		private readonly IUsageCounter _usageCounter;

		public DrawingFacade(IUsageCounter usageCounter, IDrawingToRTouch50Converter rTouch50Converter, DrawingLogic.DrawingLogic drawingLogic,
			DrawingItemFactory drawingItemFactory, IRcard5000 rcard5000, ILanguageService languageService, IDrawingAlarmSectionDao alarmSectionDao,
			IDrawingItemIconDao drawingItemIconDao, IDrawingUnitRelationDao drawingUnitRelationDao, IDrawingConvertedUnitRelationDao drawingConvertedUnitRelationDao, ILogger logger,
			IndigrafConverter stateWindowConverter, IDrawingLinkDrawingDao drawingLinkDrawingDao)
		{
			_rTouch50Converter = rTouch50Converter;
			_drawingLogic = drawingLogic;
			_drawingItemFactory = drawingItemFactory;
			_rcard5000 = rcard5000;
			_languageService = languageService;
			_alarmSectionDao = alarmSectionDao;
			_drawingItemIconDao = drawingItemIconDao;
			_drawingUnitRelationDao = drawingUnitRelationDao;
			_drawingConvertedUnitRelationDao = drawingConvertedUnitRelationDao;
			_logger = logger;
			_stateWindowConverter = stateWindowConverter;
			_drawingLinkDrawingDao = drawingLinkDrawingDao;
			
			_usageCounter = usageCounter;
		}

		public void RefreshAllDrawingUnitRelations(IRaSystemConnection connection, int workId)
		{
			// Usage is counted before the conversion runs, so it is recorded even when Convert
			// throws.
			_usageCounter.IncrementUsage(UsageStatisticsModule.Drawing, DrawingFeature.PublishDrawing);
			_rTouch50Converter.Convert(connection, workId);
		}

		public DrawingItem CreateDrawingItem(IRaSystemConnection connection, long targetDrawingId, BusinessObject businessObject)
		{
			return _drawingItemFactory.CreateDrawingItem(connection, targetDrawingId, businessObject);
		}


		public Drawing ReadDrawing(IRaSystemConnection connection, int drawingId)
		{
			return _drawingLogic.ReadDrawing(connection, drawingId);
		}

		public Drawing ReadDrawingBackground(IRaSystemConnection connection, int drawingId)
		{
			return _drawingLogic.ReadDrawingBackground(connection, drawingId);
		}

		public DrawingItemIcon ReadDrawingItemBackground(IRaSystemConnection connection, int iconId)
		{
			return _drawingLogic.ReadDrawingItemBackground(connection, iconId);
		}

		public List<Drawing> ReadDrawings(IRaSystemConnection connection)
		{
			return _drawingLogic.ReadDrawings(connection);
		}

		public List<Drawing> ReadDrawingsWithoutImages(IRaSystemConnection connection)
		{
			return _drawingLogic.ReadDrawingsWithoutImages(connection);
		}

		/// <summary>
		/// When another drawing links to this one, it throws with a translated message before
		/// anything is deleted. Otherwise each unit relation that points at the drawing is deleted
		/// one by one, and then the drawing itself. All unit relations are read and then filtered
		/// in memory by DrawingId.
		/// </summary>
		public bool DeleteDrawing(IRaSystemConnection connection, Drawing drawing)
		{
			if (IsDrawingReferenced(connection, drawing))
			{
				throw new Exception(_languageService.GetText(TextTranslations.DrawingCanNotBeRemovedLinkedToOtherDrawing));
			}

			// Remove drawing unit relations related
			List<DrawingUnitRelation> unitRelationByDrawing = _drawingLogic.ReadUnitRelations(connection).FindAll(relation => relation.DrawingId.Equals(drawing.Id));

			foreach (DrawingUnitRelation unitRelation in unitRelationByDrawing)
			{
				_drawingLogic.DeleteUnitRelation(connection, unitRelation.Id);
			}

			return _drawingLogic.DeleteDrawing(connection, drawing);
		}

		/// <summary>
		/// True when any stored link drawing has this drawing as its ReferencedDrawing, compared by
		/// Id. Every check reads all links.
		/// </summary>
		private bool IsDrawingReferenced(IRaSystemConnection connection, Drawing drawing)
		{
			var drawingLinkDrawings = _drawingLinkDrawingDao.Read(connection);
			var drawingReferences = drawingLinkDrawings.FindAll(linkDrawing => linkDrawing.ReferencedDrawing.Id==drawing.Id);

			if (drawingReferences.Count > 0)
			{
				return true;
			}

			return false;
		}

		public Drawing UpdateDrawing(IRaSystemConnection connection, Drawing drawing)
		{
			return _drawingLogic.Update(connection, drawing);
		}

		public Drawing UpdateDrawingShowInRControl(IRaSystemConnection connection, Drawing drawing)
		{
			return _drawingLogic.UpdateShowInRControl(connection, drawing);
		}

		/// <summary>
		/// The drawing is created first so that its Id is known. Each item then gets that Id before
		/// it is written, so that the item rows point at the new drawing. Items come from the
		/// returned drawing, not from the argument.
		/// </summary>
		public Drawing CreateDrawing(IRaSystemConnection connection, Drawing drawing)
		{
			var createdDrawing = _drawingLogic.Create(connection, drawing);

			// Create empty drawing item so that the record is written in database.
			foreach (DrawingItem item in createdDrawing.Items)
			{
				item.DrawingId = createdDrawing.Id;
				_drawingLogic.CreateDrawingItem(connection, item);
			}
			return createdDrawing;
		}

		/// <summary>
		/// Prepares an in-memory copy to be saved as new. The drawing id and every item's id and
		/// DrawingId are reset to 0 so that a later create treats them as new. The name is
		/// formatted through the CopyOf text, with the old name as its argument. Nothing is written
		/// here.
		/// </summary>
		public void TransformToCopyOfDrawing(Drawing drawing)
		{
			drawing.Id = 0;
			drawing.Name = _languageService.GetText(TextTranslations.CopyOf, drawing.Name);
			foreach (DrawingItem item in drawing.Items)
			{
				item.DrawingId = 0;
				item.Id = 0;
			}
		}

		/// <summary>
		/// A stored relation with the same DrawingId and UnitId is looked up first. If one is
		/// found, the six flags of relationToSet are copied onto it and it takes relationToSet's
		/// place, so its stored Id leads to an update. Example: if relation 12 already links
		/// drawing 4 to unit 9, setting drawing 4 for unit 9 updates relation 12; with no match and
		/// Id 0, a new relation is created.
		/// </summary>
		public DrawingUnitRelation SetRelation(IRaSystemConnection connection, DrawingUnitRelation relationToSet)
		{
			DrawingUnitRelation relation = TryFindExistingRelation(connection, relationToSet);

			// If relation match exists on db, perform update instead of creating a new one.
			if (relation != null)
			{
				relation.IsDefaultDrawing = relationToSet.IsDefaultDrawing;
				relation.IsEvacuationPlan = relationToSet.IsEvacuationPlan;
				relation.IsLogonRequired = relationToSet.IsLogonRequired;
				relation.BringToFrontOnAlarm = relationToSet.BringToFrontOnAlarm;
				relation.IsPublicDoorStatePlan = relationToSet.IsPublicDoorStatePlan;
				relation.IsPublicAlarmZonePlan = relationToSet.IsPublicAlarmZonePlan;
				relationToSet = relation;
			}

			DrawingUnitRelation result;
			if (relationToSet.Id != 0) //Only if id is zero is create, and if not, is an update
			{
				result = _drawingLogic.UpdateUnitRelation(connection, relationToSet);
			}
			else
			{
				result = _drawingLogic.CreateUnitRelation(connection, relationToSet);
			}

			// Called for both created and updated relations, with the object the logic returned
			// instead of the argument.
			_drawingLogic.MakePropertiesUniqueForUnit(connection, result);
			return result;
		}

		public DrawingUnitRelation ReadUnitRelationById(IRaSystemConnection connection, int drawingUnitRelationId)
		{
			return _drawingLogic.ReadUnitRelationById(connection, drawingUnitRelationId);
		}

		public List<DrawingUnitRelation> ReadUnitRelations(IRaSystemConnection connection)
		{
			return _drawingLogic.ReadUnitRelations(connection);
		}

		public void DeleteUnitRelations(IRaSystemConnection connection)
		{
			_drawingLogic.DeleteUnitRelations(connection);
		}

		public void DeleteUnitRelationsById(IRaSystemConnection connection, int drawingUnitRelationId)
		{
			_drawingLogic.DeleteUnitRelation(connection, drawingUnitRelationId);
		}

		public Drawing UpgradeIndigrafToDrawing()
		{
			return null;
		}

		/// <summary>
		/// Scans every stored relation and returns the first whose DrawingId and UnitId both match,
		/// or null.
		/// </summary>
		private DrawingUnitRelation TryFindExistingRelation(IRaSystemConnection connection, DrawingUnitRelation relationToSet)
		{
			foreach (DrawingUnitRelation relation in ReadUnitRelations(connection))
			{
				if (relation.DrawingId.Equals(relationToSet.DrawingId))
				{
					if (relation.UnitId.Equals(relationToSet.UnitId))
					{
						return relation;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Red results from a null relation, from any exception, or when there is no converted
		/// record and the relation is not stored. Yellow results when the relation is stored but
		/// not converted. Otherwise the DAO's numeric status for the drawing, unit and parsed time
		/// stamp is cast to RelationStatus.
		/// </summary>
		public RelationStatus GetRelationStatus(IRaSystemConnection connection, DrawingUnitRelation relation)
		{
			if (relation == null)
			{
				return RelationStatus.Red;
			}

			try
			{
				DrawingConvertedUnitRelation convertedRelation = _drawingConvertedUnitRelationDao.ReadByRelation(connection, relation.DrawingId, relation.UnitId);

				if (convertedRelation == null)
				{
					return _drawingUnitRelationDao.ReadById(connection, relation.Id) == null ? RelationStatus.Red : RelationStatus.Yellow;
				}

				// The stamp text is taken from after its first character up to the first '/' found
				// from position 2. It is parsed as yyyyMMddHHmmss with the invariant culture. Text
				// that does not fit this pattern ends in the catch below as Red.
				var timeStamp =
					DateTime.ParseExact(convertedRelation.ChangedTimeStamp.Substring(1, relation.ChangedTimeStamp.IndexOf("/", 2, StringComparison.Ordinal) - 1), "yyyyMMddHHmmss",
						System.Globalization.CultureInfo.InvariantCulture);

				return (RelationStatus) _drawingUnitRelationDao.GetRelationStatus(connection, relation.DrawingId, relation.UnitId, timeStamp);
			}
			catch
			{
				return RelationStatus.Red;
			}
		}

		/// <summary>
		/// Returns the latest stamp of the earliest run of change stamps that each lie within one
		/// second of the one before. Stamps are de-duplicated and sorted, then walked from the
		/// smallest, and the walk stops at the first gap of more than one second from the last
		/// accepted stamp. Example: 10:00:00, 10:00:01 and 10:00:05 give the 10:00:01 stamp. With
		/// no relations, First throws.
		/// </summary>
		public string GetLastSyncRastamp(IRaSystemConnection connection)
		{
			List<DrawingUnitRelation> relations = _drawingUnitRelationDao.Read(connection);
			// The set sorts the stamps as strings, so its order matches time order only as far as
			// the stamp format sorts that way.
			var timestamps = new SortedSet<string>();
			_logger.Debug("Adding dates to sorted collection");
			foreach (DrawingUnitRelation relation in relations)
			{
				timestamps.Add(relation.ChangedTimeStamp);
				_logger.Debug(relation.ChangedTimeStamp);
			}
			_logger.Debug("Reading dates from collection");
			string lastSyncDate = timestamps.First();
			// The first pass compares the first stamp with itself, a gap of zero, so it is always
			// accepted.
			foreach (string timestamp in timestamps)
			{
				_logger.Debug(timestamp);
				TimeSpan timeSpan = RaTimeStampHelper.GetModifiedDate(timestamp).Subtract(RaTimeStampHelper.GetModifiedDate(lastSyncDate));
				if (Math.Abs(timeSpan.TotalSeconds) > 1)
					break;
				lastSyncDate = timestamp;
			}
			return lastSyncDate;
		}

		/// <summary>
		/// Reads all relations and returns null when none links this drawing and unit.
		/// </summary>
		public DrawingUnitRelation ReadUnitRelation(IRaSystemConnection connection, int drawingId, int unitId)
		{
			return ReadUnitRelations(connection).FirstOrDefault(x => x.DrawingId == drawingId && x.UnitId == unitId);
		}

		public List<StateWindow> GetStateWindows(IRaSystemConnection connection, bool overview)
		{
			return _drawingLogic.GetStateWindows(connection, overview);
		}

		public Drawing UpgradeStateWindow(IRaSystemConnection connection, int stateWindowId)
		{
			return _stateWindowConverter.ConvertIndigraf(connection, stateWindowId);
		}

		public List<Drawing> GetAllRControlDrawings(IRaSystemConnection connection, int startRow, int pageSize)
		{
			return _drawingLogic.GetRControlDrawings(connection, startRow, pageSize);
		}
	}
}
