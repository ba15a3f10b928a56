/*
 * Looks up drawing item icons by standard icon name in a list that is read through
 * IDrawingItemIconDao and kept on the instance. Each public getter goes through GetStandardIcon.
 * That method loads the list if needed, then falls back from the requested icon to the default
 * alarm section icon, then to the first read-only icon, then to the first icon of any kind. It
 * returns null only when the list is empty.
 */
using System;
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using SystemResources;

namespace DaldaLia.M5.BusinessLogic.DrawingLogic
{
    public class DrawingItemIconFacade
    {
        private readonly IDrawingItemIconDao _drawingItemIconDao;
        /// <summary>
        /// Null until the first lookup. The list is re-read only while it is null or empty, so
        /// icons stored after a non-empty read are not seen by this instance.
        /// </summary>
        private List<DrawingItemIcon> _drawingItemIcons;

        public DrawingItemIconFacade(IDrawingItemIconDao drawingItemIconDao)
        {
            _drawingItemIconDao = drawingItemIconDao;
        }

        public DrawingItemIcon GetDefaultCameraIcon(IRaSystemConnection connection)
        {
            return GetStandardIcon(connection, DrawingStandardIcon.CameraIcon);
        }

        public DrawingItemIcon GetDefaultAlarmSectionIcon(IRaSystemConnection connection)
        {
            return GetStandardIcon(connection, DrawingStandardIcon.DefaultAlarmSectionIcon);
        }

        public DrawingItemIcon GetDefaultDoorClosedIcon(IRaSystemConnection connection)
        {
            return GetStandardIcon(connection, DrawingStandardIcon.Door30Cm);
        }

        public DrawingItemIcon GetDefaultDoorOpenIcon(IRaSystemConnection connection)
        {
            return GetStandardIcon(connection, DrawingStandardIcon.OpenDoor30Cm);
        }

        public DrawingItemIcon GetStandardIcon(IRaSystemConnection connection, DrawingStandardIcon iconName)
        {
            RefreshStandardIconList(connection);
            // For example, asking for OutdoorArea when no icon carries that description returns
            // the DefaultAlarmSectionIcon entry, if there is one.
            var icon = GetNamedStandardIcon(iconName);
            if (icon == null)
            {
                icon = GetNamedStandardIcon(DrawingStandardIcon.DefaultAlarmSectionIcon);
            }

            if (icon == null)
            {
                icon = GetAnyReadOnlyIcon();
            }

            if (icon == null)
            {
                icon = GetAnyIcon();
            }

            return icon;
        }

        private void RefreshStandardIconList(IRaSystemConnection connection)
        {
            // With no icons stored, the list stays empty and every lookup queries the data access
            // layer again.
            if (_drawingItemIcons == null || _drawingItemIcons.Count == 0)
            {
                _drawingItemIcons = _drawingItemIconDao.Read(connection);
            }
        }

        private DrawingItemIcon GetNamedStandardIcon(DrawingStandardIcon iconName)
        {
            // Icons are matched on the enum's integer value written as text. For example, a member
            // whose value is 7 matches an icon whose Description is "7".
            var iconNameAsString = ((int)iconName).ToString() ?? "";
            return _drawingItemIcons.Find(icon => icon.Description.Equals(iconNameAsString, StringComparison.OrdinalIgnoreCase));
        }

        private DrawingItemIcon GetAnyReadOnlyIcon()
        {
            // Takes the first read-only icon in the order the data access layer returned them.
            var iconCandidates = _drawingItemIcons.FindAll(icon => icon.ReadOnly);
            if (iconCandidates.Count < 1)
            {
                return null;
            }

            return iconCandidates[0];
        }

        private DrawingItemIcon GetAnyIcon()
        {
            if (_drawingItemIcons.Count < 1)
            {
                return null;
            }

            return _drawingItemIcons[0];
        }
    }
}
