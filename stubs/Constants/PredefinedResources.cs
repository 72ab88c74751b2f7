// Stand-in for the host's predefined resources tree (PrilaDex.Documents.PredefinedResources): the
// fixed identifiers of the host's own dictionaries, attachment content types and root document type.
using System;

namespace PrilaDex.Documents.PredefinedResources.Dictionaries
{
    public static partial class Actions
    {
        /// <summary>
        /// These are static readonly fields, not constants, so they cannot appear in switch case
        /// labels or attribute arguments.
        /// </summary>
        public static readonly Guid Guid = new Guid("255e3bb3-1338-5a2e-9df3-a17add2c1b98");
    }

    public static partial class AttachmentContentTypes
    {
        public static partial class Elements
        {
            public static partial class DocumentData
            {
                public static readonly Guid Guid = new Guid("d3fa44f3-89f1-54de-9df9-8ca28feab088");
            }

            public static partial class DocumentSchema
            {
                public static readonly Guid Guid = new Guid("2ce9a6be-5b4b-5520-810a-2bf1ac1a8f27");
            }

            public static partial class DocumentVisualisation
            {
                public static readonly Guid Guid = new Guid("d27f9e34-383a-5f9b-b3ab-d5a4389e3319");
            }

            public static partial class FixedContractorSendContent
            {
                public static readonly Guid Guid = new Guid("225978d3-8c09-56a4-a001-9f8330487a63");
            }

            public static partial class XmlDisplayDocumentType
            {
                public static readonly Guid Guid = new Guid("a3e76c82-c14e-5404-9bf1-06d7559e5fde");
            }
        }
    }
}

namespace PrilaDex.Documents.PredefinedResources.Dictionaries.DocumentsTypes
{
    public static partial class Elements
    {
        public static partial class Root
        {
            public static readonly Guid Guid = new Guid("fd6ca590-127b-582b-81e0-2c76e3dd5921");
        }
    }
}
