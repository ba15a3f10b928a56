/*
 * Translates drawing-to-unit links between the row type DrawingUnitRelationBase and the business
 * type DrawingUnitRelation, for single objects or lists. Keys, timestamp and unit type map
 * directly. Six boolean flags travel in the row's Options collection under the key names held in
 * the constants. ToBusiness reads each flag by its key, and ToBase rebuilds the collection from
 * scratch, so only these six keys survive a round trip through the business object.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class DrawingUnitRelationConverter
    {
        /// <summary>
        /// Each key is read once in ToBusiness and written once in ToBase, so renaming one changes
        /// both sides together, but rows already stored under the old name would not match the new
        /// key.
        /// </summary>
        private const string OptionKeyDefaultDrawing = "IsDefaultDrawing";
        private const string OptionKeyEvacuationPlan = "IsEvacuationPlan";
        private const string OptionKeyIsLogonRequired = "IsLogonRequired";
        private const string OptionKeyBringToFrontOnAlarm = "BringToFrontOnAlarm";
        private const string OptionKeyIsPublicDoorStatePlan = "IsPublicDoorStatePlan";
        private const string OptionKeyIsPublicAlarmZonePlan = "IsPublicAlarmZonePlan";

        public static DrawingUnitRelation ToBusiness(DrawingUnitRelationBase drawingUnitRelationBase)
        {
            // A null row yields null instead of throwing, so the list overload turns null elements
            // into null entries.
            if (drawingUnitRelationBase == null)
            {
                return null;
            }

            var drawingUnitRelation = new DrawingUnitRelation
            {
                Id = drawingUnitRelationBase.PkDrawingUnitRelation,
                DrawingId = drawingUnitRelationBase.FkDrawing,
                UnitId = drawingUnitRelationBase.FkUnitNumber
            };
            ((BusinessObject) drawingUnitRelation).ChangedTimeStamp = drawingUnitRelationBase.RaStamp;
            // The stored int is cast to the enum with no range check, so a number that matches no
            // named member still converts and is kept as it is.
            drawingUnitRelation.DrawingUnitRelationType =
                (SystemResources.Unit.UnitType) drawingUnitRelationBase.UnitType;
            // Every flag is looked up with a fallback argument, and the result is cast to bool.
            // IsLogonRequired is the only flag given true; the other five are given false.
            drawingUnitRelation.IsDefaultDrawing =
                (bool) drawingUnitRelationBase.Options.FindValue(OptionKeyDefaultDrawing, false);
            drawingUnitRelation.IsEvacuationPlan =
                (bool) drawingUnitRelationBase.Options.FindValue(OptionKeyEvacuationPlan, false);
            drawingUnitRelation.IsLogonRequired =
                (bool) drawingUnitRelationBase.Options.FindValue(OptionKeyIsLogonRequired, true);
            drawingUnitRelation.BringToFrontOnAlarm =
                (bool) drawingUnitRelationBase.Options.FindValue(OptionKeyBringToFrontOnAlarm, false);
            drawingUnitRelation.IsPublicDoorStatePlan =
                (bool) drawingUnitRelationBase.Options.FindValue(OptionKeyIsPublicDoorStatePlan, false);
            drawingUnitRelation.IsPublicAlarmZonePlan =
                (bool) drawingUnitRelationBase.Options.FindValue(OptionKeyIsPublicAlarmZonePlan, false);

            return drawingUnitRelation;
        }

        public static List<DrawingUnitRelation> ToBusiness(List<DrawingUnitRelationBase> drawingUnitRelationsBase)
        {
            // Select keeps order and count; a null list throws ArgumentNullException.
            return drawingUnitRelationsBase.Select(ToBusiness).ToList();
        }

        public static DrawingUnitRelationBase ToBase(DrawingUnitRelation drawingUnitRelation)
        {
            // Unlike ToBusiness there is no null guard, so a null argument throws
            // NullReferenceException on the first property read. bool.ToString gives "True" or
            // "False" in any culture; for example, IsEvacuationPlan = true is stored as the option
            // text "True". RaStamp reads the timestamp through the same BusinessObject cast that
            // ToBusiness writes it through.
            var drawingUnitRelationBase = new DrawingUnitRelationBase
            {
                PkDrawingUnitRelation = drawingUnitRelation.Id,
                FkDrawing = drawingUnitRelation.DrawingId,
                FkUnitNumber = drawingUnitRelation.UnitId,
                RaStamp = ((BusinessObject) drawingUnitRelation).ChangedTimeStamp,
                UnitType = (int) drawingUnitRelation.DrawingUnitRelationType,
                Options = new ConfigurationOptionList
                {
                    new ConfigurationOption(OptionKeyDefaultDrawing,
                        drawingUnitRelation.IsDefaultDrawing.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(OptionKeyEvacuationPlan,
                        drawingUnitRelation.IsEvacuationPlan.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(OptionKeyIsLogonRequired,
                        drawingUnitRelation.IsLogonRequired.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(OptionKeyBringToFrontOnAlarm,
                        drawingUnitRelation.BringToFrontOnAlarm.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(OptionKeyIsPublicDoorStatePlan,
                        drawingUnitRelation.IsPublicDoorStatePlan.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption(OptionKeyIsPublicAlarmZonePlan,
                        drawingUnitRelation.IsPublicAlarmZonePlan.ToString(CultureInfo.InvariantCulture))
                }
            };

            return drawingUnitRelationBase;
        }

        public static List<DrawingUnitRelationBase> ToBase(List<DrawingUnitRelation> drawingUnitRelations)
        {
            // Null elements reach ToBase and throw there, so callers must filter them out first.
            return drawingUnitRelations.Select(ToBase).ToList();
        }
    }
}
