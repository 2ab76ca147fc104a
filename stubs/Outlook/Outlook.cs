// Stand-in for Outlook (Microsoft.Office.Interop.Outlook), a host program that is not on this
// system. Send writes the mail item, with its attachments, as an .eml file into the folder named
// by the appSetting "OutlookOutbox"; Display shows the item in a window for review.
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Mail;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0
    }

    public class Application
    {
        public object CreateItem(OlItemType ItemType)
        {
            return new MailItem();
        }
    }

    public class Attachments : List<string>
    {
        /// <summary>
        /// Type, Position and DisplayName are ignored and the path string itself is returned,
        /// whereas Outlook's Attachments.Add returns an Attachment object and also accepts Outlook
        /// items, not only file paths.
        /// </summary>
        public string Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            base.Add((string)Source);
            return (string)Source;
        }
    }

    public class MailItem
    {
        public MailItem()
        {
            this.Attachments = new Attachments();
        }

        public string To { get; set; }
        public string CC { get; set; }
        public string BCC { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string HTMLBody { get; set; }
        public Attachments Attachments { get; private set; }

        public void Send()
        {
            string folder = ConfigurationManager.AppSettings["OutlookOutbox"];
            Directory.CreateDirectory(folder);
            using (MailMessage message = new MailMessage())
            {
                message.From = new MailAddress("outlook@localhost");
                AddAll(message.To, this.To);
                AddAll(message.CC, this.CC);
                AddAll(message.Bcc, this.BCC);
                // A pickup file leaves BCC out of its headers; it is kept for the record.
                message.Headers.Add("X-Bcc", this.BCC ?? "");
                message.Subject = this.Subject;
                message.IsBodyHtml = this.HTMLBody != null;
                message.Body = this.HTMLBody ?? this.Body;
                foreach (string file in this.Attachments)
                {
                    message.Attachments.Add(new Attachment(file));
                }
                SmtpClient client = new SmtpClient();
                client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                client.PickupDirectoryLocation = Path.GetFullPath(folder);
                client.Send(message);
            }
        }

        private static void AddAll(MailAddressCollection list, string addresses)
        {
            foreach (string address in (addresses ?? "").Split(';'))
            {
                if (address.Trim().Length > 0)
                {
                    list.Add(address.Trim());
                }
            }
        }

        /// <summary>
        /// Modal is ignored here: the window always opens modeless and the call returns at once,
        /// whereas in Outlook Display(true) waits until the item's window is closed.
        /// </summary>
        public void Display(object Modal = null)
        {
            Form form = new Form();
            form.Text = this.Subject;
            form.Width = 600;
            form.Height = 400;
            TextBox text = new TextBox();
            text.Multiline = true;
            text.ReadOnly = true;
            text.Dock = DockStyle.Fill;
            text.Text = "To: " + this.To + "\r\nCC: " + this.CC + "\r\nBCC: " + this.BCC + "\r\nSubject: " + this.Subject +
                "\r\nAttachments: " + string.Join(", ", this.Attachments) + "\r\n\r\n" + (this.HTMLBody ?? this.Body);
            form.Controls.Add(text);
            form.Show();
        }
    }
}
