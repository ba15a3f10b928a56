/*
 * Prints a one-page A4 report for one alarm: header, drawing name, unit, domain, optional
 * alarm-section address, type, state, matching zones, alarm text with response message, and
 * finally the drawing's background image with the alarm section's icon circled in red. Print
 * stores its inputs in static fields, takes a deep copy of the drawing, and attaches DocPrinter to
 * the PrintPage event only while the print job runs. DocPrinter reads those fields and lays out
 * lines top-down using a running vertical offset. Because the fields are shared, Print is
 * synchronized so two calls cannot overwrite each other's data mid-job.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using static M5ServerTypes.Types;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.DrawingEditorModule;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// Given a RaAlarm Object, this Class Prints a Sheet of Paper containing Information
    /// about the Alarm.
    /// </summary>
    public static class AlarmPrinter
    {
        /// <summary>
        /// Zoom factor used for printing, because the original version was too large.
        /// </summary>
        private const double ScaleFactor = 0.8;

        #region Properties
        /// <summary>
        /// The Alarm which should be printed.
        /// </summary>
        private static RaAlarm _currentAlarm;

        /// <summary>
        /// The Drawing of the Alarm which should be printed.
        /// </summary>
        private static DrawingModel _currentDrawing;

        /// <summary>
        /// Size of the Paper to be printed on.
        /// </summary>
        private static PaperSize _currentPSize;

        /// <summary>
        /// Higher Status of the Alarm.
        /// </summary>
        private static AbstractUnitStatus _currentStatus;

        /// <summary>
        /// Alarm Section Refs
        /// </summary>
        private static IEnumerable<IAlarmRefsTransferObject> _alarmRefs;

        /// <summary>
        /// Zones
        /// </summary>
        private static IEnumerable<ZoneTransferObject> _alarmZones;
        #endregion

        /// <summary>
        /// When set, this document is used in place of the printDoc argument passed to Print. It
        /// defaults to null.
        /// </summary>
        public static PrintDocument GlobalAlarmPrintDocument { get; set; } = null;

        #region Methods
        /// <summary>
        /// Public entry point. Used to Initialize objects before printing and then
        /// calls printDoc to start printing.
        /// </summary>
        /// <param name="alarm">Alarm to be printed</param>
        /// <param name="drawing">Drawing of the alarm</param>
        /// <param name="alarmRefs">Refs to interpret the alarm</param>
        /// <param name="zones">Zones</param>
        /// <param name="rvm">ViewModel</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Print(RaAlarm alarm, AbstractUnitStatus statusObj, DrawingModel drawing, IEnumerable<IAlarmRefsTransferObject> alarmRefs, IEnumerable<ZoneTransferObject> zones, RcontrolViewModel rvm, PrintDocument printDoc = null)
        {
            // A null alarm prints nothing and leaves every static field as it was.
            if (alarm == null)
                return;
            _currentAlarm = alarm; //save alarm object
            // The drawing must be non-null, since CopyDrawing reads its members directly.
            // DocPrinter later paints the icon and red circle onto the copy's background image, so
            // the caller's drawing is left unchanged.
            _currentDrawing = CopyDrawing(drawing, rvm);
            _currentStatus = statusObj;
            _alarmRefs = alarmRefs;
            _alarmZones = zones;
            // The global document wins over the argument; a fresh PrintDocument is created only
            // when both are null.
            var pd = GlobalAlarmPrintDocument ?? printDoc;
            if (pd == null)
                pd = new PrintDocument();
            // PaperSize takes hundredths of an inch, so 827 x 1169 is 8.27 x 11.69 inches.
            // DocPrinter also scales these numbers to size the drawing image.
            _currentPSize = new PaperSize("A4", 827, 1169); //size A4 in 100dpi (210mm x 297mm)
            pd.DefaultPageSettings.PaperSize = _currentPSize;
            // The handler is attached only around Print and detached afterwards, so reusing the
            // shared GlobalAlarmPrintDocument does not stack handlers and print the page several
            // times.
            pd.PrintPage += DocPrinter;
            pd.Print();
            pd.PrintPage -= DocPrinter;

           
            // With these cleared, DocPrinter returns at once if the event is raised outside a
            // Print call.
            _currentDrawing = null;
            _currentAlarm = null;
        }

       


 

        /// <summary>
        /// This Method is called for every page to be printed. It generates the
        /// Printing-Process.
        /// </summary>
        private static void DocPrinter(object sender, PrintPageEventArgs e)
        {
            // All three of alarm, status and drawing are needed for the layout; if any is missing,
            // the page stays blank.
            if (_currentAlarm == null || _currentStatus == null || _currentDrawing == null)
                return;
            
         

            var graphics = e.Graphics;
            // This regular 10-point font is shared by the body lines and by both text measurements
            // below.
            var font = new Font("Courier New", 10);

            // Each line is drawn at y = 50 + yOffSet, giving a 50-unit top margin. For example,
            // the header sits at y 50, the drawing name at 100, and the unit at 120.
            var yOffSet = 0; //sum of all vertical coordinate offsets

            #region Header ("Alarm #xxxxx" + Alarm Timestamp)
            // Labels come from LanguageService by numeric text id. The header is drawn in bold
            // red, with tabs separating the id from the timestamp.
            graphics.DrawString(RcontrolViewModel.LanguageService.GetText(62010) + ": " + _currentAlarm.Id.ToString() + "\t\t\t\t\t\t" + _currentAlarm.TimeStamp.ToString(), 
                new Font("Courier New", 11, FontStyle.Bold), new SolidBrush(Color.Red), 50, 50);
            yOffSet += 50; //1 line offset
            #endregion
            #region Alarm Drawing Name
            graphics.DrawString(RcontrolViewModel.LanguageService.GetText(62094) + ":\t" + _currentDrawing.Name, new Font("Courier New", 10, FontStyle.Bold), new SolidBrush(Color.Black), 50, 50 + yOffSet);
            yOffSet += 20; //1 line offset
            #endregion

            #region Alarm Unit and Position
            graphics.DrawString(RcontrolViewModel.LanguageService.GetText(1848) + ":\t\t" + _currentAlarm.UnitName + " (" + _currentAlarm.Position + ")", font, new SolidBrush(Color.Black), 50, 50 + yOffSet);
            yOffSet += 20; //1 line offset
            #endregion

            #region Alarm Domain Name
            graphics.DrawString(RcontrolViewModel.LanguageService.GetText(3305) + ":\t\t" + _currentAlarm.DomainName, font, new SolidBrush(Color.Black), 50, 50 + yOffSet);
            yOffSet += 20; //1 line offset
            #endregion

            #region Alarm Section Address
            // This line is printed only for AlarmSectionStatus; for any other status type, later
            // lines move up by 20.
            if (_currentStatus is AlarmSectionStatus) //alarm section address only for AlarmSectionUnit-controls
            {
                AlarmSectionStatus aStatus = (AlarmSectionStatus)_currentStatus;
                graphics.DrawString(RcontrolViewModel.LanguageService.GetText(8634) + ":\t" + aStatus.GetInnerModel().AlarmAddress.ToString(), font, new SolidBrush(Color.Black), 50, 50 + yOffSet);
                yOffSet += 20; //1 line offset
            }
            #endregion

            #region Alarm Type
            graphics.DrawString(RcontrolViewModel.LanguageService.GetText(12315) + ":\t\t" + _currentAlarm.AlarmTypeText, font, new SolidBrush(Color.Black), 50, 50 + yOffSet);
            yOffSet += 20; //1 line offset
            #endregion

            #region Alarm State
            // The stored state value is cast to AlarmState before being translated into text.
            graphics.DrawString(RcontrolViewModel.LanguageService.GetText(62011) + ":\t" + RaAlarmLang.GetAlarmStateText((AlarmState) _currentAlarm.AlarmState, RcontrolViewModel.LanguageService), font, new SolidBrush(Color.Black), 50, 50 + yOffSet);
            yOffSet += 20; //1 line offset
            #endregion
            #region Zones
            // A zone is listed when any ref with FkZone equal to the zone's Number also matches
            // the alarm's unit id and IO number and is of Input type. Name2 is used in preference
            // to Name when it is not empty. Each name is followed by ", ", so zones A and B give
            // "A, B, ".
            var zoneNames = _alarmZones.Where(zone => _alarmRefs.Where(zoneRef => zoneRef.FkZone == zone.Number).Any(alarmRef =>
                        alarmRef.FkUnit == _currentAlarm.UnitId
                        && alarmRef.UnitIONumber == _currentAlarm.IoNumber
                        && alarmRef.Type == (int)AlarmRefType.Input))
                .Aggregate("", (current, zone) => current + (!string.IsNullOrEmpty(zone.Name2)?zone.Name2:zone.Name) + ", ");
            // Trim then removal of the final comma turns "A, B, " into "A, B". When no zone
            // matches, the empty result becomes "-".
            zoneNames = zoneNames.Trim();
            if (zoneNames.EndsWith(","))
            {
                zoneNames = zoneNames.Substring(0, zoneNames.Length-1);
            }
            if (string.IsNullOrEmpty(zoneNames))
            {
                zoneNames = "-";
            }
            var zonesText = RcontrolViewModel.LanguageService.GetText(62096) + ":\t\t " + zoneNames;
            // Measuring with a 750-unit width wraps long zone lists. The measured height is both
            // the drawing rectangle and the amount yOffSet advances, so a multi-line list pushes
            // later sections down.
            var zonesTextSize = graphics.MeasureString(zonesText, font, 750);

            graphics.DrawString(zonesText, font, new SolidBrush(Color.Black),
                new RectangleF(new PointF(50 + 2, 50 + yOffSet), zonesTextSize), StringFormat.GenericTypographic);
            // An extra 50 units separate the zone block from the underlined alarm-text heading.
            yOffSet += (int) zonesTextSize.Height + 50;
            #endregion
            #region Alarm Text and Response Message
            graphics.DrawString(RcontrolViewModel.LanguageService.GetText(10650) + ":", new Font("Courier New", 10, FontStyle.Bold | FontStyle.Underline), new SolidBrush(Color.Black), 50, 50 + yOffSet);
            yOffSet += 35;

            // The alarm text and the status response message are separated by one blank line; the
            // block wraps at 750 units like the zone list.
            var text = ">> " + _currentAlarm.AlarmText + "\n\n" + _currentStatus.ResponseMessage;
            var alarmTextSize = graphics.MeasureString(text, font, 750);

            graphics.DrawString(text, font, new SolidBrush(Color.Black),
                new RectangleF(new PointF(50 + 2, 50 + yOffSet), alarmTextSize), StringFormat.GenericTypographic);
            yOffSet += (int)alarmTextSize.Height + 50;
            #endregion

            #region Drawing Image of Alarm Section
            // Without a background image, the page ends after the text sections.
            if (_currentDrawing.BackgroundImage == null)
                return;
            var drawingImage = _currentDrawing.BackgroundImage;
            // gfx draws directly onto the copied background image, which is scaled and placed on
            // the page below.
            var gfx = Graphics.FromImage(drawingImage);
            // The section is matched on unit id, connection id against the alarm's
            // ExtensionNumber, and input port against IoNumber. If several items match, the last
            // one in item order is used.
            var alarmSectionItem = _currentDrawing.Items.OfType<DrawingAlarmSectionModel>().Where(drawingItem =>
                drawingItem.AlarmSection.UnitId == _currentAlarm.UnitId &&
                drawingItem.AlarmSection.CentralUnitConnectionId == _currentAlarm.ExtensionNumber
                && drawingItem.AlarmSection.InputPortNumber == _currentAlarm.IoNumber).LastOrDefault();
            if (alarmSectionItem == null)
                return;
            // With no icon image, the drawing is not printed at all, not even without a marker.
            if (alarmSectionItem.AlarmSectionIcon.Icon.ItemIcon == null)
                return;

            var icon = (Image)alarmSectionItem.AlarmSectionIcon.Icon.ItemIcon.Clone();

            // The icon is centred on the item's X,Y: a 32x32 icon at (100,100) is drawn at
            // (84,84). The ellipse box starts at (68,68) and is 64x64, a circle twice the icon's
            // size around the same centre, drawn with a 5-unit red pen.
            gfx.DrawImage(icon, alarmSectionItem.X - icon.Width / 2, alarmSectionItem.Y - icon.Height / 2, icon.Width, icon.Height);
            gfx.DrawEllipse(new Pen(Color.Red, 5), alarmSectionItem.X - icon.Width, alarmSectionItem.Y - icon.Height, (icon.Width * 2), (icon.Height * 2));


            // The target box is 80% of the page: 827*0.8 = 661 and 1169*0.8 = 935 after
            // truncation. ResizeImage fits the image inside it while keeping its shape.
            drawingImage = ResizeImage(drawingImage, new Size((int) (_currentPSize.Width*ScaleFactor), (int) (_currentPSize.Height*ScaleFactor)));

            // The image is placed at x 50, the same left margin as the text, with its top at the
            // current yOffSet.
            graphics.DrawImage(drawingImage, 50, yOffSet);
            #endregion
        }

        /// <summary>
        /// This method resizes the drawing image, to fit inside the paper.
        /// </summary>
        /// <param name="image">The drawing image of the alarm</param>
        /// <param name="size">The size the image should have after resizing</param>
        /// <param name="preserveAspectRatio">Should the aspect ratio of the image be preserved?
        /// (This is always true)</param>
        /// <returns></returns>
        private static Image ResizeImage(Image image, Size size, bool preserveAspectRatio = true)
        {
            // Returns a new bitmap and leaves the source image untouched.
            int newWidth;
            int newHeight;
            if (preserveAspectRatio)
            {
                int originalWidth = image.Width;
                int originalHeight = image.Height;
                float percentWidth = (float)size.Width / (float)originalWidth;
                float percentHeight = (float)size.Height / (float)originalHeight;
                // The smaller of the two ratios lets both sides fit, and it can also enlarge small
                // images. Example: 1000x800 into 661x935 gives ratios 0.661 and 1.169; 0.661 is
                // used, so the result is 661x528.
                float percent = percentHeight < percentWidth ? percentHeight : percentWidth;
                newWidth = (int)(originalWidth * percent);
                newHeight = (int)(originalHeight * percent);
            }
            else
            {
                // Without aspect preservation, the image is stretched to exactly the requested
                // size.
                newWidth = size.Width;
                newHeight = size.Height;
            }
            Image newImage = new Bitmap(newWidth, newHeight);
            using (Graphics graphicsHandle = Graphics.FromImage(newImage))
            {
                // Bicubic interpolation is applied to the whole draw, so the scaled drawing stays
                // smooth on paper.
                graphicsHandle.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphicsHandle.DrawImage(image, 0, 0, newWidth, newHeight);
            }
            return newImage;
        }

        /// <summary>
        /// Deep Copy of the current Drawing
        /// </summary>
        /// <param name="drawing"></param>
        /// <returns></returns>
        private static DrawingModel CopyDrawing(DrawingModel drawing ,RcontrolViewModel rvm)
        {
            // Scalar drawing properties are copied as they are, while the background image and its
            // byte array are cloned, so painting on the copy's image leaves the source drawing's
            // image unchanged.
            var drawingCopy = new DrawingModel
            {
                Id = drawing.Id,
                Name = drawing.Name,
                Description = drawing.Description,
                BackgroundImage = drawing.BackgroundImage == null ? null : (Image)drawing.BackgroundImage.Clone(),
                BackgroundImageBytes = drawing.BackgroundImageBytes == null ? null : (byte[])drawing.BackgroundImageBytes.Clone(),
                ChangedTimeStamp = drawing.ChangedTimeStamp,
                OperationalModeRequiresPassword = drawing.OperationalModeRequiresPassword,
                ParentModelId = drawing.ParentModelId,
                ShowInRcontrol = drawing.ShowInRcontrol,
                ZoomLevel = drawing.ZoomLevel
            };
            // Only DrawingAlarmSectionModel items are copied, which is all DocPrinter searches.
            // Each nested model is rebuilt field by field, but for the icon only ItemIconByte is
            // copied, not the ItemIcon image that DocPrinter reads.
            foreach (var drawingItem in drawing.Items.OfType<DrawingAlarmSectionModel>())
            {
                
                drawingCopy.Items.Add(new DrawingAlarmSectionModel
                {
                    AlarmSection = new AlarmSectionModel
                    {
                        AlarmAddress = drawingItem.AlarmSection.AlarmAddress,
                        CentralUnitConnectionId = drawingItem.AlarmSection.CentralUnitConnectionId,
                        ChangedTimeStamp = drawingItem.AlarmSection.ChangedTimeStamp,
                        CompositeId = new AlarmSectionCompositeIdModel
                        {
                            AlarmAreaId = drawingItem.AlarmSection.CompositeId.AlarmAreaId,
                            ChangedTimeStamp = drawingItem.AlarmSection.CompositeId.ChangedTimeStamp,
                            InputOrOutput = drawingItem.AlarmSection.CompositeId.InputOrOutput,
                            UnitId = drawingItem.AlarmSection.CompositeId.UnitId,
                            UnitInputOutputNumber = drawingItem.AlarmSection.CompositeId.UnitInputOutputNumber
                        },
                        IconId = drawingItem.AlarmSection.IconId,
                        InputPortNumber = drawingItem.AlarmSection.InputPortNumber,
                        IsVirtualConnection = drawingItem.AlarmSection.IsVirtualConnection,
                        Name = drawingItem.AlarmSection.Name,
                        TypeName = drawingItem.AlarmSection.TypeName,
                        UnitId = drawingItem.AlarmSection.UnitId,
                        UnitName = drawingItem.AlarmSection.UnitName,
                        UnitPosition = drawingItem.AlarmSection.UnitPosition
                    },
                    ChangedTimeStamp = drawingItem.ChangedTimeStamp,
                    Description = drawingItem.Description,
                    DrawingId = drawingItem.DrawingId,
                    Name = drawingItem.Name,
                    AlarmSectionIcon = new DrawingItemIconPropertyModel
                        {
                            ChangedTimeStamp = drawingItem.AlarmSectionIcon.ChangedTimeStamp,
                            IsUserAllowedToChangeIcon = drawingItem.AlarmSectionIcon.IsUserAllowedToChangeIcon,
                            Icon = new DrawingItemIconModel {
                            ChangedTimeStamp = drawingItem.AlarmSectionIcon.Icon.ChangedTimeStamp,
                            Description = drawingItem.AlarmSectionIcon.Icon.Description,
                            Id = drawingItem.AlarmSectionIcon.Icon.Id,
                            ItemIconByte = drawingItem.AlarmSectionIcon.Icon.ItemIconByte == null ? null : (byte[])drawingItem.AlarmSectionIcon.Icon.ItemIconByte.Clone(),
                            Name = drawingItem.AlarmSectionIcon.Icon.Name,
                            ReadOnly = drawingItem.AlarmSectionIcon.Icon.ReadOnly
                        }
                    },
                    IconSize = new DrawingItemIconSizePropertyModel
                    {
                        ChangedTimeStamp = drawingItem.IconSize.ChangedTimeStamp,
                        IconSizeInPercent = drawingItem.IconSize.IconSizeInPercent
                    },
                    X = drawingItem.X,
                    Y = drawingItem.Y,
                    Id = drawingItem.Id,
                });
            }

            // The copy is passed to the view model's LoadDrawingImages, wrapped in an
            // InteractiveDrawingViewModel, before being returned for printing.
            rvm.LoadDrawingImages(new InteractiveDrawingViewModel(drawingCopy));
            
            return drawingCopy;
        }
        #endregion
    }
}
