/*
 * Composite key of an alarm section: the area, input or output type, unit and I/O number.
 */
using static SystemResources.Unit;

namespace DaldaLia.M5.RcardModel
{
    public class AlarmSectionCompositeIdModel : BaseModel
    {
        public int AlarmAreaId { get; set; }
        public InputOutputType InputOrOutput { get; set; }
        public int UnitId { get; set; }
        public int UnitInputOutputNumber { get; set; }
    }
}
