using System;
using System.Text;
using System.Threading;
using MailKit;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace DaldaLia.M5.UtilsLib
{
    /// <summary>
    /// Wrapper around MailKit SMTP client.
    /// Provides configuration and a simple Send method used by SmtpMail COM wrapper.
    /// </summary>
    internal class SmtpMailkit
    {
        private string m_host = "";
        /// <summary>
        /// 587 is used only until SmtpConfigure runs, because that call overwrites the port with
        /// the caller's value.
        /// </summary>
        private int m_port = 587;
        private string m_account = "";
        private string m_password = "";
        private int m_securityOptions;
        private bool m_useSmtpLog;
        private bool m_isConfigured;

        public string ErrorMsg { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SmtpMailkit()
        {
            ErrorMsg = "";
        }

        /// <summary>
        /// Returns a string representation of the supplied security option.
        /// </summary>
        /// <param name="securityOptions">Security option.</param>
        /// <returns>A string representing the given security option.</returns>
        public string SecurityOptionsToString(Int32 securityOptions)
        {
            // Any integer is cast to the enum. Values outside the defined members show as just the
            // number, followed by the number again in parentheses.
            return (((SecureSocketOptions)securityOptions).ToString() + "(" + securityOptions.ToString() + ")");
        }

        /// <summary>
        /// SMTP Configure
        /// </summary>
        /// <param name="host">Host</param>
        /// <param name="port">Port</param>
        /// <param name="account">Account</param>
        /// <param name="password">Password</param>
        /// <param name="securityOptions">Security Options</param>
        /// <param name="useSmtpLog">Must be set to true to turn on SMTP logging</param>
        /// <returns>true if success, otherwise false.</returns>
        public bool SmtpConfigure(string host, Int32 port, string account, string password, Int32 securityOptions, bool useSmtpLog)
        {
            ErrorMsg = "";
            m_host = host;
            m_port = port;
            m_account = account;
            m_password = password;
            m_securityOptions = securityOptions;
            m_useSmtpLog = useSmtpLog;
            // Configuration is never validated here, so this method always returns true and
            // connection problems only show up in SmtpSend.
            m_isConfigured = true;

            //apply defaults if port number is 0 and security option is StartTls
            if (m_port == 0 && securityOptions == (Int32)SecureSocketOptions.StartTls)
            {
                m_port = 587;
            }

            return true;
        }

        /// <summary>
        /// Sends a SMTP Mail
        /// </summary>
        /// <param name="receivers">The receivers separated by semicolon (";")</param>
        /// <param name="sender">The senders email-address</param>
        /// <param name="subject">The subject of the email</param>
        /// <param name="textBody">The text-body of the email</param>
        /// <returns>true if success, otherwise false.</returns>
        public bool SmtpSend(string receivers, string sender, string subject, string textBody)
        {
            // This guard is what makes SmtpConfigure a precondition for sending.
            if (!m_isConfigured)
            {
                ErrorMsg = "btEx2SmtpConfigured has not been called";
                return false;
            }

            //build the msg
            MimeMessage message = new MimeMessage();
            // Each address is used as both its own display name and its mailbox.
            if (receivers.Contains(";"))
            {
                InternetAddressList recvList = new InternetAddressList();
                String[] receiverArray = receivers.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (String recv in receiverArray)
                {
                    recvList.Add(new MailboxAddress(recv.Trim(), recv.Trim()));
                }
                message.To.AddRange(recvList);
            }
            else
            {
                message.To.Add(new MailboxAddress(receivers, receivers));
            }
            
            message.Subject = subject;
            // The sender argument becomes only the display name. The actual From mailbox is always
            // the configured account.
            message.From.Add(new MailboxAddress(sender, m_account));
            var bodyBuilder = new BodyBuilder();
            bodyBuilder.TextBody = textBody;
            message.Body = bodyBuilder.ToMessageBody();

            //determine sender logger
            SmtpClient client;
            if (m_useSmtpLog)
            {
                // The log file lives under the current user's LocalApplicationData folder, so each
                // Windows user gets their own smtp.log.
                string logDirectory = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "RCO Security AB", "R-Card M5", "Logs");
                System.IO.Directory.CreateDirectory(logDirectory);
                client = new SmtpClient(new ProtocolLogger(System.IO.Path.Combine(logDirectory, "smtp.log"), true));
            }
            else
            {
                client = new SmtpClient();
            }

            try
            {
                // One 10 second budget covers connect, authentication and send together, not each
                // step separately.
                using (CancellationTokenSource cancel = new CancellationTokenSource(10000))
                {
                    // Values outside 0..4 throw here, and the general catch below turns that into
                    // ErrorMsg.
                    SecureSocketOptions options = SecOptionsToEnum(m_securityOptions);

                    //connect
                    client.Connect(m_host, m_port, options, cancel.Token);

                    //authenticate
                    if (options != SecureSocketOptions.None)
                    {
                        //authenticate only if anything but SecureSocketOptions.None is specified
                        client.Authenticate(m_account, m_password, cancel.Token);
                    }

                    //send and quit
                    client.Send(message, cancel.Token);

                    //success
                    ErrorMsg = "";
                }
            }
            catch (MailKit.Security.SslHandshakeException ex)
            {
                StringBuilder exceptionMsg = new StringBuilder();
                exceptionMsg.AppendLine(ex.Message);
                if (ex.InnerException != null)
                {
                    exceptionMsg.AppendLine("Inner Exception:");
                    exceptionMsg.AppendLine(ex.InnerException.Message);
                }
                exceptionMsg.AppendLine("-> SslHandshakeException");
                ErrorMsg = exceptionMsg.ToString();
                return false;
            }
            catch (OperationCanceledException)
            {
                // Cancellation after the 10 second timeout surfaces here, whichever step was
                // running.
                ErrorMsg = "Timeout, failed to connect to host/port";
                return false;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                return false;
            }
            finally
            {
                // The client is disconnected and disposed on every path, including failures.
                client.Disconnect(true);
                client.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Converts integer presentation of SecureSocketOptions to the proper enum.
        /// </summary>
        /// <param name="option">The integer of the SecureSocketOptions enum</param>
        /// <returns>SecureSocketOptions</returns>
        private SecureSocketOptions SecOptionsToEnum(Int32 option)
        {
            // Explicit mapping pins the COM integer codes 0..4 to these options, independent of
            // how the enum's numeric values are defined.
            switch (option)
            {
                case 0: return SecureSocketOptions.None;
                case 1: return SecureSocketOptions.Auto;
                case 2: return SecureSocketOptions.SslOnConnect;
                case 3: return SecureSocketOptions.StartTls;
                case 4: return SecureSocketOptions.StartTlsWhenAvailable;
                default: throw new InvalidOperationException(string.Format("Unsupported security option: {0}", option));
            }
        }
    }
}
