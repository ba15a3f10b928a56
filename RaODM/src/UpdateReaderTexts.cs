/*
 * Labels for the view of a connected device. They cover server, system and domain, and the
 * device's name, address, position, hardware and firmware revisions, clock and passage count. They
 * also cover the update, firmware and factory-reset commands, plus warnings for a reset clock and
 * corrupt firmware.
 */
using System.ComponentModel;

namespace DaldaLia.M5.ODM
{

    internal enum UpdateReaderTexts
    {
        [Description("Server:")]
        HostText = 61111,
        [Description("Sytem:")]
        RcardSystemText =61112,
        /// <summary>
        /// Id 61100 is shared with PasswordViewTexts.DomainLabel and
        /// UploadViewModelTexts.DomainText, all with the same wording; HeaderAddress's 61074 also
        /// appears in DeployReaderTexts.
        /// </summary>
        [Description("Domän:")]
        DomainText =61100,
        [Description("ANSLUTEN TILL ENHET")]
        Title = 61072,
        [Description("Namn:")]
        HeaderName = 61073,
        [Description("Adress:")]
        HeaderAddress = 61074,
        [Description("Position:")]
        HeaderPosition = 61075,
        [Description("Hårdvarurevision:")]
        HeaderHwRevision = 61076,
        [Description("Mjukvara verifierad:")]
        HeaderFwVerified = 61077,
        [Description("Mjukvarurevision:")]
        HeaderFwRevision = 61078,
        [Description("Tid på enheten:")]
        HeaderRtc = 61079,
        [Description("Klockan är nollställd")]
        WarningRtc = 61080,
        [Description("Antalet dörröppningar:")]
        HeaderNoPassages = 61081,
        [Description("Uppdatera inställningar")]
        UpdateCommand = 61082,
        [Description("Uppdatera firmware...")]
        UpdateFirmwareCommand = 61083,
        [Description("Fabriksåterställning...")]
        FactoryResetCommand = 61084,
        [Description("Firmware är korrupt")]
        FwCorrupt = 61093,
        [Description("Enhetens driftstatus")]
        HeaderDeviceStatus = 61126
    }
}
