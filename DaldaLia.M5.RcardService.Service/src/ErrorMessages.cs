/*
 * Internal error codes for the service; each member carries an explicit number, 59500 through
 * 59508, grouped by area.
 */
namespace DaldaLia.M5.RcardService.Service
{
  internal enum ErrorMessages
  {
    //  General
    UnableToSignInNoSessionAvalible = 59500,

    //  SignIn/SignOut
    InvalidUsernameOrPassword       = 59501,

    //  SignOut
    UnableToSignOff                 = 59502,

    //  Drawing issues
    DarwingNotFound = 59503,
    SomeoneElseHasChangedTheDrawing = 59504,
    UnsupportedDrawingObject = 59505,

    /// <summary>
    /// Explicit values keep each code fixed even if members are reordered.
    /// </summary>
    VideoSystmNotFound              = 59506,
    CameraNotFound                  = 59507,

    CentarlUnitConnectionNotFound   = 59508,
  }
}
