/*
 * Swedish progress, error, status and question texts for connecting to, deploying, updating,
 * firmware-upgrading and factory-resetting a device, each tied to a numeric id by its Description
 * attribute. The ids fall in the ranges 61037–61070, 61091–61092 and 61123–61132. Some strings
 * hold composite-format placeholders such as {0} and {1}, which must be filled with
 * string.Format-style arguments. Others use \n\n escapes to split a message into a headline and a
 * body paragraph.
 */
using System.ComponentModel;

namespace DaldaLia.M5.ODM
{

    internal enum DeviceViewModelTexts
    {
        [Description("Ansluter till enhet")]
        ProgressConnectingToReader = 61037,
        [Description("Sätter enhetens klocka")]
        ProgressSettingRtc = 61038,
        [Description("Tilldelar enheten en identitet och krypteringsnycklar")]
        ProgressDeploy = 61039,
        [Description("Uppdaterar inställningar")]
        ProgressUpdate = 61040,
        [Description("Hämtar händelselogg")]
        ProgressGetLog = 61041,
        [Description("Driftsätter enhet")]
        ProgressTitleDeploy = 61042,
        [Description("Kan ej driftsätta")]
        ErrorTitleDeployment = 61043,
        [Description("Vald enhet saknar giltig konfigurationsdata och kan inte användas för driftsättning")]
        ErrorMissingConfigData = 61044,
        [Description("Misslyckades med att förbereda driftsättningsdata")]
        ErrorMissingDeployData = 61045,
        [Description("Misslyckades med att förbereda inställningsdata")]
        ErrorMissingUpdateData = 61046,
        [Description("Uppdatering av läsaren ej möjlig. Mifare-profiler saknas eller är felkonfigurerade")]
        ErrorDataMissingMifareProfiles = 61047,

        [Description("Uppdaterar enhet")]
        HeaderProgressUpdate = 61048,
        [Description("Kan ej uppdatera")]
        HeaderUpdateFailedMissingData = 61049,
        [Description("Fel under uppdateringen")]
        ErrorTitleUpdateFailed = 61050,
        /// <summary>
        /// This text and ErrorDeployAbortedEarly (61060) differ only in calling the device
        /// "enheten" or "läsaren".
        /// </summary>
        [Description("Uppdateringen har avbrutits.\n\nEnheten har inte förändrats")]
        ErrorUpdateAbortedEarly = 61051,
        /// <summary>
        /// Same wording as ErrorDeployAbortCritical (61061), but under a separate id.
        /// </summary>
        [Description("Uppdateringen har avbrutits i ett känsligt läge.\n\nInställningarna i läsaren är korrupta och troligen kan ingen passera dörren med ett passerkort innan läsaren har uppdaterats igen. Om läsaren inte kan uppdatereas igen måste transportsäkringen monteras i dörren innan den stängs igen.")]
        ErrorUpdateAbortedInWorstTime = 61052,
        [Description("Uppdateringen är avbrutis men läsaren är driftsklar.\n\nAlla inställningar har skickats till läsaren men loggarna har inte hämtats. Läsaren kommer att fungera som tänkt men händelser och status i R-CARD M5 för läsaren kommer inte stämma med verkligeheten.")]
        ErrorUpdatedAbortNoLog = 61053,
        /// <summary>
        /// Identical text to ErrorBffAppNotStarted (61057).
        /// </summary>
        [Description("Uppdateringen är klar men läsaren startade inte upp ordentligt.\n\nStarta om läsaren genom att ta ur och sätta i ett batteri. Testa sedan att läsaren fungerar enligt konfigurationen innan dörren stängs.")]
        ErrorUpdatedAppNotStarted = 61054,
        /// <summary>
        /// {0} takes the message at which the reader broke off communication.
        /// </summary>
        [Description("Kommunikationen har avbrutits av läsaren. Vid meddelande {0}")]
        ErrorCommunicationAborted = 61055,
        [Description("Firmware uppgradering har avbrutits i ett känsligt läge.\n\nUppgraderingen av firmware avslutades inte och läsaren kan därför inte fungera korrekt. Uppdatera mjukvaran igenom för att återställa funktionen på läsaren. Om läsaren inte kan uppdateras måste montagesäkringen sättas in i dörren stängs.")]
        ErrorBffAborted = 61056,
        [Description("Uppdateringen är klar men läsaren startade inte upp ordentligt.\n\nStarta om läsaren genom att ta ur och sätta i ett batteri. Testa sedan att läsaren fungerar enligt konfigurationen innan dörren stängs.")]
        ErrorBffAppNotStarted = 61057,
        [Description("Fel under firmware-uppgradering")]
        ErrorTitleBffFailed = 61058,
        
        [Description("Fel under uppdateringen")]
        ErrorTitleUpdate = 61059,
        [Description("Uppdateringen har avbrutits.\n\nLäsaren har inte förändrats")]
        ErrorDeployAbortedEarly = 61060,
        [Description("Uppdateringen har avbrutits i ett känsligt läge.\n\nInställningarna i läsaren är korrupta och troligen kan ingen passera dörren med ett passerkort innan läsaren har uppdaterats igen. Om läsaren inte kan uppdatereas igen måste transportsäkringen monteras i dörren innan den stängs igen.")]
        ErrorDeployAbortCritical = 61061,
        [Description("Välj BFF")]
        TitleOpenBff = 61062,
        /// <summary>
        /// File-dialog filter format: display label, a pipe, then the wildcard pattern; without the
        /// pipe the filter string is not valid.
        /// </summary>
        [Description("Firmware (*.bff)|*.bff")]
        BffOpenFilter = 61063,
        [Description("Uppdaterar firmware")]
        TitleBffUpdate = 61064,
        [Description("Skriver ny firmware")]
        ProgressBffUpdate = 61065,
        /// <summary>
        /// The next two entries, ProgressFactoryReset and ErrorTitleFactoryReset, carry the same
        /// word under different ids.
        /// </summary>
        [Description("Återställer enheten")]
        HeaderProgressFactoryReset = 61066,
        [Description("Fabriksåterställning")]
        ProgressFactoryReset = 61067,
        [Description("Fabriksåterställning")]
        ErrorTitleFactoryReset = 61068,
        [Description("Fabriksåterställning misslyckades")]
        ErrorFactoryReset = 61069,
        [Description("Innan en fabriksåterställning kan göras måste först inställningar lagras lokalt")]
        ErrorFactoryResetMissingData = 61070,

        /// <summary>
        /// {0} is the firmware version and {1} the file it comes from.
        /// </summary>
        [Description("Vill du uppgradera läsaren med firmware version {0} frå fil {1}?")]
        QueryFirmwareUpgrade = 61091,
        [Description("Vill du göra en fabriksåterställning på läsaren så att den inte längre är en del av systemet?")]
        QueryFactoryReset = 61092,
        /// <summary>
        /// The ids jump to 61123 here; several of the skipped ids appear in other text enums.
        /// </summary>
        [Description("Vald enhet är ej av samma typ som ansluten enhet och driftstättning kan ej utföras")]
        ErrorWrongOfflineType = 61123,
        [Description("Vald enhet saknar giltig identifierings data och driftstättning kan ej utföras")]
        ErrorMissingIdentifyData = 61124,
        [Description("Ansluten enhet går inte att identifiera, kontrollera att rätt ODM filer är hämtade")]
        ErrorUnableToIdentify = 61125,
        /// <summary>
        /// The five Status texts name the device's operating state; the two Pending ones also tell
        /// the user to fit the cover.
        /// </summary>
        [Description("Konfigureringsläge")]
        StatusConfigMode = 61127,
        [Description("Driftsatt")]
        StatusDeployed = 61128,
        [Description("Driftsättning pågår. Sätt på kåpan.")]
        StatusDeployPending = 61129,
        [Description("Fabriksåterställd")]
        StatusFactoryReset = 61130,
        [Description("Fabriksåterställning pågår. Sätt på kåpan.")]
        StatusFactoryResetPending = 61131,
        /// <summary>
        /// {0} is the first version that supports version-controlled reader permissions.
        /// </summary>
        [Description("Versioner före {0} saknar stöd för Versionsstyrda läsarbehörigheter.")]
        WarnFirmwareUpgrade = 61132

    }
}
