/*
 * Converts drawing alarm sections between their database record form (the base class, with flat
 * foreign-key columns and a list of named option strings) and their business object form (nested
 * composite id and typed properties). ToBusiness takes the key columns into an
 * AlarmSectionCompositeId and reads each display or permission setting from the record's options
 * by name. ToBase does the reverse, writing those same settings back as strings formatted with the
 * invariant culture. The list overloads apply the single-item methods to each element in order.
 * The two directions share the same eleven option key names, so a key added or renamed in one
 * method must change in the other.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.DrawingConverters
{
    /// <summary>
    /// A class containing all convert methods for 
    /// drawing alarm section objects.
    /// It will convert alarm section business to base objects and vice versa.
    /// </summary>
    public class DrawingAlarmSectionConverter
    {
        /// <summary>
        /// Converts a collection of drawing alarm section bases to
        /// the business objects.
        /// </summary>
        /// <param name="drawingSectionsBases">Collection of drawing alarm section bases.</param>
        /// <returns>Collection of drawing alarm section business objects.</returns>
        public static List<DrawingAlarmSection> ToBusiness(
            List<DrawingAlarmSectionBase> drawingSectionsBases)
        {
            // Method group conversion picks the single-item ToBusiness overload. A null list makes
            // Select throw ArgumentNullException, and an empty list gives an empty list.
            return drawingSectionsBases
                .Select(ToBusiness)
                .ToList();
        }

        /// <summary>
        /// Converts a drawing alarm section base to
        /// the business objects.
        /// </summary>
        /// <param name="drawingSection">Drawing alarm section base.</param>
        /// <returns>Drawing alarm section business objects.</returns>
        public static DrawingAlarmSection ToBusiness(
            DrawingAlarmSectionBase drawingSection)
        {
            // FkZone, FkUnit, UnitIONumber and the integer Type column together form the composite
            // id of the alarm section. Type is cast to InputOutputType here and cast back to int
            // in ToBase, so the stored number is kept as is. Each option lookup passes a default
            // as its second argument: the point default "0,0" uses the same "X,Y" text that ToBase
            // writes, the permission flags default to "false", the two Show flags default to
            // "true", the icon direction defaults to 0, and the icon size defaults to 100 percent.
            // The icon is built only from the FkDrawingItemIcon id.
            DrawingAlarmSection drawingAlarmSection = new DrawingAlarmSection()
            {
                DrawingId = drawingSection.FkDrawing,
                AlarmSection = new AlarmSection
                {
                    CompositeId =
                        new AlarmSectionCompositeId
                        {
                            AlarmAreaId = drawingSection.FkZone,
                            UnitId = drawingSection.FkUnit,
                            UnitInputOutputNumber = drawingSection.UnitIONumber,
                            InputOrOutput =
                                (SystemResources.Unit.InputOutputType)
                                    drawingSection.Type
                        }
                },
                ChangedTimeStamp = drawingSection.RaStamp,
                Name = drawingSection.Name,
                Description = drawingSection.Description,
                LocationOnDrawing = (System.Drawing.Point)drawingSection.Options.FindValue<System.Drawing.Point>("LocationOnDrawing", "0,0"),
                Id = drawingSection.PkDrawingSection,
                AllowIncludeSection = (BoolProperty)drawingSection.Options.FindValue<BoolProperty>("AllowIncludeSection", "false"),
                AllowOmitSectionPermanently = (BoolProperty)drawingSection.Options.FindValue<BoolProperty>("AllowOmitSectionPermanently", "false"),
                AllowOmitSectionResuming = (BoolProperty)drawingSection.Options.FindValue<BoolProperty>("AllowOmitSectionResuming", "false"),
                AllowOmitSectionUntilAlarmOn = (BoolProperty)drawingSection.Options.FindValue<BoolProperty>("AllowOmitSectionUntilAlarmOn", "false"),
                AllowOmitSectionUntilNextAlarmOn = (BoolProperty)drawingSection.Options.FindValue<BoolProperty>("AllowOmitSectionUntilNextAlarmOn", "false"),
                AllowResetSectionAfterAlarm = (BoolProperty)drawingSection.Options.FindValue<BoolProperty>("AllowResetSectionAfterAlarm", "false"),
                IconDirection = new AngleProperty
                {
                    Angle = (int)drawingSection.Options.FindValue("IconDirection", 0)
                },
                IconSize = new DaldaLia.M5.BusinessObjects.Drawings.DrawingItemIconSizeProperty
                {
                    IconSizeInPercent = (int)drawingSection.Options.FindValue("IconSize", 100)
                },
                ShowAlarmAddressOnDrawing = (BoolProperty)drawingSection.Options.FindValue<BoolProperty>("ShowAlarmAddressOnDrawing", "true"),
                ShowNameOnDrawing = (BoolProperty)drawingSection.Options.FindValue<BoolProperty>("ShowNameOnDrawing", "true"),
                AlarmSectionIcon =
                    new DaldaLia.M5.BusinessObjects.Drawings.DrawingItemIconProperty(
                        drawingSection.FkDrawingItemIcon)
            };
            // A new business object is built on each call, with nothing cached or shared between
            // calls.
            return drawingAlarmSection;
        }

        /// <summary>
        /// Converts a drawingAlarmSection to a base object.
        /// </summary>
        /// <param name="drawingAlarmSection">Drawing alarm section business object.</param>
        /// <returns>Drawing alarm section base.</returns>
        public static DrawingAlarmSectionBase ToBase(
            DrawingAlarmSection drawingAlarmSection)
        {
            // The options list is rebuilt from scratch, so the record carries exactly these eleven
            // keys whatever it held before. Numbers and flags use the invariant culture so that
            // the stored text does not depend on the server's locale. For example, a location of
            // Point(12, 34) becomes "12,34", an angle of 90 becomes "90", and an activated flag
            // becomes the bool text "True". The icon column is taken from
            // AlarmSectionIcon.Icon.Id, which is the reverse of the id passed into the icon
            // property constructor in ToBusiness.
            return new DrawingAlarmSectionBase
            {
                PkDrawingSection = drawingAlarmSection.Id,
                Type = (int)drawingAlarmSection.AlarmSection.CompositeId.InputOrOutput,
                FkZone = drawingAlarmSection.AlarmSection.CompositeId.AlarmAreaId,
                FkUnit = drawingAlarmSection.AlarmSection.CompositeId.UnitId,
                UnitIONumber = drawingAlarmSection.AlarmSection.CompositeId.UnitInputOutputNumber,
                FkDrawing = drawingAlarmSection.DrawingId,
                RaStamp = drawingAlarmSection.ChangedTimeStamp,
                Name = drawingAlarmSection.Name,
                Description = drawingAlarmSection.Description,
                FkDrawingItemIcon = drawingAlarmSection.AlarmSectionIcon.Icon.Id,
                Options = new ConfigurationOptionList()
                {
                    new ConfigurationOption("LocationOnDrawing", drawingAlarmSection.LocationOnDrawing.X.ToString(CultureInfo.InvariantCulture) + "," + drawingAlarmSection.LocationOnDrawing.Y.ToString(CultureInfo.InvariantCulture) ),
                    new ConfigurationOption("AllowIncludeSection", drawingAlarmSection.AllowIncludeSection.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("AllowOmitSectionResuming", drawingAlarmSection.AllowOmitSectionResuming.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("AllowOmitSectionPermanently", drawingAlarmSection.AllowOmitSectionPermanently.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("AllowOmitSectionUntilAlarmOn", drawingAlarmSection.AllowOmitSectionUntilAlarmOn.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("AllowOmitSectionUntilNextAlarmOn", drawingAlarmSection.AllowOmitSectionUntilNextAlarmOn.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("AllowResetSectionAfterAlarm", drawingAlarmSection.AllowResetSectionAfterAlarm.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("IconDirection", drawingAlarmSection.IconDirection.Angle.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("ShowAlarmAddressOnDrawing", drawingAlarmSection.ShowAlarmAddressOnDrawing.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("ShowNameOnDrawing", drawingAlarmSection.ShowNameOnDrawing.IsActivated.ToString(CultureInfo.InvariantCulture)),
                    new ConfigurationOption("IconSize", drawingAlarmSection.IconSize.IconSizeInPercent.ToString(CultureInfo.InvariantCulture)),
                }
            };
        }

        /// <summary>
        /// Converts a collection of drawing alarm sections to base.
        /// </summary>
        /// <param name="drawingAlarmSections">Drawing alarm sections.</param>
        /// <returns>Collection of drawing alarm section bases.</returns>
        public static List<DrawingAlarmSectionBase> ToBase(
            List<DrawingAlarmSection> drawingAlarmSections)
        {
            // Maps each business object through the single-item ToBase and keeps the input order.
            // As with the list ToBusiness, a null list throws from Select and an empty list
            // returns an empty list.
            return drawingAlarmSections.Select(ToBase).ToList();
        }
    }
}
