/*
 * Exposes status text for a camera drawing item by casting the base class's DrawingItem to
 * DrawingCameraModel for its camera data, using the shared language service for localized text.
 */
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.RcardModel {
    /// <summary>
    /// Camera视频状态
    /// </summary>
    public class CameraStatus : AbstractUnitStatus {
        public CameraStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService) : base(drawingItem, drawing, languageService) {
        }

        /// <summary>
        /// 获取Camera图元内部数据
        /// </summary>
        public CameraModel GetInnerModel() {
            // The cast throws InvalidCastException when DrawingItem is not a DrawingCameraModel.
            return (((DrawingCameraModel) this.DrawingItem).Camera);
        }

        /// <summary>
        /// 报警状态信息
        /// </summary>
        public override string AlarmStatusMessage {
            get {
                string alarmStateText = RaAlarmLang.GetAlarmStateText(CurrentAlarmState, this.LanguageService);
                // Null lookup results become an empty string.
                return alarmStateText == null ? "" : alarmStateText;
            }
        }

        #region AbstractUnitStatus成员

        public override string Information {
            get {
                CameraModel c = GetInnerModel();
                // Builds name, a tab, the localized label for text 62021, then the video system
                // id.
                return c.Name + " \t" + LanguageService.GetText(62021) + ": " + c.VideoSystemId;
            }
        }
        #endregion
    }
}
