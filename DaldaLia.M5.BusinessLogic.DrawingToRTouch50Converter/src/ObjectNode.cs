/*
 * Plain mutable data holder for one placed drawing object. It stores its type, name, object and
 * graphic guids, position, angle, text, icon and door-command attributes, and optional icon size
 * and label coordinates. It contains no logic.
 */
using System;

namespace DaldaLia.M5.BusinessLogic.DrawingToRTouch50Converter
{
    class ObjectNode
    {
        public Type Type { get; set; }
        public string Name { get; set; }

        public string ObjectGuid { get; set; }

        public int LocationX { get; set; }

        public int LocationY { get; set; }

        public int Angle { get; set; }

        public string GraphicObjectGuid { get; set; }

        public int ShowObjectTextAttribute { get; set; }

        public int ShowObjectIconAttribute { get; set; }

        public int? IconSizeInPercent { get; set; }

        public double? LabelX { get; set; }

        public double? LabelY { get; set; }

        public string DoorCmdAttribute { get; set; }

    }
}
