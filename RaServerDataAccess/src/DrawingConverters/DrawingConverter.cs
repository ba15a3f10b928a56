/*
 * Maps drawings between the DrawingBase row and the Drawing business object, including the
 * background image, description, parent id and the ShowInRcontrol flag. The password requirement
 * and zoom level are not columns but entries named IsPasswordProtected and ZoomLevel in the
 * Options list. Reading falls back to false and 100 when an entry is missing, and writing always
 * emits both entries.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.DrawingConverters
{
    using OptionHelper;

    public static class DrawingConverter
    {
        /// <summary>
        ///     Maps a list DrawingsBase to its business type List Drawing.
        /// </summary>
        /// <param name="drawingsBase"> DrawingsBase to convert </param>
        /// <returns> The Drawings business object. </returns>
        public static List<Drawing> ToBusiness(this List<DrawingBase> drawingsBase)
        {
            // A null list throws, while a null element becomes a null Drawing because the
            // single-item overload returns null for it.
            return drawingsBase.Select(ToBusiness).ToList();
        }

        /// <summary>
        ///     Maps a DrawingsBase to its business type Drawing.
        /// </summary>
        public static Drawing ToBusiness(this DrawingBase drawingBase)
        {
            if (drawingBase == null) return null;
            var drawing = new Drawing
            {
                BackgroundImage = drawingBase.DrawingImage,
            };
            drawing.ChangedTimeStamp = drawingBase.RaStamp;
            drawing.Description = drawingBase.Description;
            drawing.ShowInRcontrol = drawingBase.ShowInRcontrol;
            drawing.OperationalModeRequiresPassword = (bool)drawingBase.Options.FindValue("IsPasswordProtected", false);
            drawing.Id = drawingBase.PkDrawing;
            drawing.Name = drawingBase.Name;
            drawing.ZoomLevel = (int)drawingBase.Options.FindValue("ZoomLevel", 100);
            drawing.ParentModelId = drawingBase.FkParent;
            return drawing;
        }

        /// <summary>
        ///     Maps a Drawing to its database type DrawingBase.
        /// </summary>
        public static DrawingBase ToBase(this Drawing drawing)
        {
            // Unlike ToBusiness, this method does not accept a null drawing; it throws on the
            // first property read. The flag is written as "True" or "False" and the zoom as
            // digits, so 150 becomes "150", which is the text ToBusiness reads back.
            return new DrawingBase
            {
                DrawingImage = drawing.BackgroundImage,
                Name = drawing.Name,
                Description = drawing.Description,
                ShowInRcontrol = drawing.ShowInRcontrol,
                PkDrawing = drawing.Id,
                RaStamp = drawing.ChangedTimeStamp,
                FkParent = drawing.ParentModelId,
                Options = new ConfigurationOptionList()
                {
                    new ConfigurationOption()
                    {
                        Value = drawing.OperationalModeRequiresPassword.ToString(CultureInfo.InvariantCulture),
                        Name = "IsPasswordProtected"
                    },
                    new ConfigurationOption()
                    {
                        Value = drawing.ZoomLevel.ToString(CultureInfo.InvariantCulture),
                        Name = "ZoomLevel"
                    }
                }
            };
        }

        public static List<DrawingBase> ToBase(List<Drawing> drawings)
        {
            // Select binds to the single-item ToBase, so each drawing in turn becomes a row; a
            // null element or a null list throws.
            return drawings.Select(ToBase).ToList();
        }
    }
}
