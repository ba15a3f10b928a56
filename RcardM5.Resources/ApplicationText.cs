namespace RcardM5.Resources
{
    /// <summary>
    /// Program text ids (the drawing list's limit and IndiGraf import captions); their numbers are the string ids
    /// of the language files, which are not in the tree, so they are numbered in order here.
    /// </summary>
    public enum ApplicationText
    {
        su_MaxDrawings,
        su_ReadingStateWindows,
        dc_IndigrafDrawing
    }
}
