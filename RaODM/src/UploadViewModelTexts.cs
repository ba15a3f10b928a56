/*
 * Texts for returning unit data per domain: table headers, a transfer-complete notice and an exit
 * question. DomainText reuses id 61100, shared with PasswordViewTexts and UpdateReaderTexts.
 */
using System.ComponentModel;

namespace DaldaLia.M5.ODM
{
    internal enum UploadViewModelTexts
    {
        [Description("Konfigurera enheter")]
        ConfigureUnits = 61094,
        [Description("Återför data för vald domän")]
        UploadDataForSelectedDomain = 61095,
        [Description("Adress")]
        HeaderAddress = 61096,
        [Description("Benämning")]
        HeaderDescription = 61097,
        [Description("Position")]
        HeaderPosition = 61098,
        [Description("Skickas")]
        HeaderSend = 61099,
        [Description("Alla domäner skickade")]
        TransferDone = 61109,
        [Description("Vill du avsluta programmet?")]
        ExitApplication = 61110,

        [Description("Domän")]
        DomainText = 61100
    }
}
