/*
 * Holds the Swedish unlock-files label under text id 61071.
 */
using System.ComponentModel;

namespace DaldaLia.M5.ODM
{
    internal enum PasswordManagerTexts
    {
        [Description("Lås upp filerna")]
        UnlockFiles = 61071

    }
}
