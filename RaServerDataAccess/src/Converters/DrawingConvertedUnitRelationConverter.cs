/*
 * Converts unit-relation rows between DrawingConvertedUnitRelationBase and
 * DrawingConvertedUnitRelation. The plain id columns map to named properties. Six flags are not
 * columns of their own but entries of the row's Options list, keyed by the constants below.
 * ToBusiness reads each flag from Options with FindValue and casts the result to int; ToBase
 * writes all six back as invariant-culture strings under the same keys.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class DrawingConvertedUnitRelationConverter
    {
        /// <summary>
        /// These keys are used both to read and to write Options. Changing one makes ToBusiness
        /// stop finding values that rows stored under the old key.
        /// </summary>
        private const string OptionKeyDefaultDrawing       = "IsDefaultDrawing";
        private const string OptionKeyEvacuationPlan       = "IsEvacuationPlan";
        private const string OptionKeyIsLogonRequired      = "IsLogonRequired";
        private const string OptionKeyBringToFrontOnAlarm  = "BringToFrontOnAlarm";
        private const string OptionKeyIsPublicDoorStatePlan = "IsPublicDoorStatePlan";
        private const string OptionKeyIsPublicAlarmZonePlan = "IsPublicAlarmZonePlan";

        /// <summary>
        /// Builds the business object: the columns pkDrawingConvertedUnitRelations,
        /// fkDrawingUnitRelation, fkDrawingConverted and fkUnitNumber become Id,
        /// DrawingUnitRelationId, DrawingConvertedId and UnitId.
        /// </summary>
        public static DrawingConvertedUnitRelation ToBusiness(DrawingConvertedUnitRelationBase drawingConvertedUnitRelationBase)
        {
            // Initialize Object
            DrawingConvertedUnitRelation relation = new DrawingConvertedUnitRelation{Id = drawingConvertedUnitRelationBase.pkDrawingConvertedUnitRelations};
            relation.ChangedTimeStamp = drawingConvertedUnitRelationBase.RaStamp;
            relation.DrawingUnitRelationId = drawingConvertedUnitRelationBase.fkDrawingUnitRelation;
            relation.DrawingConvertedId = drawingConvertedUnitRelationBase.fkDrawingConverted;
            relation.UnitId = drawingConvertedUnitRelationBase.fkUnitNumber;
            // Each FindValue call passes the key and a second argument. That argument is 0 for
            // five flags and 1 for IsLogonRequired, and the result is cast to int before it is
            // assigned.
            relation.IsDefaultDrawing = (int) drawingConvertedUnitRelationBase.Options.FindValue(OptionKeyDefaultDrawing, 0);
            relation.IsEvacuationPlan = (int)drawingConvertedUnitRelationBase.Options.FindValue(OptionKeyEvacuationPlan, 0);
            relation.IsLogonRequired = (int)drawingConvertedUnitRelationBase.Options.FindValue(OptionKeyIsLogonRequired, 1);
            relation.BringToFrontOnAlarm = (int)drawingConvertedUnitRelationBase.Options.FindValue(OptionKeyBringToFrontOnAlarm, 0);
            relation.IsPublicDoorStatePlan = (int)drawingConvertedUnitRelationBase.Options.FindValue(OptionKeyIsPublicDoorStatePlan, 0);
            relation.IsPublicAlarmZonePlan = (int)drawingConvertedUnitRelationBase.Options.FindValue(OptionKeyIsPublicAlarmZonePlan, 0);
            return relation;
        }

        public static List<DrawingConvertedUnitRelation> ToBusiness(List<DrawingConvertedUnitRelationBase> drawingConvertedUnitRelationsBase)
        {
            return drawingConvertedUnitRelationsBase.Select(ToBusiness).ToList();
        }

        /// <summary>
        /// Creates a new row whose Options hold exactly these six entries in this order, so any
        /// other entries a stored row's Options had are not part of the returned object. Values are
        /// written with ToString(CultureInfo.InvariantCulture), so the text does not depend on the
        /// current culture; for example, an IsLogonRequired of 1 is stored as the string "1".
        /// </summary>
        public static DrawingConvertedUnitRelationBase ToBase(DrawingConvertedUnitRelation drawingConvertedUnitRelation)
        {
            // Initialize Object
            DrawingConvertedUnitRelationBase dbObj = new DrawingConvertedUnitRelationBase
                {
                    pkDrawingConvertedUnitRelations = drawingConvertedUnitRelation.Id,
                    RaStamp = drawingConvertedUnitRelation.ChangedTimeStamp,
                    fkDrawingUnitRelation = drawingConvertedUnitRelation.DrawingUnitRelationId,
                    fkDrawingConverted = drawingConvertedUnitRelation.DrawingConvertedId,
                    fkUnitNumber = drawingConvertedUnitRelation.UnitId,
                    Options = new ConfigurationOptionList
                        {
                            new ConfigurationOption(OptionKeyDefaultDrawing, drawingConvertedUnitRelation.IsDefaultDrawing.ToString(CultureInfo.InvariantCulture)),
                            new ConfigurationOption(OptionKeyEvacuationPlan, drawingConvertedUnitRelation.IsEvacuationPlan.ToString(CultureInfo.InvariantCulture)),
                            new ConfigurationOption(OptionKeyIsLogonRequired, drawingConvertedUnitRelation.IsLogonRequired.ToString(CultureInfo.InvariantCulture)),
                            new ConfigurationOption(OptionKeyBringToFrontOnAlarm, drawingConvertedUnitRelation.BringToFrontOnAlarm.ToString(CultureInfo.InvariantCulture)),
                            new ConfigurationOption(OptionKeyIsPublicDoorStatePlan, drawingConvertedUnitRelation.IsPublicDoorStatePlan.ToString(CultureInfo.InvariantCulture)),
                            new ConfigurationOption(OptionKeyIsPublicAlarmZonePlan, drawingConvertedUnitRelation.IsPublicAlarmZonePlan.ToString(CultureInfo.InvariantCulture))
                        }
                };
            return dbObj;
        }

        /// <summary>
        /// Converts a list in order with ToBase, giving every element its own new Options list.
        /// </summary>
        public static List<DrawingConvertedUnitRelationBase> ToBase(List<DrawingConvertedUnitRelation> drawingConvertedUnitRelations)
        {
            return drawingConvertedUnitRelations.Select(ToBase).ToList();
        }
    }
}
