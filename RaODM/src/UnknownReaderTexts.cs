/*
 * Texts for an unidentified reader: the message says secure communication failed because local
 * data is missing or the reader belongs to another domain, and a factory-reset command is offered.
 */
using System.ComponentModel;

namespace DaldaLia.M5.ODM
{
    internal enum UnknownReaderTexts
    {
        [Description("ANSLUTEN TILL OKÄND ENHET")]
        Title = 61085,
        [Description("Den säkra kommunikation mot den anslutna läsaren misslyckades. Antingen så finns inte lokalt data för den anslutna enheten eller så tillhör den en annan domän.")]
        Message = 61086,
        [Description("Fabriksåterställning...")]
        FactoryResetCommand = 61087
    }
}
