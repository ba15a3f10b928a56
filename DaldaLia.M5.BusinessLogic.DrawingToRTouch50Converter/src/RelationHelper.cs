/*
 * Decides whether a drawing's unit relation and a converted relation describe the same unit with
 * the same six display and access flags.
 */
namespace DaldaLia.M5.BusinessLogic.DrawingToRTouch50Converter;

using DaldaLia.M5.BusinessObjects;

internal class RelationHelper
{
    /// <summary>
    /// Returns true only when the unit id and all six flags match; the &amp;&amp; chain stops at
    /// the first mismatch, checking the unit id first.
    /// </summary>
    internal static bool Equals(DrawingUnitRelation relation, DrawingConvertedUnitRelation convertedRelation)
    {
        // The converted copy stores each flag as 1 or 0; the unit id must also be equal.
        return (relation.UnitId == convertedRelation.UnitId)
             && ((relation.BringToFrontOnAlarm ? 1 : 0) == convertedRelation.BringToFrontOnAlarm)
             && ((relation.IsDefaultDrawing ? 1 : 0) == convertedRelation.IsDefaultDrawing)
             && ((relation.IsEvacuationPlan ? 1 : 0) == convertedRelation.IsEvacuationPlan)
             && ((relation.IsLogonRequired ? 1 : 0) == convertedRelation.IsLogonRequired)
             && ((relation.IsPublicDoorStatePlan ? 1 : 0) == convertedRelation.IsPublicDoorStatePlan)
             && ((relation.IsPublicAlarmZonePlan ? 1 : 0) == convertedRelation.IsPublicAlarmZonePlan);
    }
}
