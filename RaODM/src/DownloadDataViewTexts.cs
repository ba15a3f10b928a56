/*
 * Labels for the domain settings download screen: domain selector, changed-only filter, unit table
 * headers and the result summary, as Swedish text on numeric ids.
 */
using System.ComponentModel;

namespace DaldaLia.M5.ODM
{

    internal enum DownloadDataViewTexts
    {
        [Description("Hämta inställningar för domän")]
        SelectDomain = 61010,
        [Description("Visa endast enheter med ändringar")]
        OnlyReadersWithChanges = 61011,
        [Description("Hämtar inställningar för följande enheter:")]
        GetDataForUnits = 61012,
        /// <summary>
        /// The address, name, position and status column headers use ids 61013–61016;
        /// UploadViewModelTexts keeps its own copies at 61096–61098.
        /// </summary>
        [Description("Adress")]
        HeaderAddress = 61013,
        [Description("Benämning")]
        HeaderDescription = 61014,
        [Description("Position")]
        HeaderPosition = 61015,
        [Description("Status")]
        HeaderStatus = 61016,
        [Description("Hämta inställningar")]
        StartDownloadCommand = 61017,
        [Description("Har ändringar")]
        HasChanges = 61088,
        [Description("Konfigurera enheter")]
        ConfigureOfflineUnits = 61102,
        [Description("Hämtade inställningar")]
        ReceivedDataForUnits = 61103,
        [Description("Domän")]
        DomainText = 61104,
        [Description("Hämtad")]
        ReceivedText = 61105,
        [Description("Enheter")]
        NumberOfReceivedUnits = 61106
    }
}
