// Stand-in for the host's document attachment object (PrilaDex.Documents): a named content stream of
// a given kind, as a document hands it to the plug-in. The in-memory repository keeps the bytes (as
// Lorvomex.Host.Attachment).
using System;
using System.IO;

namespace PrilaDex.Documents
{
    public enum AttachmentType
    {
        XML_Content,
        Signed_Content
    }

    /// <summary>The format of an attachment's content.</summary>
    public partial interface IAttachmentContentFormat
    {
        string MimeType { get; }
    }

    public partial class XmlAttachmentContentFormat : IAttachmentContentFormat
    {
        public string MimeType => "text/xml";
    }

    public partial class Attachment
    {
        public Attachment(AttachmentType type, string name, IAttachmentContentFormat format, string fileName, Stream content, string description)
        {
            Type = type;
            Name = name;
            Format = format;
            FileName = fileName;
            Content = content;
            Description = description;
        }

        public AttachmentType Type { get; }
        public string Name { get; }
        public IAttachmentContentFormat Format { get; }
        public string FileName { get; }
        public Stream Content { get; }
        public string Description { get; }
    }
}
