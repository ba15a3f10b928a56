namespace DaldaLia.M5.BusinessLogic.DrawingToRTouch50Converter;

using DaldaLia.M5.BusinessObjects;

/// <summary>
/// Static helper that decides whether a drawing-to-unit link still matches its converted
/// touch-panel copy, so an unchanged link can be recognised.
/// </summary>
internal class RelationHelper
{
    internal static bool Equals(DrawingUnitRelation relation, DrawingConvertedUnitRelation convertedRelation)
    {
        // Null flags on the source relation count as false, so a missing flag matches a converted
        // false; the unit id must also be equal.
        return (relation.UnitId == convertedRelation.UnitId)
             && ((relation.BringToFrontOnAlarm ?? false) == convertedRelation.BringToFrontOnAlarm)
             && ((relation.IsDefaultDrawing ?? false) == convertedRelation.IsDefaultDrawing)
             && ((relation.IsEvacuationPlan ?? false) == convertedRelation.IsEvacuationPlan)
             && ((relation.IsLogonRequired ?? false) == convertedRelation.IsLogonRequired)
             && ((relation.IsPublicDoorStatePlan ?? false) == convertedRelation.IsPublicDoorStatePlan)
             && ((relation.IsPublicAlarmZonePlan ?? false) == convertedRelation.IsPublicAlarmZonePlan);
    }
}
