// Stand-in for Aspose.Email (a paid package, not used here): MIME to Unicode MSG.
// MimeKit parses the MIME file and MsgKit writes the MSG; only the members the dialog calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Aspose.Email
{
    public class MailMessage
    {
        internal MimeMessage Message { get; private set; }

        public static MailMessage Load(string path)
        {
            return new MailMessage { Message = MimeMessage.Load(path) };
        }
    }

    public class SaveOptions
    {
        public static readonly SaveOptions DefaultMsgUnicode = new SaveOptions();
    }
}

namespace Aspose.Email.Storage.Mbox
{
    public class MboxStorageWriter
    {
    }
}

namespace Aspose.Email.Mapi
{
    public enum MapiRecipientType
    {
        MAPI_TO = 1,
        MAPI_CC = 2,
        MAPI_BCC = 3
    }

    public enum MapiMessageFlags
    {
        MSGFLAG_READ = 1
    }

    public enum BodyContentType
    {
        Text,
        Html,
        Rtf
    }

    public class MapiRecipient
    {
        public string EmailAddress { get; set; }
        public string DisplayName { get; set; }
        public MapiRecipientType RecipientType { get; set; }
    }

    public class MapiRecipientCollection : List<MapiRecipient>
    {
        public void Add(string address, string displayName, MapiRecipientType recipientType)
        {
            Add(new MapiRecipient { EmailAddress = address, DisplayName = displayName, RecipientType = recipientType });
        }
    }

    public class MapiAttachment
    {
        public string FileName { get; set; }
        public byte[] BinaryData { get; set; }
        public string Extension { get { return Path.GetExtension(FileName); } }
    }

    public class MapiAttachmentCollection : List<MapiAttachment>
    {
        public void Add(string name, byte[] data)
        {
            Add(new MapiAttachment { FileName = name, BinaryData = data });
        }
    }

    public class MapiMessage
    {
        public string SenderName { get; set; }
        public string SenderEmailAddress { get; set; }
        public string SenderSmtpAddress { get; set; }
        public string SentRepresentingName { get; set; }
        public string SentRepresentingEmailAddress { get; set; }
        public MapiRecipientCollection Recipients { get; } = new MapiRecipientCollection();
        public MapiAttachmentCollection Attachments { get; } = new MapiAttachmentCollection();
        public string Subject { get; set; }
        public DateTime DeliveryTime { get; set; }
        public DateTime ClientSubmitTime { get; set; }
        public MapiMessageFlags Flags { get; private set; }
        public string Body { get; private set; }
        public string BodyHtml { get; private set; }
        public string BodyRtf { get; private set; }
        public BodyContentType BodyType { get; private set; }
        public string InternetMessageId { get; set; }

        public void SetMessageFlags(MapiMessageFlags flags)
        {
            Flags = flags;
        }

        public void SetBodyContent(string content, BodyContentType contentType)
        {
            BodyType = contentType;
            if (contentType == BodyContentType.Html)
                BodyHtml = content;
            else if (contentType == BodyContentType.Rtf)
                BodyRtf = content;
            else
                Body = content;
        }

        /// <summary>
        /// Sent and received times both take the Date header, as the dialog's own GetMessageHeader does.
        /// </summary>
        public static MapiMessage FromMailMessage(MailMessage mail)
        {
            MimeMessage mime = mail.Message;
            MapiMessage msg = new MapiMessage { Subject = mime.Subject };
            MimeKit.MailboxAddress from = mime.From.Mailboxes.FirstOrDefault();
            if (from != null)
            {
                msg.SenderName = msg.SentRepresentingName = from.Name;
                msg.SenderEmailAddress = msg.SenderSmtpAddress = msg.SentRepresentingEmailAddress = from.Address;
            }
            AddRecipients(msg, mime.To, MapiRecipientType.MAPI_TO);
            AddRecipients(msg, mime.Cc, MapiRecipientType.MAPI_CC);
            AddRecipients(msg, mime.Bcc, MapiRecipientType.MAPI_BCC);
            msg.Body = mime.TextBody;
            msg.BodyHtml = mime.HtmlBody;
            msg.BodyType = msg.BodyHtml != null ? BodyContentType.Html : BodyContentType.Text;
            foreach (MimePart part in mime.Attachments.OfType<MimePart>())
            {
                using (MemoryStream data = new MemoryStream())
                {
                    part.Content.DecodeTo(data);
                    msg.Attachments.Add(part.FileName, data.ToArray());
                }
            }
            if (mime.Headers.Contains(HeaderId.Date))
                msg.DeliveryTime = msg.ClientSubmitTime = mime.Date.UtcDateTime;
            if (mime.MessageId != null)
                msg.InternetMessageId = "<" + mime.MessageId + ">";
            return msg;
        }

        private static void AddRecipients(MapiMessage msg, InternetAddressList list, MapiRecipientType type)
        {
            foreach (MimeKit.MailboxAddress address in list.Mailboxes)
                msg.Recipients.Add(address.Address, address.Name, type);
        }

        /// <summary>
        /// options is ignored and the file is always a Unicode MSG written by MsgKit, whereas
        /// Aspose.Email's Save follows the format chosen in the options.
        /// </summary>
        public void Save(string fileName, SaveOptions options)
        {
            File.WriteAllBytes(fileName, ToMsg());
        }

        internal byte[] ToMsg()
        {
            MsgKit.Sender sender = new MsgKit.Sender(SenderEmailAddress ?? "", SenderName ?? "");
            using (MsgKit.Email email = SentRepresentingEmailAddress == null
                ? new MsgKit.Email(sender, Subject ?? "")
                : new MsgKit.Email(sender, new MsgKit.Representing(SentRepresentingEmailAddress, SentRepresentingName ?? ""), Subject ?? ""))
            using (MemoryStream output = new MemoryStream())
            {
                foreach (MapiRecipient r in Recipients)
                {
                    if (r.RecipientType == MapiRecipientType.MAPI_CC)
                        email.Recipients.AddCc(r.EmailAddress, r.DisplayName ?? "");
                    else if (r.RecipientType == MapiRecipientType.MAPI_BCC)
                        email.Recipients.AddBcc(r.EmailAddress, r.DisplayName ?? "");
                    else
                        email.Recipients.AddTo(r.EmailAddress, r.DisplayName ?? "");
                }
                email.BodyText = Body;
                email.BodyHtml = BodyHtml;
                email.BodyRtf = BodyRtf;
                if (ClientSubmitTime != default(DateTime))
                    email.SentOn = ClientSubmitTime;
                if (DeliveryTime != default(DateTime))
                    email.ReceivedOn = DeliveryTime;
                email.InternetMessageId = InternetMessageId;
                foreach (MapiAttachment a in Attachments)
                    email.Attachments.Add(new MemoryStream(a.BinaryData ?? new byte[0]), a.FileName);
                email.Save(output);
                return output.ToArray();
            }
        }
    }
}
