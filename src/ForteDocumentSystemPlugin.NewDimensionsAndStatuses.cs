/*
 * Each method builds and returns a new list describing document statuses or dimensions for the
 * Forte plugin to install. Every entry copies the Guid, Symbol and Name of a static definition
 * element from the docDefs assembly. Statuses also copy a Description, while dimensions instead
 * give the CLR type of their values. The methods share no state and do not depend on each other,
 * so they can be called in any order. An element named IsGeneratingMetadata exists among both the
 * status elements and the dimensions, which is why the DimensionElements and StatusElements
 * aliases exist.
 */
extern alias docDefs;

using System;
using System.Collections.Generic;
using System.Linq;
using docDefs::PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions;
using static docDefs::PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements;
using DimensionElements = docDefs::PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions;
using StatusElements = docDefs::PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements;
using PrilaDex.DocumentsSystem.Services.Plugins;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    /// <summary>
    /// Wtyczka Forte dodająca wymiary i statusy dokumentów specyficzne dla polskiej wersji
    /// </summary>
    public partial class ForteDocumentSystemPlugin : DocumentSystemPlugin
    {
        /// <summary>
        /// Returns the four metadata-related statuses. IsGeneratingMetadata is written with the
        /// StatusElements prefix because the dimensions namespace imported above has a member of
        /// the same name, and an unqualified reference would be ambiguous.
        /// </summary>
        private IEnumerable<InstallableDocumentStatus> GetNewDocumentStatusesInForte20192()
        {
            // A fresh list is built on each call, so a caller that changes the returned collection
            // does not affect later calls.
            return new List<InstallableDocumentStatus>
            {
                new InstallableDocumentStatus(HasMetadata.Guid, HasMetadata.Symbol, HasMetadata.Name, HasMetadata.Description),
                new InstallableDocumentStatus(HasSignedMetadata.Guid, HasSignedMetadata.Symbol, HasSignedMetadata.Name, HasSignedMetadata.Description),
                new InstallableDocumentStatus(StatusElements.IsGeneratingMetadata.Guid, StatusElements.IsGeneratingMetadata.Symbol, StatusElements.IsGeneratingMetadata.Name, StatusElements.IsGeneratingMetadata.Description),
                new InstallableDocumentStatus(UngeneratedMetadata.Guid, UngeneratedMetadata.Symbol, UngeneratedMetadata.Name, UngeneratedMetadata.Description)
            };
        }

        /// <summary>
        /// Returns the two statuses Duplicate and AuthorizationError, each built from the four
        /// values of its static element.
        /// </summary>
        private IEnumerable<InstallableDocumentStatus> GetNewDocumentStatusesInForte2021()
        {
            return new List<InstallableDocumentStatus>
            {
                new InstallableDocumentStatus(Duplicate.Guid, Duplicate.Symbol, Duplicate.Name, Duplicate.Description),
                new InstallableDocumentStatus(AuthorizationError.Guid, AuthorizationError.Symbol, AuthorizationError.Name, AuthorizationError.Description)
            };
        }

        /// <summary>
        /// Returns one dimension, Sequence. Its values are declared as Int16, so they must fit in
        /// the range -32768 to 32767.
        /// </summary>
        private IEnumerable<InstallableDimension> GetNewDimensionsInForte20181A()
        {
            return new List<InstallableDimension>
            {
                new InstallableDimension(Sequence.Guid, Sequence.Symbol, Sequence.Name, typeof(Int16))
            };
        }

        /// <summary>
        /// IsGeneratingMetadata here takes the DimensionElements prefix so that it names the
        /// dimension element rather than the status of the same name. It is typed bool, and the
        /// other three dimensions are typed string.
        /// </summary>
        private IEnumerable<InstallableDimension> GetNewDimensionsInForte20192()
        {
            return new List<InstallableDimension>
            {
                new InstallableDimension(Authorization.Guid, Authorization.Symbol, Authorization.Name, typeof(string)),
                new InstallableDimension(DimensionElements.IsGeneratingMetadata.Guid, DimensionElements.IsGeneratingMetadata.Symbol, DimensionElements.IsGeneratingMetadata.Name, typeof(bool)),
                new InstallableDimension(MetadataHyperLink.Guid, MetadataHyperLink.Symbol, MetadataHyperLink.Name, typeof(string)),
                new InstallableDimension(SignedMetadataHyperLink.Guid, SignedMetadataHyperLink.Symbol, SignedMetadataHyperLink.Name, typeof(string))
            };
        }

        /// <summary>
        /// CreatedBy is the only dimension here typed Guid. The reporting period, reporting year
        /// and external document fields are all stored as string.
        /// </summary>
        private IEnumerable<InstallableDimension> GetNewDimensionsInForte20211()
        {
            return new List<InstallableDimension>
            {
                new InstallableDimension(CreatedBy.Guid, CreatedBy.Symbol, CreatedBy.Name, typeof(Guid)),
                new InstallableDimension(ReportingPeriodName.Guid, ReportingPeriodName.Symbol, ReportingPeriodName.Name, typeof(string)),
                new InstallableDimension(ReportingYearName.Guid, ReportingYearName.Symbol, ReportingYearName.Name, typeof(string)),
                new InstallableDimension(ExternalDocumentNumber.Guid, ExternalDocumentNumber.Symbol, ExternalDocumentNumber.Name, typeof(string)),
                new InstallableDimension(ExternalDocumentTypeName.Guid, ExternalDocumentTypeName.Symbol, ExternalDocumentTypeName.Name, typeof(string)),
                new InstallableDimension(ExternalDocumentCharacterName.Guid, ExternalDocumentCharacterName.Symbol, ExternalDocumentCharacterName.Name, typeof(string))
            };
        }

        /// <summary>
        /// The comma after the last initializer is allowed by C# and adds no element, so the list
        /// holds five dimensions. KsefStatus is typed Int16, KsefIssueDate is DateTime, and the
        /// rest are string.
        /// </summary>
        private IEnumerable<InstallableDimension> GetNewDimensionsInForte2024()
        {
            return new List<InstallableDimension>
            {
                new InstallableDimension(OwnDocumentNumber.Guid, OwnDocumentNumber.Symbol, OwnDocumentNumber.Name, typeof(string)),
                new InstallableDimension(KsefStatus.Guid, KsefStatus.Symbol, KsefStatus.Name, typeof(Int16)),
                new InstallableDimension(KsefNumber.Guid, KsefNumber.Symbol, KsefNumber.Name, typeof(string)),
                new InstallableDimension(KsefIssueDate.Guid, KsefIssueDate.Symbol, KsefIssueDate.Name, typeof(DateTime)),
                new InstallableDimension(EArchiveGuid.Guid, EArchiveGuid.Symbol, EArchiveGuid.Name, typeof(string)),
            };
        }

        /// <summary>
        /// Returns three dimensions: EDeclarationGuid typed Guid, EDeclarationSentDate typed
        /// DateTime, and EDeclarationState typed string.
        /// </summary>
        private IEnumerable<InstallableDimension> GetNewDimensionsInForte2025()
        {
            return new List<InstallableDimension>
            {
                new InstallableDimension(EDeclarationGuid.Guid, EDeclarationGuid.Symbol, EDeclarationGuid.Name, typeof(Guid)),
                new InstallableDimension(EDeclarationSentDate.Guid, EDeclarationSentDate.Symbol, EDeclarationSentDate.Name, typeof(DateTime)),
                new InstallableDimension(EDeclarationState.Guid, EDeclarationState.Symbol, EDeclarationState.Name, typeof(string))
            };
        }

        /// <summary>
        /// Returns a single dimension, EDeclarationModified, whose values are typed bool.
        /// </summary>
        private IEnumerable<InstallableDimension> GetNewDimensionsInForte2026()
        {
            return new List<InstallableDimension>
            {
                new InstallableDimension(EDeclarationModified.Guid, EDeclarationModified.Symbol, EDeclarationModified.Name, typeof(bool))
            };
        }
    }
}
