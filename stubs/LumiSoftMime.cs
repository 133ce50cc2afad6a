// Stand-in for LumiSoft.Net's MIME classes (LumiSoft.Net.Mime), not served: the members that
// createeml, GetMessageHeader and AddMail call. MimeKit writes and reads the MIME file, so what
// ToFile writes, Parse reads back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using MimeKit.IO.Filters;

namespace LumiSoft.Net.Mime
{
    public enum MediaType_enum
    {
        NotSpecified,
        Text_plain,
        Text_html,
        Application_octet_stream,
        Multipart_mixed
    }

    public enum ContentDisposition_enum
    {
        NotSpecified,
        Attachment,
        Inline
    }

    public enum ContentTransferEncoding_enum
    {
        NotSpecified,
        QuotedPrintable,
        Base64
    }

    public class MailboxAddress
    {
        public MailboxAddress(string emailAddress) : this("", emailAddress)
        {
        }

        public MailboxAddress(string displayName, string emailAddress)
        {
            DisplayName = displayName;
            EmailAddress = emailAddress;
        }

        public string DisplayName { get; }
        public string EmailAddress { get; }
    }

    public class AddressList : List<MailboxAddress>
    {
    }

    public class MimeEntityCollection : List<MimeEntity>
    {
        public MimeEntity Add()
        {
            MimeEntity entity = new MimeEntity();
            Add(entity);
            return entity;
        }
    }

    public class MimeEntity
    {
        public AddressList From { get; set; }
        public AddressList To { get; set; }
        public AddressList Cc { get; set; }
        public AddressList Bcc { get; set; }
        public DateTime Date { get; set; }
        public string Subject { get; set; }
        public MediaType_enum ContentType { get; set; }
        public ContentDisposition_enum ContentDisposition { get; set; }
        public ContentTransferEncoding_enum ContentTransferEncoding { get; set; }
        public string ContentDisposition_FileName { get; set; }
        public MimeEntityCollection ChildEntities { get; } = new MimeEntityCollection();

        /// <summary>The decoded data; text is kept as UTF-8.</summary>
        public byte[] Data { get; set; }

        public string DataText
        {
            get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
            set { Data = Encoding.UTF8.GetBytes(value); }
        }

        /// <summary>The data in its Content-Transfer-Encoding.</summary>
        public byte[] DataEncoded
        {
            get
            {
                int index, length;
                byte[] output = EncoderFilter.Create(ToMimeKit(ContentTransferEncoding)).Flush(Data, 0, Data.Length, out index, out length);
                return output.Skip(index).Take(length).ToArray();
            }
        }

        public void DataFromFile(string fileName)
        {
            Data = File.ReadAllBytes(fileName);
        }

        internal static ContentEncoding ToMimeKit(ContentTransferEncoding_enum encoding)
        {
            return encoding == ContentTransferEncoding_enum.Base64 ? ContentEncoding.Base64
                : encoding == ContentTransferEncoding_enum.QuotedPrintable ? ContentEncoding.QuotedPrintable
                : ContentEncoding.Default;
        }
    }

    public class Mime
    {
        public MimeEntity MainEntity { get; private set; } = new MimeEntity();

        /// <summary>Every entity, the main one first.</summary>
        public MimeEntity[] MimeEntities { get { return All(MainEntity).ToArray(); } }

        public MimeEntity[] Attachments
        {
            get { return MimeEntities.Where(e => e.ContentDisposition == ContentDisposition_enum.Attachment).ToArray(); }
        }

        public string BodyText { get { return Body(MediaType_enum.Text_plain); } }

        public string BodyHtml { get { return Body(MediaType_enum.Text_html); } }

        private string Body(MediaType_enum type)
        {
            MimeEntity body = MimeEntities.FirstOrDefault(e => e.ContentType == type && e.ContentDisposition != ContentDisposition_enum.Attachment);
            return body == null ? null : body.DataText;
        }

        private static IEnumerable<MimeEntity> All(MimeEntity entity)
        {
            return new[] { entity }.Concat(entity.ChildEntities.SelectMany(All));
        }

        public static Mime Parse(string fileName)
        {
            MimeMessage message = MimeMessage.Load(fileName);
            Mime mime = new Mime { MainEntity = FromMimeKit(message.Body) };
            mime.MainEntity.From = FromMimeKit(message.From);
            mime.MainEntity.To = FromMimeKit(message.To);
            mime.MainEntity.Cc = FromMimeKit(message.Cc);
            mime.MainEntity.Bcc = FromMimeKit(message.Bcc);
            if (message.Headers.Contains(HeaderId.Date))
                mime.MainEntity.Date = message.Date.LocalDateTime;
            mime.MainEntity.Subject = message.Subject;
            return mime;
        }

        public void ToFile(string fileName)
        {
            MimeMessage message = new MimeMessage();
            ToMimeKit(MainEntity.From, message.From);
            ToMimeKit(MainEntity.To, message.To);
            ToMimeKit(MainEntity.Cc, message.Cc);
            ToMimeKit(MainEntity.Bcc, message.Bcc);
            if (MainEntity.Date != default(DateTime))
                message.Date = new DateTimeOffset(MainEntity.Date);
            if (MainEntity.Subject != null)
                message.Subject = MainEntity.Subject;
            message.Body = ToMimeKit(MainEntity);
            message.WriteTo(fileName);
        }

        private static AddressList FromMimeKit(InternetAddressList list)
        {
            if (list.Count == 0)
                return null;
            AddressList result = new AddressList();
            result.AddRange(list.Mailboxes.Select(m => new MailboxAddress(m.Name, m.Address)));
            return result;
        }

        private static void ToMimeKit(AddressList list, InternetAddressList target)
        {
            if (list != null)
                target.AddRange(list.Select(m => new MimeKit.MailboxAddress(m.DisplayName ?? "", m.EmailAddress)));
        }

        private static MimeEntity FromMimeKit(MimeKit.MimeEntity source)
        {
            MimeEntity entity = new MimeEntity();
            if (source.ContentDisposition != null)
            {
                entity.ContentDisposition = source.ContentDisposition.IsAttachment ? ContentDisposition_enum.Attachment : ContentDisposition_enum.Inline;
                entity.ContentDisposition_FileName = source.ContentDisposition.FileName;
            }
            Multipart multipart = source as Multipart;
            MimePart part = source as MimePart;
            if (multipart != null)
            {
                // Every multipart, whatever its subtype, reads as Multipart_mixed and is written
                // back as multipart/mixed, so multipart/alternative is not kept; LumiSoft's
                // MediaType_enum has separate multipart types.
                entity.ContentType = MediaType_enum.Multipart_mixed;
                foreach (MimeKit.MimeEntity child in multipart)
                    entity.ChildEntities.Add(FromMimeKit(child));
                return entity;
            }
            // Types other than text/plain and text/html, such as image/png, read as
            // Application_octet_stream and are written back as application/octet-stream, while
            // LumiSoft's MediaType_enum also has image and other media types.
            entity.ContentType = source.ContentType.IsMimeType("text", "plain") ? MediaType_enum.Text_plain
                : source.ContentType.IsMimeType("text", "html") ? MediaType_enum.Text_html
                : MediaType_enum.Application_octet_stream;
            if (part != null)
                entity.ContentTransferEncoding = part.ContentTransferEncoding == ContentEncoding.Base64 ? ContentTransferEncoding_enum.Base64
                    : part.ContentTransferEncoding == ContentEncoding.QuotedPrintable ? ContentTransferEncoding_enum.QuotedPrintable
                    : ContentTransferEncoding_enum.NotSpecified;
            if (source is TextPart)
                entity.DataText = ((TextPart)source).Text;
            else
                using (MemoryStream data = new MemoryStream())
                {
                    if (part == null)
                        ((MessagePart)source).Message.WriteTo(data);
                    else
                        part.Content?.DecodeTo(data);
                    entity.Data = data.ToArray();
                }
            return entity;
        }

        private static MimeKit.MimeEntity ToMimeKit(MimeEntity entity)
        {
            if (entity.ContentType == MediaType_enum.Multipart_mixed)
            {
                Multipart multipart = new Multipart("mixed");
                foreach (MimeEntity child in entity.ChildEntities)
                    multipart.Add(ToMimeKit(child));
                return multipart;
            }
            MimePart part = entity.ContentType == MediaType_enum.Application_octet_stream
                ? new MimePart("application", "octet-stream")
                : new TextPart(entity.ContentType == MediaType_enum.Text_html ? "html" : "plain");
            part.Content = new MimeContent(new MemoryStream(entity.Data ?? new byte[0]));
            if (part is TextPart)
                part.ContentType.Charset = "utf-8";
            part.ContentTransferEncoding = MimeEntity.ToMimeKit(entity.ContentTransferEncoding);
            if (entity.ContentDisposition != ContentDisposition_enum.NotSpecified)
            {
                part.ContentDisposition = new ContentDisposition(entity.ContentDisposition == ContentDisposition_enum.Attachment ? ContentDisposition.Attachment : ContentDisposition.Inline);
                part.ContentDisposition.FileName = entity.ContentDisposition_FileName;
            }
            return part;
        }
    }
}
