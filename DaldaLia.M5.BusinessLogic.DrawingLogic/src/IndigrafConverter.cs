/*
 * Builds a Drawing from a stored state window. The background bitmap becomes PNG, and a bit mask
 * of name options is read from one option string. Doors, alarm areas, alarm sections and cameras
 * are then created from four more option strings, and most items are shifted on the page.
 * StateWindowOptions splits each string into entries on '¤' and each entry into values on ',' and
 * '='. The Create methods read those values by position, fetch the matching object through a DAO
 * with the same connection, and wrap it with the item factory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.BusinessObjects.Video;
using DaldaLia.M5.DataAccessContract;

namespace DaldaLia.M5.BusinessLogic.DrawingLogic
{
    public class IndigrafConverter
    {
		private readonly DrawingItemFactory _itemFactory;
		private readonly AlarmSectionFactory _sectionFactory;

        private readonly IDrawingDao _drawingDao;
		private readonly IVideoSystemDao _cameraDao;
		private readonly IAlarmAreaDao _alarmAreaDao;
		private readonly IUnitDao _unitDao;

        public IndigrafConverter(DrawingItemFactory itemFactory, AlarmSectionFactory sectionFactory,
            IDrawingDao drawingDao, IVideoSystemDao cameraDao, IAlarmAreaDao alarmAreaDao, IUnitDao unitDao)
        {
			_itemFactory = itemFactory;
			_sectionFactory = sectionFactory;
            _drawingDao = drawingDao;
			_cameraDao = cameraDao;
			_alarmAreaDao = alarmAreaDao;
			_unitDao = unitDao;
        }

        /// <summary>
        /// nameStyle stays 0 unless a parsable namestyle option is found, so by default no names,
        /// positions, addresses or indexes are shown. Items are added in a fixed order: doors from
        /// Field2, areas from Field5, sections from Field4 and cameras from Field6.
        /// </summary>
        public Drawing ConvertIndigraf(IRaSystemConnection connection, int stateWindowId)
        {
			StateWindow stateWindow = _drawingDao.GetStateWindowById(connection, stateWindowId);
            int nameStyle = 0;

			Drawing newDrawing = new Drawing
            {
				Name = stateWindow.Name,
				Description = "Upgraded from " + stateWindow.Name,
				ZoomLevel = 100,
				ParentModelId = -1
            };

			// Field1 is treated as UTF-16 bytes and re-encoded with the system default code page
			// before it is decoded as an image.
			if (stateWindow.Field1 != null && stateWindow.Field1.Length > 0)
			{
				newDrawing.BackgroundImage = BmpByteArrayToPngByteArray(Encoding.Convert(Encoding.Unicode, Encoding.Default, stateWindow.Field1));
			}

			if (!String.IsNullOrEmpty(stateWindow.Field3))
			{
				// One leading '¤' is dropped before parsing; Substring is safe here because the
				// string was just checked as non-empty.
				if (stateWindow.Field3.Substring(0, 1).Equals("¤"))
				{
					stateWindow.Field3 = stateWindow.Field3.Substring(1);
				}
				StateWindowOptions parameters = new StateWindowOptions(stateWindow.Field3);

				foreach (StateWindowOptions.Option opt in parameters.Options)
				{
					// Each option is a key at value 0 and its setting at value 1, e.g.
					// "namestyle=3" sets nameStyle to 3.
					if (opt.OptionValues[0].Equals("namestyle", StringComparison.OrdinalIgnoreCase))
					{
						int.TryParse(opt.OptionValues[1], out nameStyle);
						continue;
					}
					if (opt.OptionValues[0].Equals("usepassword", StringComparison.OrdinalIgnoreCase))
					{
						Byte usePass;
						Byte.TryParse(opt.OptionValues[1], out usePass);
                        // A setting that is not a number from 0 to 255 parses as 0 and leaves the
                        // password off; "1" turns it on.
                        newDrawing.OperationalModeRequiresPassword = (usePass & 0xFF) != 0;
					}
				}
			}

			newDrawing.Items.AddRange(CreateUnits(connection, newDrawing, new StateWindowOptions(stateWindow.Field2), nameStyle));
	        newDrawing.Items.AddRange(CreateAlarmAreas(connection, newDrawing, new StateWindowOptions(stateWindow.Field5), nameStyle));
	        newDrawing.Items.AddRange(CreateAlarmSections(connection, newDrawing, new StateWindowOptions(stateWindow.Field4), nameStyle));
			newDrawing.Items.AddRange(CreateCameras(connection, newDrawing, new StateWindowOptions(stateWindow.Field6), nameStyle));

			foreach (var item in newDrawing.Items)
			{
				//ignorera alarmområden pga add alarm areas visar rutan när alarm är satt
				if (item is DrawingAlarmArea) continue;
				// Every item except an alarm area is moved 9 pixels right and down, so a door
				// placed at (20,0) ends at (29,9).
				var posX = item.LocationOnDrawing.X + 9;
				var posY = item.LocationOnDrawing.Y + 9;
				item.LocationOnDrawing = new Point(posX, posY);
			}

	        return newDrawing;
        }

		/// <summary>
		/// GDI+ needs the stream behind an Image to stay open for the Image's lifetime, so the
		/// MemoryStream is not disposed here.
		/// </summary>
		private Image ByteArrayToImage(byte[] byteArrayIn)
		{
			MemoryStream ms = new MemoryStream(byteArrayIn);
			Image returnImage = Image.FromStream(ms);
			return returnImage;
		}

        /// <summary>
        /// Decodes bytes in any format GDI+ can read and re-encodes them as PNG, returning the PNG
        /// bytes.
        /// </summary>
        private byte[] BmpByteArrayToPngByteArray(byte[] bmpBytes)
        {
            Image bmpImage = Image.FromStream(new MemoryStream(bmpBytes));
            MemoryStream msBmp = new MemoryStream();
            bmpImage.Save(msBmp, System.Drawing.Imaging.ImageFormat.Png);
            return msBmp.ToArray();
        }
        /// <summary>
        /// In the full layout an entry holds the unit id at 0, x and y at 1 and 2, and nine
        /// permission values at 3 to 11. In the compact layout the permissions start at 1.
        /// </summary>
        private IEnumerable<DrawingDoor> CreateUnits(IRaSystemConnection connection, Drawing drawing, StateWindowOptions units, int nameStyle)
        {
	        // Only compact entries advance this counter, so the first three compact doors land at
	        // x 0, 20 and 40, all on y 0.
	        int unitIndex = 0;
			var unitList = new List<DrawingDoor>();
			foreach (var opt in units.Options)
	        {
		        int unitId, x, y, accessLevelStart;
		        int.TryParse(opt.OptionValues[0], out unitId);
		        int.TryParse(opt.OptionValues[1], out x);
		        int.TryParse(opt.OptionValues[2], out y);

		        accessLevelStart = 3;
				// Entries with fewer than 12 values are the compact layout: they are laid out in
				// one row 20 pixels apart, read from index 1, and their stored x and y are
				// ignored.
				if (opt.OptionValues.Count < 12) //unitstyle = 0
				{
					accessLevelStart = 1;
					x = unitIndex;
					y = 0;
					unitIndex += 20;
				}
				Unit unit = _unitDao.GetUnitById(connection, unitId);
		        var drawingUnit = _itemFactory.CreateDrawingItem(connection, drawing.Id, unit) as DrawingDoor;

				// Units for which the factory does not return a DrawingDoor are left out of the
				// result.
				if (drawingUnit == null) continue;
                drawingUnit.LocationOnDrawing = new Point(x, y);
				// The nine permissions map in order to the offsets from accessLevelStart. Those
				// read as timespan flags use the combined format parsed by
				// CreateBoolWithTimespanProperty.
				drawingUnit.AllowDoorOpenType1 = opt.CreateBoolWithAccessLevelProperty(accessLevelStart);
				drawingUnit.AllowDoorOpenType2 = opt.CreateBoolWithAccessLevelProperty(accessLevelStart+1);
				drawingUnit.AllowUnlockDoor = opt.CreateBoolWithTimespanProperty(accessLevelStart+2);
				drawingUnit.AllowSetCardAndPinOnDoor = opt.CreateBoolWithTimespanProperty(accessLevelStart+3);
				drawingUnit.AllowSetCardOnlyOnDoor = opt.CreateBoolWithTimespanProperty(accessLevelStart+4);
				drawingUnit.AllowSetPinOnlyOnDoor = opt.CreateBoolWithTimespanProperty(accessLevelStart+5);
				drawingUnit.AllowBlockDoor = opt.CreateBoolWithTimespanProperty(accessLevelStart+6);
				drawingUnit.AllowUnlockDoorAsTimeCode = opt.CreateBoolWithTimespanProperty(accessLevelStart+7);
				drawingUnit.AllowLockDoorAsCode = opt.CreateBoolWithAccessLevelProperty(accessLevelStart+8);
		        // Bit 0 of nameStyle shows the door name and bit 1 its position, so a nameStyle of
		        // 3 turns on both.
		        drawingUnit.ShowNameOnDrawing = new BoolProperty((nameStyle & (1 << 0)) != 0);
				drawingUnit.ShowPosOnDrawing = new BoolProperty((nameStyle & (1 << 1)) != 0);
				unitList.Add(drawingUnit);
	        }
            return unitList;
        }

		/// <summary>
		/// An entry holds the alarm area id at 0, x and y at 1 and 2, and permission flags at 3 to
		/// 12, 14 and 15; value 13 is not read.
		/// </summary>
		private IEnumerable<DrawingAlarmArea> CreateAlarmAreas(IRaSystemConnection connection, Drawing drawing, StateWindowOptions alarmAreas, int nameStyle)
		{
			var areaList = new List<DrawingAlarmArea>();
			foreach (var opt in alarmAreas.Options)
			{
				// Index 15 is read below, so an entry needs 16 values.
				if (opt.OptionValues.Count < 16) continue;
				int alarmAreaId, x, y;
				int.TryParse(opt.OptionValues[0], out alarmAreaId);
				int.TryParse(opt.OptionValues[1], out x);
				int.TryParse(opt.OptionValues[2], out y);
				var alarmArea = _alarmAreaDao.ReadById(connection, alarmAreaId);
				var drawingArea = _itemFactory.CreateDrawingItem(connection, drawing.Id, alarmArea) as DrawingAlarmArea;
				// Alarm areas the factory does not turn into a DrawingAlarmArea are skipped.
				if (drawingArea == null) continue;
				drawingArea.LocationOnDrawing = new Point(x, y);
				drawingArea.AllowTurnAlarmOn = opt.CreateBoolProperty(3);
				drawingArea.AllowTurnAlarmOff = opt.CreateBoolProperty(4);
				drawingArea.AllowResetAlarmSections = opt.CreateBoolProperty(5);
				drawingArea.AllowResetAlarmAreas = opt.CreateBoolProperty(6);
				drawingArea.AllowSwitchToNormalOperationMode = opt.CreateBoolProperty(7);
				drawingArea.AllowSwitchToNormalOrWalkTestOperationMode = opt.CreateBoolProperty(8);
				drawingArea.AllowSwitchToNormalOrServiceOperationMode = opt.CreateBoolProperty(9);
				drawingArea.AllowSilenceAllSirens = opt.CreateBoolProperty(10);
				drawingArea.AllowSilenceIndoorOutdoorSirens = opt.CreateBoolProperty(11);
				drawingArea.AllowSilenceFireAlarmSirens = opt.CreateBoolProperty(12);
				drawingArea.AllowTurnEntrenceSignalOn = opt.CreateBoolProperty(14);
				drawingArea.AllowTurnEntrenceSignalOff = opt.CreateBoolProperty(15);
				// Bit 5 (value 32) of nameStyle shows the area name.
				drawingArea.ShowNameOnDrawing = new BoolProperty((nameStyle & (1 << 5)) != 0);
				areaList.Add(drawingArea);
			}
			return areaList;
		}

		/// <summary>
		/// An entry holds the section id at 0, the owning alarm area id at 1, x and y at 2 and 3,
		/// the icon id at 4 and permission flags at 5 to 10.
		/// </summary>
		private IEnumerable<DrawingAlarmSection> CreateAlarmSections(IRaSystemConnection connection, Drawing drawing, StateWindowOptions alarmSections, int nameStyle)
		{
			var sectionList = new List<DrawingAlarmSection>();
			foreach (var opt in alarmSections.Options)
			{
				// Index 10 is read below, so an entry needs 11 values.
				if (opt.OptionValues.Count < 11) continue;
				int sectionId, alarmAreaId, x, y, iconId;
				int.TryParse(opt.OptionValues[0], out sectionId);
				int.TryParse(opt.OptionValues[1], out alarmAreaId);
				int.TryParse(opt.OptionValues[2], out x);
				int.TryParse(opt.OptionValues[3], out y);
				int.TryParse(opt.OptionValues[4], out iconId);
				var alarmSection = _sectionFactory.CreateAlarmSection(connection, alarmAreaId, sectionId);
				// Sections the section factory cannot build are skipped. The icon id is set before
				// the drawing item is created from the section.
				if (alarmSection == null) continue;
				alarmSection.IconId = iconId;
				var drawingSection = _itemFactory.CreateDrawingItem(connection, drawing.Id, alarmSection) as DrawingAlarmSection;
				drawingSection.LocationOnDrawing = new Point(x, y);
				drawingSection.AllowIncludeSection = opt.CreateBoolProperty(5);
				drawingSection.AllowOmitSectionResuming = opt.CreateBoolProperty(6);
				drawingSection.AllowOmitSectionUntilNextAlarmOn = opt.CreateBoolProperty(7);
				drawingSection.AllowOmitSectionPermanently = opt.CreateBoolProperty(8);
				drawingSection.AllowOmitSectionUntilAlarmOn = opt.CreateBoolProperty(9);
				drawingSection.AllowResetSectionAfterAlarm = opt.CreateBoolProperty(10);
				// Bit 3 (value 8) shows the section name and bit 4 (value 16) its alarm address.
				drawingSection.ShowNameOnDrawing = new BoolProperty((nameStyle & (1 << 3)) != 0);
				drawingSection.ShowAlarmAddressOnDrawing = new BoolProperty((nameStyle & (1 << 4)) != 0);
				sectionList.Add(drawingSection);
			}
			return sectionList;
		}

		/// <summary>
		/// An entry holds the camera id at 0, x and y at 1 and 2 and the direction angle at 3; any
		/// further values are ignored.
		/// </summary>
		private IEnumerable<DrawingCamera> CreateCameras(IRaSystemConnection connection, Drawing drawing, StateWindowOptions cameras, int nameStyle)
		{
			var cameraList = new List<DrawingCamera>();
			foreach (var opt in cameras.Options)
			{
				// The direction angle is at index 3, so an entry needs 4 values.
				if (opt.OptionValues.Count < 4) continue;
				int cameraId, x, y, directionAngle;
				int.TryParse(opt.OptionValues[0], out cameraId);
				int.TryParse(opt.OptionValues[1], out x);
				int.TryParse(opt.OptionValues[2], out y);
				int.TryParse(opt.OptionValues[3], out directionAngle);
				var camera = _cameraDao.GetCamera(connection, cameraId);
				var drawingCamera = _itemFactory.CreateDrawingItem(connection, drawing.Id, camera) as DrawingCamera;

				// Cameras the factory does not turn into a DrawingCamera are skipped.
				if (drawingCamera == null) continue;
				drawingCamera.CameraDirection.Angle = directionAngle;
				drawingCamera.LocationOnDrawing = new Point(x, y);
				// Bit 7 (value 128) shows the camera name and bit 8 (value 256) its index.
				drawingCamera.ShowNameOnDrawing = new BoolProperty((nameStyle & (1 << 7)) != 0);
				drawingCamera.ShowIndexOnDrawing = new BoolProperty((nameStyle & (1 << 8)) != 0);
				cameraList.Add(drawingCamera);
			}
			return cameraList;
		}
    }

    /// <summary>
    /// Parses a '¤'-separated option string into entries, each of which is a list of string values.
    /// </summary>
    public class StateWindowOptions
    {
		public List<Option> Options { get; private set; }

	    public StateWindowOptions(string str)
	    {
		    Options = new List<Option>();
		    // A null or empty string gives an empty Options list, so every Create loop simply adds
		    // nothing.
		    if (string.IsNullOrEmpty(str)) return;
			// Empty segments are dropped, so "a¤¤b¤" gives two options.
			foreach (string sOpt in str.Split('¤').Where(s => s.Length > 0))
		    {
				Options.Add(new Option(sOpt));
		    }
	    }

	    public class Option
	    {
		    public List<string> OptionValues { get; private set; }

			public Option(string str)
			{
				OptionValues = new List<string>();
				// Both ',' and '=' separate values, and empty values are dropped. That removal
				// shifts later positions: "1,,0" yields two values, not three.
				foreach (string val in str.Split(new[] { ',', '=' }).Where(val => val.Length > 0))
				{
					OptionValues.Add(val);
				}
			}

			/// <summary>
			/// A value that is not a number from 0 to 255 parses as 0 and gives false; any other
			/// number gives true.
			/// </summary>
			public BoolProperty CreateBoolProperty(int index)
		    {
				Byte enabled;
				Byte.TryParse(OptionValues[index], out enabled);
				return new BoolProperty((enabled & 0xFF) != 0);
		    }
			public BoolWithAccessLevelProperty CreateBoolWithAccessLevelProperty(int index)
			{
				Byte enabled;
				Byte.TryParse(OptionValues[index], out enabled);
				// The access level is always 0; only the enabled flag comes from the value.
				return new BoolWithAccessLevelProperty((enabled & 0xFF) != 0, 0);
			}
			/// <summary>
			/// The value is read as one enabled digit, one digit parsed into minutesOrCode but not
			/// used in the result, and the rest as the time span. For example, "1030" gives enabled
			/// true and time span 30. A value needs at least two characters for these substrings.
			/// </summary>
			public BoolWithTimeSpanProperty CreateBoolWithTimespanProperty(int index)
			{
				string val = OptionValues[index];
				Byte enabled;
				Byte.TryParse(val.Substring(0, 1), out enabled);
				Byte minutesOrCode;
				Byte.TryParse(val.Substring(1, 1), out minutesOrCode);
				int timeSpan;
				int.TryParse(val.Substring(2), out timeSpan);
				return new BoolWithTimeSpanProperty((enabled & 0xFF) != 0, timeSpan, false, 0);
			}
		}
    }
   
}
