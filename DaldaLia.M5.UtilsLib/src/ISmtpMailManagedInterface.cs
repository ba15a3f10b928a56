using System;
using System.Runtime.InteropServices;

namespace DaldaLia.M5.UtilsLib
{
    /// <summary>
    /// Interface definition for the SMTP Mail managed object
    /// </summary>
    [Guid("6598BCE6-4F84-40C4-8AF5-C41816C19BE2")]
    public interface ISmtpMailManagedInterface 
    {
        /// <summary>
        /// COM clients bind to this member order, so keep the signatures and order unchanged.
        /// </summary>
        bool btEx2SmtpConfigure(
            string host,
            Int32 port,
            string account,
            string password,
            Int32 securityOptions,
            bool useSmtpLog);

        /// <summary>
        /// This returns false on failure, and the detailed message is then available from
        /// btEx2ErrorMsg.
        /// </summary>
        bool btEx2SmtpSend(
            string receivers,
            string sender,
            string subject,
            string textBody);

        /// <summary>
        /// Return the last occurred error message
        /// </summary>
        /// <returns>Error message as string</returns>
        String btEx2ErrorMsg();
    }
}
