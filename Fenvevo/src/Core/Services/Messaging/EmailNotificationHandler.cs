/*
 * Sends a notice by e-mail. The mail settings are read from the property service on each call, and
 * an optional login is built from the user ID and a DPAPI-protected password. One message per
 * target address goes through a single SMTP client. EventManager.FireNotification calls Handle
 * when bit 2 of the notice's type is set, and it logs whatever Handle throws.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Text;
using Fenvevo.Core.Security.Protection;
using ICSharpCode.Core;

namespace Fenvevo.Core.Services.Messaging
{
    /// <summary>
    /// Mails a notice to each of its addresses through the mail server of the workbench's property
    /// MAIL_SETTINGS_PROPERTY (Server, Port, SenderAddress, SenderName, UserId, Password: the base64
    /// of the protected password).
    /// </summary>
    public class EmailNotificationHandler
    {
        public const string MailSettingsProperty = "MAIL_SETTINGS_PROPERTY";

        static Properties Settings
        {
            // The settings are read anew on each use, so changes apply to the next mail. A missing
            // property gives an empty set, which IsMailServerReady rejects.
            get { return PropertyService.Get<Properties>(MailSettingsProperty, new Properties()); }
        }

        /// <summary>Whether a mail server and a sender address are set.</summary>
        public static bool IsMailServerReady()
        {
            Properties settings = Settings;
            return !string.IsNullOrEmpty(settings.Get("Server", string.Empty)) && !string.IsNullOrEmpty(settings.Get("SenderAddress", string.Empty));
        }

        public void Handle(NotificationDetail detail)
        {
            if (!IsMailServerReady() || detail.Target == null)
                return;
            Properties settings = Settings;
            using (SmtpClient client = new SmtpClient(settings["Server"], settings.Get("Port", 25)))
            {
                // The login is set only when both values are present. The stored password is the
                // base64 of DPAPI-protected bytes, which are decoded here as UTF-16
                // (Encoding.Unicode) for the current user.
                if (!string.IsNullOrEmpty(settings["UserId"]) && !string.IsNullOrEmpty(settings["Password"]))
                    client.Credentials = new NetworkCredential(settings["UserId"], Encoding.Unicode.GetString(
                        ProtectionService.Instance.DataProtector.Unprotect(Convert.FromBase64String(settings["Password"]))));
                // Each address gets its own message. A Send that throws ends the loop, so the
                // later addresses get nothing.
                foreach (string address in detail.Target)
                {
                    using (MailMessage mail = new MailMessage(new MailAddress(settings["SenderAddress"], settings["SenderName"]), new MailAddress(address)))
                    {
                        mail.Subject = detail.EmailSubject;
                        mail.Body = detail.EmailContent;
                        mail.SubjectEncoding = Encoding.UTF8;
                        mail.BodyEncoding = Encoding.UTF8;
                        client.Send(mail);
                    }
                }
            }
        }
    }
}
