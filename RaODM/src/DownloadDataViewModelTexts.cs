/*
 * Swedish messages for downloading unit settings, stored on numeric ids. Checks come in pairs: a
 * MoreThanFive summary used when over five units are affected, and a variant that lists the units.
 */
using System.ComponentModel;

namespace DaldaLia.M5.ODM
{
    internal enum DownloadDataViewModelTexts
    {
        [Description("Det finns inget data att hämta")]
        NoDataToDownload = 61030,
        [Description("Skydda inställningarna")]
        HeaderPasswordForDownloadedFiles = 61031,
        [Description("Hämtar data")]
        HeaderProgressDownloadData = 61032,
        [Description("Hämtning totalt")]
        ProgressDownloadTotal = 61033,
        [Description("Hämtar enhet")]
        ProgressDownloadPerUnit = 61034,
        /// <summary>
        /// Ends with a colon and a space, ready for unit names to follow.
        /// </summary>
        [Description("Följande enheter saknar Mifare-profil och kan inte användas till att driftsätta eller uppdatera läsare: ")]
        MissingMifareConfig = 61035,
        [Description("Fler än fem hämtade enheter saknar Mifare-profiler. Dessa enheter kan inte användas till att driftsätta eller uppdatera läsare.")]
        MissingMifareConfigMoreThanFive = 61036,
        [Description("ODM-enheten fungerar inte i DEMO-läge")]
        ErrorDemoMode = 61089,

        /// <summary>
        /// The stated limits are at most 20 group codes per unit here and at most 4 time codes in
        /// the pair below.
        /// </summary>
        [Description("Fler än fem hämtade enheter har för många gruppkoder. En enhet kan hantera max 20 gruppkoder.")]
        ToManyGroupCodesMoreThanFive = 61113,
        [Description("Följande enheheter har för många gruppkoder. En enhet kan hantera max 20 gruppkoder.")]
        ToManyGroupCodes = 61114,
        [Description("Fler än fem hämtade enheter har för många tidkoder. En enhet kan hantera max 4 tidkoder.")]
        ToManyGroupCodesTimeMoreThanFive = 61115,
        [Description("Följande enheheter har för många tidkoder. En enhet kan hantera max 4 tidkoder.")]
        ToManyGroupCodesTime = 61116,
        [Description("Fler än fem hämtade enheter har felaktig pin-kod.")]
        ErrorInPinMoreThanFive = 61117,
        [Description("Följande enheheter har felaktig pin-kod.")]
        ErrorInPinCode = 61118
    }
}
