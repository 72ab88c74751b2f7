// Stand-in for the host's attachment objects (PrilaDex.Documents), the part the JPK reports use: an
// attachment's content type (an element of the attachment content types dictionary), an attachment
// made with it, and reading an attachment's whole content.
using System.IO;
using Lorvomex.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>The content type of an attachment: an element of the attachment content types dictionary.</summary>
    public partial class AttachmentContentType
    {
        public AttachmentContentType(IIdentifier id) { Id = id; }
        public IIdentifier Id { get; }
    }

    public partial class Attachment
    {
        public Attachment(AttachmentType type, string name, AttachmentContentType contentType, Stream content, string description)
            : this(type, name, new XmlAttachmentContentFormat(), null, content, description)
        {
            ContentType = contentType;
        }

        /// <summary>The content type the attachment was made with (null when made without one).</summary>
        public AttachmentContentType ContentType { get; }

        /// <summary>The whole content, from its start, leaving the stream where it was.</summary>
        public byte[] ReadAll()
        {
            if (Content == null) return new byte[0];
            long position = Content.CanSeek ? Content.Position : 0;
            if (Content.CanSeek) Content.Position = 0;
            var ms = new MemoryStream();
            Content.CopyTo(ms);
            if (Content.CanSeek) Content.Position = position;
            return ms.ToArray();
        }
    }
}
