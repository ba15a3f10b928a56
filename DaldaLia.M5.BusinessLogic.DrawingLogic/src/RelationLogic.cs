using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using SystemResources;

namespace DaldaLia.M5.BusinessLogic.DrawingLogic
{
	public class RelationLogic
	{
        /// <summary>
        /// A relation is valid if it is the latest changed relation on the unit and the relations drawings is the latest drawing on the unit
        /// </summary>
        /// <returns>true if valid false if it is an old corrupt relation on the unit</returns>
		public bool IsTheLatestVersionOnUnit(List<DrawingUnitRelation> allRelations, DrawingUnitRelation currentRelation, Drawing drawing)
        {
            // Holds the newest ChangedTimeStamp found across allRelations; it stays null if the
            // list is empty.
            string latestRelationChangeTime = null;

            foreach (var relation in allRelations)
            {
                //init
                if (string.IsNullOrEmpty(latestRelationChangeTime))
                {
                    latestRelationChangeTime = relation.ChangedTimeStamp;
                }

                //if the comparison returns true then the second value is newer
                if (RaStampModifiedComparer.IsNewer(latestRelationChangeTime, relation.ChangedTimeStamp))
                {
                    latestRelationChangeTime = relation.ChangedTimeStamp;
                }
            }

            // The current relation fails if its stamp is newer than the newest one in the list,
            // which means it is not part of allRelations.
            if (RaStampModifiedComparer.IsNewer(currentRelation.ChangedTimeStamp, latestRelationChangeTime))
                return false;

            // The relation also fails if the drawing changed after the latest relation change.
            if (RaStampModifiedComparer.IsNewer(drawing.ChangedTimeStamp, latestRelationChangeTime))
                return false;

            return true;
        }
	}
}
