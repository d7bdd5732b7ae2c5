using System;
using System.Net;
using System.Net.Mail;
using System.Collections.Generic;

using Fenvevo.Core.Security.Protection;

namespace Fenvevo.Account.Applications.CounterReport
{
    /// <summary>
    /// Class for sending mail messages
    /// </summary>
    public class MailSender
    {
        #region Fields
        /// <summary>
        /// Smtp client used to send the message
        /// </summary>
        private SmtpClient client;

        /// <summary>
        /// Message to send
        /// </summary>
        private System.Net.Mail.MailMessage mimeMessage;

        /// <summary>
        /// Files to attach
        /// </summary>
        private List<System.Net.Mail.Attachment> attach;

        /// <summary>
        /// Smtp host from which message have been sent
        /// </summary>
        private string smtpHost;

        /// <summary>
        /// Where did we connect
        /// </summary>
        private int port;

        #endregion

        #region Ctor
        /// <summary>
        /// Instantiate the mail sender.
        /// </summary>
        /// <param name="mimeMessage">Message to send</param>
        /// <param name="smtpHost">Server host to send the message</param>
        /// <param name="port">Server port to send the message</param>
        public MailSender(System.Net.Mail.MailMessage mimeMessage, string smtpHost, int port)
        {
            // ArgumentNullException takes this string as the parameter name, not as the error
            // message.
            if (mimeMessage == null)
                throw new ArgumentNullException("Mail message can't be null");

            if (String.IsNullOrEmpty(smtpHost))
                throw new ArgumentNullException("Smtp host can't be null");

            MimeMessage = mimeMessage;
            
            this.smtpHost = smtpHost;
            this.port = port;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets/Sets the message to send
        /// </summary>
        public MailMessage MimeMessage
        {
            get
            {
                return mimeMessage;
            }
            set
            {
                mimeMessage = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Add file to attach
        /// </summary>
        /// <param name="fileName">Name of the file to attach</param>
        public void Attach(string fileName)
        {
            if (String.IsNullOrEmpty(fileName) == false)
            {
                // The Attachment opens the file right away, so a path that does not exist throws
                // here rather than at send time.
                System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment(fileName);
                mimeMessage.Attachments.Add(attachment);
            }
        }

        /// <summary>
        /// Send mail
        /// </summary>
        /// <param name="userId">Account name to authentificate on smtp server</param>
        /// <param name="password">passord for authentification on smtp server</param>
        public bool SendMail(string userId, string password)
        {
            try
            {
                client = new SmtpClient();
                client.Host = smtpHost;
                client.Port = port;
                // Credentials are set only when both user and password are present; otherwise the
                // message is sent without authentication.
                if (String.IsNullOrEmpty(userId) == false && String.IsNullOrEmpty(password) == false)
                {
                    // The stored password is Base64 of protected bytes; it is unprotected and
                    // decoded as UTF-16 (Encoding.Unicode) just before use.
                    byte[] protectedPassword = Convert.FromBase64String(password);
                    client.Credentials = new NetworkCredential(userId, System.Text.Encoding.Unicode.GetString(ProtectionService.Instance.DataProtector.Unprotect(protectedPassword)));
                }

                // Any failure, including a bad Base64 password, is logged at Debug level and
                // reported as a false return value rather than an exception.
                client.Send(mimeMessage);
            }
            catch (SmtpFailedRecipientsException ex)
            {
                ExportData.logger.Debug("MailSender.SendMail: Caught exception.", ex);
                return false;
            }
            catch (SmtpException ex)
            {
                ExportData.logger.Debug("MailSender.SendMail: Caught exception.", ex);
                return false;
            }
            catch (Exception ex)
            {
                ExportData.logger.Debug("MailSender.SendMail: Caught exception.", ex);
                return false;
            }
            finally
            {
                // The attachments are disposed whether the send succeeds or fails, which releases
                // their file handles; the message cannot be sent again with its attachments
                // afterwards.
                foreach (Attachment attach in mimeMessage.Attachments)
                    attach.Dispose();
            }

            return true;
        }

        #endregion
    }
}
