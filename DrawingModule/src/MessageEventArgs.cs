using System;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// An error a view model asks its view to show.
    /// </summary>
    public class ErrorMessageEventArgs : EventArgs
    {
        public ErrorMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    /// <summary>
    /// A warning a view model asks its view to show.
    /// </summary>
    public class WarningMessageEventArgs : EventArgs
    {
        public WarningMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    /// <summary>
    /// The answer to "save the changes?": save, leave them, or stay on the drawing.
    /// </summary>
    public enum SaveAsResponse
    {
        Save,
        DontSave,
        Cancel
    }

    /// <summary>
    /// The kinds of work the server reports progress of (WorkInfoEventArgs.WorkType): the publish reports its progress
    /// as M5DbMessage.EventType.WorkProgress.
    /// </summary>
    public static class ServerWork
    {
        public enum ServerWorkEnum
        {
            PublishDrawings = 3
        }
    }

    // Text ids of the drawing views; their numbers are the string ids of the language files, which are not in the
    // tree, so they are numbered in order here.

    public enum DrawingsViewTextTranslations
    {
        AreYouSure,
        DeleteDrawing,
        DrawingsHeader,
        ErrorMessage,
        ManageIconLibrary,
        NewDrawing,
        NewDrawingHeader,
        NewDrawingStep1,
        NewDrawingStep2,
        NewDrawingStep3,
        NewDrawingStep4
    }

    public enum DrawingIconsLibraryLanguage
    {
        ErrorMessageMessage,
        ErrorMessageTitle,
        Images,
        NewIconName,
        SaveImageAs,
        SelectImage
    }
}
