/*
 * MSBuild task that mails a fixed message through a fixed SMTP host, then logs at high importance
 * and reports success. A send failure throws out of Execute before the log line runs.
 */
using Microsoft.Build.Utilities;
using Microsoft.Build.Framework;
using System.Net.Mail;

namespace TeamFoundationExtensions.Tasks
{
    public class EmailBuildReport : Task
    {
        public override bool Execute()
        {
            using (MailMessage mail = new MailMessage("tfs@tfs", "mail@tfs", "Build Report", "Hello World"))
            using (SmtpClient client = new SmtpClient("smtpserver"))
            {
                client.Send(mail);
            }

            Log.LogMessage(MessageImportance.High, "Sent Build Report");

            return true;
        }
    }
}
