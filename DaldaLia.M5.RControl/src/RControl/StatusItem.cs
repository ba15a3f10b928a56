/*
 * Pairs a unit status with its model entity and derives the texts a system list shows, sorts and
 * searches on: name, domain, kind, drawing and state. Domain goes from the status's unit id to a
 * unit, then to its domain, through the tables of the shared view model; items order by name,
 * ordinally.
 */
using System;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.RControl
{
    public class StatusItem :IComparable<StatusItem>
    {
        public AbstractUnitStatus Status { get; private set; }
        public BaseModel Entity { get; private set; }

        /// <summary>
        /// Supplies the UnitTable and DomainTable that Domain reads; it is held for no other use.
        /// </summary>
        private readonly RcontrolViewModel _rvm;

        /// <summary>
        /// When GetName returns null or empty, the fallback name is used instead; GetName is called
        /// twice on the non-empty path.
        /// </summary>
        public string Name => string.IsNullOrEmpty(Converters.StatusItemToNameConverter.GetName(Entity))
            ? Converters.StatusItemToNameConverter.GetFallbackName(Entity)
            : Converters.StatusItemToNameConverter.GetName(Entity);

        public string Domain
        {
            get
            {
                // If the status is none of the four kinds tested below, unitId stays -1 and the
                // result is "-" unless a table happens to hold key -1.
                int unitId = -1;
                int domainId = -1;
                string domainName = "-";

                if (Status is DoorStatus)
                {
                    unitId = ((DoorStatus)Status).GetInnerModel().UnitId;
                }
                else if (Status is AlarmAreaStatus)
                {
                    unitId = ((AlarmAreaStatus)Status).GetInnerModel().UnitId;
                }
                else if (Status is AlarmSectionStatus)
                {
                    unitId = ((AlarmSectionStatus)Status).GetInnerModel().UnitId;
                }
                else if (Status is AttendanceStatus)
                {
                    unitId = ((AttendanceStatus)Status).GetInnerModel().UnitId;
                }

                // Two lookups in a row, unit to domain id and domain id to name; a missing key at
                // either step leaves the "-" default.
                if (_rvm.UnitTable.ContainsKey(unitId))
                {
                    domainId = _rvm.UnitTable[unitId].DomainId;
                }
                if (_rvm.DomainTable.ContainsKey(domainId))
                {
                    domainName = _rvm.DomainTable[domainId].Name;
                }

                return domainName;
            }
        }

        /// <summary>
        /// The kind of object, named as its filter button names it; "" for another kind.
        /// </summary>
        public string Type
        {
            get
            {
                // A result of 0 means none of the five model kinds matched, and no text is looked
                // up for it.
                int textId = Entity is AlarmSectionModel ? 62095 : Entity is AlarmAreaModel ? 62096 : Entity is AttendanceAreaModel ? 62097
                    : Entity is CameraModel ? 62098 : Entity is UnitLiteModel ? 62003 : 0;
                return textId == 0 ? "" : Status.LanguageService.GetText(textId);
            }
        }

        /// <summary>
        /// The domain of the object's unit, as the search matches it.
        /// </summary>
        public string Location => Domain;

        /// <summary>
        /// The name of the drawing the status belongs to; "" when it belongs to none.
        /// </summary>
        public string Drawing => Status.Drawing == null ? "" : Status.Drawing.Name;

        public string State => Status.AlarmStatusMessage;

        public StatusItem(AbstractUnitStatus status, BaseModel entity, RcontrolViewModel rvm)
        {
            Status = status;
            Entity = entity;
            _rvm = rvm;
        }
        /// <summary>
        /// Ordinal, so case-sensitive by code point: "Zone" sorts before "area". Expects other to
        /// be non-null.
        /// </summary>
        public int CompareTo(StatusItem other)
        {
            return string.Compare(Name, other.Name, StringComparison.Ordinal);
        }
    }
}
