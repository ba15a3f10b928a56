/*
 * Exercises CameraStatus and DrawingCameraModel with a LanguageService that has no language file
 * loaded. It covers the status's information and alarm-message texts, and how each alarm state
 * sets the active, signing and password flags and raises change notices. It also checks which of a
 * camera item's properties are listed and which are offered as commands.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.OutputWindowLogging;
using DaldaLia.M5.RcardModel;
using M5ServerTypes;
using Xunit;

namespace Desktop.Tests
{
    /// <summary>
    /// 027: the state of a drawn item in operation, and the settings and commands of a drawing item.
    /// </summary>
    public class UnitStatusTests
    {
        private static CameraStatus NewCameraStatus()
        {
            var camera = new DrawingCameraModel { Camera = new CameraModel { Name = "Cam1", VideoSystemId = 3 } };
            return new CameraStatus(camera, new DrawingModel(), new LanguageService(new OutputWindowLogger()));
        }

        [Fact]
        public void CameraStatusTellsItsCameraAndAlarmState()
        {
            var status = NewCameraStatus();
            // Without a language file a text shows its id.
            Assert.Equal("Cam1 \t62021: 3", status.Information);
            status.CurrentAlarmState = Types.AlarmState.RA_ALARM_ON_MUSTRESET;
            Assert.Equal("AlarmOnMustReset", status.AlarmStatusMessage);
            // A value outside the enum's named members gives an empty message rather than an
            // exception.
            status.CurrentAlarmState = (Types.AlarmState)99;
            Assert.Equal("", status.AlarmStatusMessage);
        }

        [Fact]
        public void AlarmStateDecidesActiveSigningAndPasswordAndTellsOfTheChange()
        {
            var status = NewCameraStatus();
            var changed = new List<string>();
            status.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            // Steps through states 0 to 8 in order and records one letter per flag that is set;
            // for example, state 7 gives "ASP" and state 8 gives "SP".
            var flags = Enumerable.Range(0, 9).Select(state =>
            {
                status.CurrentAlarmState = (Types.AlarmState)state;
                return (status.IsActive ? "A" : "") + (status.NeedSigning ? "S" : "") + (status.NeedPassword ? "P" : "");
            }).ToList();
            Assert.Equal(new[] { "", "", "S", "A", "AS", "A", "", "ASP", "SP" }, flags);
            // IsActive flips only 4 times in the sequence above, yet it is reported 8 times over
            // the 9 assignments, so the notice is not tied to the flag's value changing.
            Assert.Equal(8, changed.Count(name => name == nameof(AbstractUnitStatus.IsActive)));
        }

        [Fact]
        public void ItemSettingsAndItsValidCommandsComeFromItsProperties()
        {
            var camera = new DrawingCameraModel
            {
                CameraIcon = new DrawingItemIconPropertyModel(),
                AllowActivate = new BoolPropertyModel { IsActivated = true },
                AllowShowImage = new BoolPropertyModel { IsActivated = false },
            };
            Assert.Equal(new PropertyItemModel[] { camera.CameraIcon, camera.AllowActivate, camera.AllowShowImage }, camera.AllProperties);
            // Of the three properties, only the activated BoolPropertyModel comes back as a valid
            // command; the icon and the deactivated AllowShowImage do not.
            Assert.Equal(new[] { camera.AllowActivate }, camera.GetValidCommands());
        }
    }
}
