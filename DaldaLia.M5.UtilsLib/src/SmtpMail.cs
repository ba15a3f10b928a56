using System;
using System.Runtime.InteropServices;
using System.Net;

namespace DaldaLia.M5.UtilsLib
{
    /// <summary>
    /// SmtpMail
    /// 
    /// Wrapper for the SmtpMailkit class. Exposed so that it might be used through COM interface (VB6, C++).
    /// 
    /// External parties, like R-Card M5 and R-Studio will use this class.
    /// </summary>
    [Guid("D5D4796D-AAF7-4F12-9F9D-767B6E7E8CE8")]
    public class SmtpMail: ISmtpMailManagedInterface
    {
        #region Internal attributes

        /// <summary>
        /// SmtpMailKit instance (does the actual SMTP mail job).
        /// </summary>
        private SmtpMailkit m_mailkit;

        #endregion

        #region Public interface

        /// <summary>
        /// Last occurred error message.
        /// </summary>
        public string ErrorMsg { get; private set; }

        /// <summary>
        /// For COM purposes
        /// Total constructor
        /// </summary>
        public SmtpMail()
        {
            //Use TLS 1.2 as default connection
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // ErrorMsg is only refreshed by btEx2SmtpSend. Configure failures are not reflected
            // here.
            this.ErrorMsg = "";
            this.m_mailkit = new SmtpMailkit();
        }

        /// <summary>
        /// Returns a string representation of the supplied security option.
        /// </summary>
        /// <param name="securityOptions">Security option.</param>
        /// <returns>A string representing the given security option.</returns>
        public String  SecurityOptionsToString(Int32 securityOptions)
        {
            // This delegates the call so that COM clients can label security option codes the same
            // way the sender interprets them.
            return this.m_mailkit.SecurityOptionsToString(securityOptions);
        }

        /// <summary>
        /// SMTP configure
        /// </summary>
        /// <param name="host">Host</param>
        /// <param name="port">Port</param>
        /// <param name="account">Account</param>
        /// <param name="password">Password</param>
        /// <param name="securityOptions">Security Options</param>
        /// <param name="useSmtpLog">Must be set to true to turn on SMTP logging</param>
        /// <returns>true if success, otherwise false.</returns>
        public bool btEx2SmtpConfigure(
            string host, 
            Int32 port, 
            string account, 
            string password, 
            Int32 securityOptions,
            bool useSmtpLog)
        {
            // The COM-facing name maps one-to-one to SmtpConfigure, and the result is always true.
            return this.m_mailkit.SmtpConfigure(host, port, account, password, securityOptions, useSmtpLog);
        }

        /// <summary>
        /// SMTP send.
        /// </summary>
        /// <param name="receivers">The receivers separated by semicolon (";")</param>
        /// <param name="sender">The senders email-address</param>
        /// <param name="subject">The subject of the email</param>
        /// <param name="textBody">The text-body of the email</param>
        /// <returns></returns>
        public bool btEx2SmtpSend(
            string receivers, 
            string sender, 
            string subject, 
            string textBody)
        {
            // The wrapper copies the error after every send, so success resets ErrorMsg to "".
            bool result = this.m_mailkit.SmtpSend(receivers, sender, subject, textBody);
            this.ErrorMsg = m_mailkit.ErrorMsg;
            return result;
        }

        #region ISmtpMailManagedInterface Members

        /// <summary>
        /// Return the last occurred error message
        /// == Error2Msg (DLL-Syntax)
        /// </summary>
        /// <returns>Error message as string</returns>
        public string btEx2ErrorMsg()
        {
            // This returns the message from the most recent send, which is empty when that send
            // succeeded.
            return (this.ErrorMsg);
        }

        #endregion

        #endregion
    }
}
