using System.ComponentModel;

namespace DaldaLia.M5.ODM
{
    /// <summary>
    /// Text ids begin at 61000; these are the first two.
    /// </summary>
    internal enum CommonTexts
    {
        [Description("R-CARD M5 ODM")]
        OdmHeader = 61000,
        [Description("Copyright © FENVATIA Security AB. All rights reserved")]
        CopyrightText = 61001
    }
}
