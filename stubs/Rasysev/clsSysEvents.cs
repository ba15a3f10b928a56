// Stands in for RaServer's system-event formatter (Rasysev.clsSysEvents): the event's type and numbers as text,
// without the server's translated event texts.
namespace Rasysev
{
    public class clsSysEvents : _clsSysEvents
    {
        public FormatedSysEv GetFormatedSysEvent(ref int Index, ref int Unit, ref string Tid, ref int lType, ref int Param1, ref int Param2, ref int Param3, ref string ParamEx, ref string TextParam, ref int RaSystem, ref bool IsDB)
        {
            return new FormatedSysEv
            {
                TypeText = $"Event type {lType}",
                Text = $"{Tid} system {RaSystem} unit {Unit} event {Index} type {lType} ({Param1}, {Param2}, {Param3}, {ParamEx}) {TextParam}",
            };
        }
    }

    public class FormatedSysEv
    {
        public string TypeText { get; set; }

        internal string Text { get; set; }

        public override string ToString() => Text;
    }
}
