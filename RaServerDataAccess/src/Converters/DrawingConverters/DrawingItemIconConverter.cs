using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.OptionHelper;
using System.Collections.Generic;
using System.Linq;

namespace DaldaLia.M5.RaServerDataAccess.Converters.DrawingConverters
{
    /// <summary>
    /// Converter used to convert drawing item icons between business and db objects.
    /// </summary>
    public static class DrawingItemIconConverter
    {
        /// <summary>
        /// Convert db drawing item icon object to business object.
        /// </summary>
        /// <param name="drawingItemIconBase">Object to convert to business object.</param>
        /// <returns>Converted drawing item icon business object.</returns>
        public static DrawingItemIcon ToBusiness(DrawingItemIconBase drawingItemIconBase)
        {
            // A null record maps to null rather than throwing, so the list overload yields null
            // entries for null elements.
            if (drawingItemIconBase == null)
            {
                return null;
            }
            DrawingItemIcon drawingItemIcon = new DrawingItemIcon
            {
                Id = drawingItemIconBase.PkDrawingItemIcon,
                Name = drawingItemIconBase.Name,
                Description = drawingItemIconBase.Description,
                ItemIcon = drawingItemIconBase.Icon,
                ReadOnly = System.Convert.ToBoolean(drawingItemIconBase.ReadOnly),
                ChangedTimeStamp = drawingItemIconBase.RaStamp,
            };
            return drawingItemIcon;
        }

        /// <summary>
        /// Convert db drawing item icon objects to business objects.
        /// </summary>
        /// <param name="drawingItemIconsBase">Objects to convert to business object.</param>
        /// <returns>List of converted drawing icon business objects.</returns>
        public static List<DrawingItemIcon> ToBusiness(List<DrawingItemIconBase> drawingItemIconsBase)
        {
            // The output keeps the input order and length, null entries included.
            return drawingItemIconsBase.Select(ToBusiness).ToList();
        }

        /// <summary>
        /// Convert business drawing item icon object to db object.
        /// </summary>
        /// <param name="drawingItemIcon">Object to convert to base object.</param>
        /// <returns>Converted drawing item icon base object.</returns>
        public static DrawingItemIconBase ToBase(DrawingItemIcon drawingItemIcon)
        {
            // Icons carry no settings, so an empty option list is written rather than null.
            DrawingItemIconBase drawingItemIconBase = new DrawingItemIconBase()
            {
                PkDrawingItemIcon = drawingItemIcon.Id,
                Name = drawingItemIcon.Name,
                Description = drawingItemIcon.Description,
                Icon = drawingItemIcon.ItemIcon,
                ReadOnly = drawingItemIcon.ReadOnly,
                RaStamp = drawingItemIcon.ChangedTimeStamp,
                Options = new ConfigurationOptionList()
            };
            return drawingItemIconBase;
        }

        /// <summary>
        /// Convert business drawing item icon objects to db objects.
        /// </summary>
        /// <param name="drawingItemIcons">Objects to convert to base object.</param>
        /// <returns>List of converted drawing icon base objects.</returns>
        public static List<DrawingItemIconBase> ToBase(List<DrawingItemIcon> drawingItemIcons)
        {
            return drawingItemIcons.Select(ToBase).ToList();
        }
    }
}
