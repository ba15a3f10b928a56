/*
 * Start-screen wording keyed by numeric ids: the USB connect prompt, the note that unit settings
 * must first be downloaded and stored locally, local-unit columns, and the download and log-return
 * commands with their progress texts. InvalidPasswordShutdown has the same wording as in
 * PasswordViewTexts but a different id (61020 versus 61009), while ConfigurationForText and
 * UnitsReceivedText share ids and wording with DeployReaderTexts.
 */
using System.ComponentModel;

namespace DaldaLia.M5.ODM
{

    internal enum StartScreenTexts
    {
        [Description("Anslut till offline-läsare via USB")]
        ConnectToReader = 61018,
        [Description("Innan offline-enheter kan anslutas måste inställningarna för offline-enheterna hämtas och lagras i en lokal kopia.")]
        InfoText = 61019,
        [Description("Ogiltigt lösenord. Applikationen stängs ned")]
        InvalidPasswordShutdown = 61020,
        [Description("Typ")]
        ColumnType = 61021,
        [Description("Benämning")]
        ColumnDescription = 61022,
        [Description("POS")]
        ColumnPosition = 61023,
        [Description("Inga lokalt lagrade enheter")]
        NoLocalData = 610124,
        [Description("Lokalt tillgängliga inställningar")]
        NumberOfReaderData = 61025,
        [Description("Hämta inställningar")]
        DownloadFromM5Command = 61026,
        [Description("Återför loggar till R-Card M5...")]
        UploadToM5Command = 61027,
        [Description("Återför data")]
        ProgressHeader = 61028,
        [Description("Återför data för enhet")]
        ProgressUploadToM5 = 61029,
        
        [Description("Konfiguration för")]
        ConfigurationForText = 61107,
        [Description("enhet(er) hämtades")]
        UnitsReceivedText = 61108
    }
}
