/*
 * Password and domain prompt texts on numeric ids; PasswordToShort states a four-character
 * minimum. DomainLabel's id 61100 is shared with UpdateReaderTexts and UploadViewModelTexts.
 */
using System.ComponentModel;

namespace DaldaLia.M5.ODM
{

    internal enum PasswordViewTexts
    {
        [Description("Lösenord:")]
        PasswordQuery = 61007,
        [Description("Ogiltigt lösenord. Försök igen")]
        InvalidPassword = 61008,
        [Description("Ogiltigt lösenord. Applikationen stängs ned")]
        InvalidPasswordShutdown = 61009,
        [Description("Lösenordet måste innehålla minst 4 tecken")]
        PasswordToShort = 61090,
        [Description("Domän:")]
        DomainLabel = 61100,
        [Description("Ingen domän vald:")]
        NoDomainSelected = 61101
    }
}
