
/*
 * Alarm section data, including its composite key, that AlarmSectionStatus.GetInnerModel returns;
 * plain automatic properties that raise no change events.
 */
namespace DaldaLia.M5.RcardModel
{
    public class AlarmSectionModel : BaseModel
    {
        /// <summary>
        /// UnitId is held here and again inside CompositeId; nothing here keeps the two equal.
        /// </summary>
        public AlarmSectionCompositeIdModel CompositeId { get; set; }
        public int UnitId { get; set; }
        public string Name { get; set; }
        public int AlarmAddress { get; set; }
        public int InputPortNumber { get; set; }
        public bool IsVirtualConnection { get; set; }
        public int IconId { get; set; }
        public string TypeName { get; set; }
        public int CentralUnitConnectionId { get; set; }
        public string UnitName { get; set; }
        public string UnitPosition { get; set; }
    }
}
