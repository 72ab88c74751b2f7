/*
 * Stores a document type's identity values given at construction and returns them through the
 * overriding properties. It registers no attachment types, actions or other lists of its own. Four
 * shorter constructors each forward to a fuller one, filling the omitted values with null or
 * false. Every path therefore ends in the ten-argument constructor and its argument checks.
 */
using PrilaDex.DocumentsSystem.Services.Plugins;
using System;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public class SimpleDocumentDefinition : InstallableAndRegistrableDocumentType
    {
        private Guid uniqueId;
        private string symbol;
        private string name;
        private string description;
        private Guid elementUniqueId;
        private Guid parentUniqueId;
        private string text;
        private System.Drawing.Image image;
        private bool canCreateDocument;
        private bool canEditDocument;

        /// <summary>
        /// Checks run in order, and the first failure throws an ArgumentException naming the
        /// parameter. Both Guids must be non-empty, and symbol and name must be non-null and
        /// non-empty. Description, parentUniqueId, text and image are stored unchecked, so a
        /// Guid.Empty parent is accepted.
        /// </summary>
        public SimpleDocumentDefinition(Guid uniqueId, Guid elementUniqueId, string symbol, string name, string description, Guid parentUniqueId, string text, System.Drawing.Image image, bool canCreateDocument, bool canEditDocument)
        {
            if (uniqueId == Guid.Empty)
                throw new ArgumentException("Pusty argument.", "uniqueId");
            if (elementUniqueId == Guid.Empty)
                throw new ArgumentException("Pusty argument.", "elementUniqueId");
            if (String.IsNullOrEmpty(symbol))
                throw new ArgumentException("Pusty argument.", "symbol");
            if (String.IsNullOrEmpty(name))
                throw new ArgumentException("Pusty argument.", "name");

            this.uniqueId = uniqueId;
            this.elementUniqueId = elementUniqueId;
            this.symbol = symbol;
            this.name = name;
            this.description = description;
            this.parentUniqueId = parentUniqueId;
            this.text = text;
            this.image = image;
            this.canCreateDocument = canCreateDocument;
            this.canEditDocument = canEditDocument;
        }
        /// <summary>
        /// Passes null for text and image.
        /// </summary>
        public SimpleDocumentDefinition(Guid uniqueId, Guid elementUniqueId, string symbol, string name, string description, Guid parentUniqueId, bool canCreateDocument, bool canEditDocument)
            : this(uniqueId, elementUniqueId, symbol, name, description, parentUniqueId, null, null, canCreateDocument, canEditDocument)
        { }
        /// <summary>
        /// Passes false for both flags, so CanCreateDocument and CanEditDocument return false.
        /// </summary>
        public SimpleDocumentDefinition(Guid uniqueId, Guid elementUniqueId, string symbol, string name, string description, Guid parentUniqueId, string text, System.Drawing.Image image)
            : this(uniqueId, elementUniqueId, symbol, name, description, parentUniqueId, text, image, false, false)
        { }
        /// <summary>
        /// Leaves text and image null and both flags false.
        /// </summary>
        public SimpleDocumentDefinition(Guid uniqueId, Guid elementUniqueId, string symbol, string name, string description, Guid parentUniqueId)
            : this(uniqueId, elementUniqueId, symbol, name, description, parentUniqueId, false, false)
        { }
        /// <summary>
        /// Example: an empty symbol passed here flows through 282 and 276 with description null and
        /// both flags false. It reaches the ten-argument constructor, which throws an
        /// ArgumentException naming symbol.
        /// </summary>
        public SimpleDocumentDefinition(Guid uniqueId, Guid elementUniqueId, string symbol, string name, Guid parentUniqueId)
            : this(uniqueId, elementUniqueId, symbol, name, null, parentUniqueId)
        { }

        public override Guid UniqueId { get { return this.uniqueId; } }
        public override string Symbol { get { return this.symbol; } }
        public override string Name { get { return this.name; } }
        public override string Description { get { return this.description; } }
        public override Guid ElementUniqueId { get { return this.elementUniqueId; } }
        public override Guid ParentUniqueId { get { return this.parentUniqueId; } }
        /// <summary>
        /// Both flags come only from the constructor arguments; the shorter overloads set them to
        /// false.
        /// </summary>
        public override bool CanCreateDocument { get { return canCreateDocument; } }
        public override bool CanEditDocument { get { return canEditDocument; } }
        public override string Text { get { return this.text; } }
        public override System.Drawing.Image Image { get { return this.image; } }
    }
}
