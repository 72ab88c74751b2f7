// Stand-in for the host's table of user rights (PrilaDex.DocumentsSystem.PermissionData): the names of the
// rights the plug-in checks. Each value is the right's own name; the stand-in's security manager looks
// the name up among the current user's rights (Session.HasRight).
namespace PrilaDex.DocumentsSystem
{
    public static partial class PermissionData
    {
        /// <summary>
        /// Session.HasRight compares these strings exactly and case-sensitively with the names in
        /// the comma-separated "Rights" setting. While that setting is left at its default "*",
        /// every right listed here is granted.
        /// </summary>
        public const string EDF_Permission_AgreementsConfirmationAndDecline = "EDF_Permission_AgreementsConfirmationAndDecline";
        public const string EDF_Permission_AgreementsManagement = "EDF_Permission_AgreementsManagement";
        public const string EDF_Permission_AgreementsSend = "EDF_Permission_AgreementsSend";
        public const string EDF_Permission_AgreementsSign = "EDF_Permission_AgreementsSign";
        public const string EDF_Permission_ElectronicInvoiceSign = "EDF_Permission_ElectronicInvoiceSign";
        public const string EDF_Permission_ElectronicInvoiceSignVerification = "EDF_Permission_ElectronicInvoiceSignVerification";
        public const string EDF_Permission_ForeignSignAccess = "EDF_Permission_ForeignSignAccess";
        public const string EDF_Permission_SentElectronicInvoiceEdit = "EDF_Permission_SentElectronicInvoiceEdit";
        public const string EDX_Permission_DeclarationDelete = "EDX_Permission_DeclarationDelete";
        public const string EDX_Permission_DeclarationSend = "EDX_Permission_DeclarationSend";
        public const string EDX_Permission_DeclarationSign = "EDX_Permission_DeclarationSign";
        public const string EDX_Permission_Deployment = "EDX_Permission_Deployment";
        public const string RDF_Permission_DocumentAcceptation = "RDF_Permission_DocumentAcceptation";
        public const string RDF_Permission_DocumentsDelete = "RDF_Permission_DocumentsDelete";
        public const string RDF_Permission_DocumentsImport = "RDF_Permission_DocumentsImport";
        public const string RDF_Permission_EDeclarationAccess = "RDF_Permission_EDeclarationAccess";
        public const string RDF_Permission_JpkAccess = "RDF_Permission_JpkAccess";
        public const string RDF_Permission_JpkDelete = "RDF_Permission_JpkDelete";
        public const string RDF_Permission_JpkSend = "RDF_Permission_JpkSend";
        public const string RDF_Permission_UnknownDocumentsConversion = "RDF_Permission_UnknownDocumentsConversion";
    }
}
