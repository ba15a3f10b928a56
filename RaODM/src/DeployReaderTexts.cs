/*
 * Swedish wording for the view of a reader that is not yet deployed, stored as Description
 * attributes on numeric text ids. ConfigurationForText and UnitsReceivedText reuse ids 61107 and
 * 61108 from StartScreenTexts, and AddressText reuses 61074 from UpdateReaderTexts, with the same
 * wording in each case.
 */
using System.ComponentModel;

namespace DaldaLia.M5.ODM
{

    internal enum DeployReaderTexts
    {
        [Description("EJ DRIFTSATT LÄSARE ANSLUTEN")]
        DeployViewHeader = 61002,
        [Description("Tilldela läsaren en identitet:")]
        DeployListHeader = 61003,
        [Description("Visa reda driftsatta enheter")]
        ShowAlreadyDeployedDevices = 61004,
        [Description("Uppdatera firmware...")]
        UpdateFirmwareCommand = 61005,
        [Description("Driftsätt")]
        DeployCommand = 61006,
        [Description("Konfiguration för")]
        ConfigurationForText = 61107,
        [Description("enhet(er) hämtades")]
        UnitsReceivedText = 61108,
        [Description("Adress:")]
        AddressText = 61074,
    }
}
