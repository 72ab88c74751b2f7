// Stand-in for the host's constants tree of document resources (PrilaDex.DocumentsSystem.DocumentsHierarchy):
// the fixed identifiers, symbols and Polish names of document types, classifications, dimensions,
// dictionaries and their elements, operation types and login presentation types that the plug-in
// installs and reads. A node that src imports with a plain using is a namespace; a node read for its
// members or imported with using static is a static class. The Guids are fixed values.
using System;

namespace PrilaDex.DocumentsSystem.DocumentsHierarchy
{
    public static partial class LoginPresentationTypes
    {
        public static partial class Automat
        {
            public static readonly Guid Id = new Guid("7f39ffa3-ebed-5943-be8a-1962431cfc63");
            public const string Description = "Logowanie automatyczne";
        }

        public static partial class Default
        {
            public static readonly Guid Id = new Guid("57ca3ea4-19d6-50e2-9c8d-c9744b3f4c1e");
            public const string Description = "Logowanie standardowe";
        }
    }

    public static partial class OperationTypes
    {
        public static partial class AgreementActivationSucces
        {
            public static readonly Guid Id = new Guid("20009187-cb20-5af2-8925-e9aaa0b137ea");
            public const string Description = "Aktywowano umowę";
        }

        public static partial class AgreementAdded
        {
            public static readonly Guid Id = new Guid("e80ef028-2a3a-512f-ae57-3e6dadba1102");
            public const string Description = "Dodano umowę";
        }

        public static partial class AgreementConfirmationSuccess
        {
            public static readonly Guid Id = new Guid("90129b77-2ac3-58c8-a414-8350d986f087");
            public const string Description = "Potwierdzono umowę";
        }

        public static partial class AgreementDesactivationSucces
        {
            public static readonly Guid Id = new Guid("c813d26b-b151-59c0-a2c6-25244501b3c7");
            public const string Description = "Dezaktywowano umowę";
        }

        public static partial class AgreementModification
        {
            public static readonly Guid Id = new Guid("f0f2cd40-debc-58cc-91e0-f97100aa97bf");
            public const string Description = "Zmodyfikowano umowę";
        }

        public static partial class AgreementUnconfirmationSuccess
        {
            public static readonly Guid Id = new Guid("77a9cc1c-5c34-567d-a624-1ef4997c2e3a");
            public const string Description = "Cofnięto potwierdzenie umowy";
        }

        public static partial class CreateDocument
        {
            public static readonly Guid Id = new Guid("8147a32d-4775-5a88-ba15-4194b9006ab4");
            public const string Description = "Utworzono dokument";
        }

        public static partial class DocSignVerificationNegative
        {
            public static readonly Guid Id = new Guid("928f18d2-2ed7-5b11-8e06-74a7f49e640b");
            public const string Description = "Weryfikacja podpisu zakończona wynikiem negatywnym";
        }

        public static partial class DocSignVerificationPositive
        {
            public static readonly Guid Id = new Guid("ff363e55-6cbf-51f9-a284-e084868bae5b");
            public const string Description = "Weryfikacja podpisu zakończona wynikiem pozytywnym";
        }

        public static partial class DocumentAcceptationCancelSuccess
        {
            public static readonly Guid Id = new Guid("5f5111bd-b5b9-5870-9d95-d7b6ac136178");
            public const string Description = "Anulowano akceptację dokumentu";
        }

        public static partial class DocumentAcceptationSuccess
        {
            public static readonly Guid Id = new Guid("16ec1236-8add-5d75-8c13-9e124bf741e2");
            public const string Description = "Zaakceptowano dokument";
        }

        public static partial class DocumentAcceptedByKontrahent
        {
            public static readonly Guid Id = new Guid("47f87e1a-1307-5be7-92b6-40a370a137f1");
            public const string Description = "Dokument zaakceptowany przez kontrahenta";
        }

        public static partial class DocumentCancelled
        {
            public static readonly Guid Id = new Guid("7fe530fc-04bc-5426-bdda-b9d612025797");
            public const string Description = "Anulowano dokument";
        }

        public static partial class DocumentContentDeleted
        {
            public static readonly Guid Id = new Guid("815f6881-e91a-53ca-9202-48700c451559");
            public const string Description = "Usunięto treść dokumentu";
        }

        public static partial class DocumentCreatedFromUnknown
        {
            public static readonly Guid Id = new Guid("d7d97979-e18a-5709-85e3-534d7830b86c");
            public const string Description = "Utworzono dokument z dokumentu nierozpoznanego";
        }

        public static partial class DocumentImportToTaxOffice
        {
            public static readonly Guid Id = new Guid("6068e10f-3727-5172-9f8c-f5206208a8c4");
            public const string Description = "Przekazano dokument do urzędu skarbowego";
        }

        public static partial class DocumentReceived
        {
            public static readonly Guid Id = new Guid("b146bce5-3042-5588-8501-180eeec70692");
            public const string Description = "Odebrano dokument";
        }

        public static partial class DocumentReceivedByKontrahent
        {
            public static readonly Guid Id = new Guid("d1464e7c-5330-5d56-a01c-7e6f55519744");
            public const string Description = "Dokument odebrany przez kontrahenta";
        }

        public static partial class DocumentRejectationCancelSuccess
        {
            public static readonly Guid Id = new Guid("e544322e-3d6c-5f94-9416-72283e5de459");
            public const string Description = "Anulowano odrzucenie dokumentu";
        }

        public static partial class DocumentRejectedByKontrahent
        {
            public static readonly Guid Id = new Guid("e171490c-236e-5e22-8f35-1d821bbc29c3");
            public const string Description = "Dokument odrzucony przez kontrahenta";
        }

        public static partial class DocumentRejectionSuccess
        {
            public static readonly Guid Id = new Guid("f4889cbb-28b6-506e-92c4-3dc4d729df12");
            public const string Description = "Odrzucono dokument";
        }

        public static partial class DocumentSendingFail
        {
            public static readonly Guid Id = new Guid("d7dd536b-10e8-5ec2-b9eb-f22d9fb5e635");
            public const string Description = "Wysyłka dokumentu nie powiodła się";
        }

        public static partial class DocumentSendingSuccess
        {
            public static readonly Guid Id = new Guid("04d5c41e-738e-5dd3-b252-40b19558770d");
            public const string Description = "Wysłano dokument";
        }

        public static partial class DocumentSentByKontrahent
        {
            public static readonly Guid Id = new Guid("09b0b8c9-431f-5846-a202-fd54022e7c41");
            public const string Description = "Dokument wysłany przez kontrahenta";
        }

        public static partial class DocumentSigningFail
        {
            public static readonly Guid Id = new Guid("f8900191-63d8-51f4-8e91-411de8b89435");
            public const string Description = "Podpisanie dokumentu nie powiodło się";
        }

        public static partial class DocumentSigningSuccess
        {
            public static readonly Guid Id = new Guid("4457eeca-88b2-5182-b204-857f42549cf7");
            public const string Description = "Podpisano dokument";
        }

        public static partial class DoucmentDeleteSuccess
        {
            public static readonly Guid Id = new Guid("18b58e30-b5fd-5489-b082-0878cee285bd");
            public const string Description = "Usunięto dokument";
        }

        public static partial class EffortToAcceptDocumentFailure
        {
            public static readonly Guid Id = new Guid("e641fb6b-e091-57b2-8caf-07bcd54c67bc");
            public const string Description = "Nieudana próba akceptacji dokumentu";
        }

        public static partial class EffortToActivateAgreement
        {
            public static readonly Guid Id = new Guid("fe334c91-3829-562b-b07c-2fcfec4865af");
            public const string Description = "Próba aktywacji umowy";
        }

        public static partial class EffortToCancelAcceptation
        {
            public static readonly Guid Id = new Guid("ccc58a56-2887-5bad-9387-e38f5fb62d16");
            public const string Description = "Próba anulowania akceptacji dokumentu";
        }

        public static partial class EffortToCancelRejectation
        {
            public static readonly Guid Id = new Guid("4d339da1-923f-5423-aab8-82d4624e58f0");
            public const string Description = "Próba anulowania odrzucenia dokumentu";
        }

        public static partial class EffortToCheckOutDocument
        {
            public static readonly Guid Id = new Guid("f66cc00d-c09e-57d7-b33b-06cf9a34007d");
            public const string Description = "Próba pobrania dokumentu do edycji";
        }

        public static partial class EffortToConfirmAgreement
        {
            public static readonly Guid Id = new Guid("f4377f83-7be0-5586-8326-4f328dc6161e");
            public const string Description = "Próba potwierdzenia umowy";
        }

        public static partial class EffortToCreateDocument
        {
            public static readonly Guid Id = new Guid("e5360b7a-cd5a-560b-85c1-68af2d765cfe");
            public const string Description = "Próba utworzenia dokumentu";
        }

        public static partial class EffortToDeleteDocument
        {
            public static readonly Guid Id = new Guid("d371f451-925b-565f-89dc-5fca625db0e8");
            public const string Description = "Próba usunięcia dokumentu";
        }

        public static partial class EffortToDesactivateAgreement
        {
            public static readonly Guid Id = new Guid("de85d10f-3ea3-5b78-808e-a79820c331f1");
            public const string Description = "Próba dezaktywacji umowy";
        }

        public static partial class EffortToGetConfirmationOfDeliveringDeclaration
        {
            public static readonly Guid Id = new Guid("8e9de474-5f81-5b9c-b1d4-eec963ee9da9");
            public const string Description = "Próba pobrania potwierdzenia dostarczenia deklaracji";
        }

        public static partial class EffortToModifyError
        {
            public static readonly Guid Id = new Guid("a2976ddf-8165-5183-b18f-bb7363e883c8");
            public const string Description = "Błąd podczas próby modyfikacji dokumentu";
        }

        public static partial class EffortToRejectDocumentFailure
        {
            public static readonly Guid Id = new Guid("00d004e0-a31f-59e6-aa47-4f1f606c2d89");
            public const string Description = "Nieudana próba odrzucenia dokumentu";
        }

        public static partial class EffortToSendDocument
        {
            public static readonly Guid Id = new Guid("85db9133-4243-5d6e-9082-eabf48a5df37");
            public const string Description = "Próba wysłania dokumentu";
        }

        public static partial class EffortToSignDocument
        {
            public static readonly Guid Id = new Guid("7f0f11cd-b43e-5b44-881d-ad5bbd95aa2a");
            public const string Description = "Próba podpisania dokumentu";
        }

        public static partial class EffortToUnconfirmAgreement
        {
            public static readonly Guid Id = new Guid("5b576cfd-aaf2-5125-99bd-73f9b12438e1");
            public const string Description = "Próba cofnięcia potwierdzenia umowy";
        }

        public static partial class EffortToUpdateDocument
        {
            public static readonly Guid Id = new Guid("67380cc3-fc30-5ab5-8784-b61671784bc9");
            public const string Description = "Próba aktualizacji dokumentu";
        }

        public static partial class GetConfirmationFail
        {
            public static readonly Guid Id = new Guid("9d8f8083-563f-5b34-8298-92aaf0f7ce08");
            public const string Description = "Nie udało się pobrać potwierdzenia";
        }

        public static partial class GetConfirmationOfDeliveringDeclarationSuccess
        {
            public static readonly Guid Id = new Guid("68838a9b-a1c3-5198-af13-a85238237c3d");
            public const string Description = "Pobrano potwierdzenie dostarczenia deklaracji";
        }

        public static partial class JpkHyperLinkChanged
        {
            public static readonly Guid Id = new Guid("f0d999bb-25e2-5915-b5f3-bbc7e5cc52af");
            public const string Description = "Zmieniono łącze do pliku JPK";
        }

        public static partial class MadeAnonymous
        {
            public static readonly Guid Id = new Guid("c443904c-afb6-5ce6-a83b-05da4ba33d9a");
            public const string Description = "Zanonimizowano dokument";
        }

        public static partial class ModificationSuccess
        {
            public static readonly Guid Id = new Guid("1dd26855-e49d-5d2f-9212-2a90157f4c8f");
            public const string Description = "Zmodyfikowano dokument";
        }

        public static partial class NotificationSent
        {
            public static readonly Guid Id = new Guid("e9b84aed-3896-5fbd-b98f-26909d7ba2d6");
            public const string Description = "Wysłano powiadomienie";
        }

        public static partial class SavedFile
        {
            public static readonly Guid Id = new Guid("3aa691cc-d612-5f5a-a8cb-0cf330a0f85e");
            public const string Description = "Zapisano plik na dysku";
        }

        public static partial class StatusChanged
        {
            public static readonly Guid Id = new Guid("65a8aec0-8a4d-51d1-81a9-f03d7d6a1863");
            public const string Description = "Zmieniono status dokumentu";
        }

        public static partial class UpdateDocument
        {
            public static readonly Guid Id = new Guid("76622296-f5aa-58a5-872b-e6fc802ddb4f");
            public const string Description = "Zaktualizowano dokument";
        }
    }

    public static partial class Types
    {
        public static partial class Archive
        {
            public static readonly Guid Guid = new Guid("bd7bc3c7-c517-53e2-88ba-d4d48777c618");
            public static readonly Guid ElementGuid = new Guid("c650398f-ce25-51fe-a0d9-9ad7a7dfcbae");
            public const string Symbol = "ARCHIWUM";
            public const string Name = "Archiwum dokumentów";
            public const string Description = "Dokumenty przeniesione do archiwum";
            public const string Text = "Archiwum dokumentów";
        }

        public static partial class Foreign
        {
            public static readonly Guid Guid = new Guid("4065a86a-7f2f-5648-90ae-1774899f502e");
            public static readonly Guid ElementGuid = new Guid("ff146130-0496-5f1d-ad5e-b7eda8de034d");
            public const string Symbol = "OBCE";
            public const string Name = "Dokumenty obce";
            public const string Description = "Dokumenty otrzymane od kontrahentów";
            public const string Text = "Dokumenty otrzymane z zewnątrz";

            public static partial class ForeignOrders
            {
                public static readonly Guid Guid = new Guid("a0ca46f5-9cab-594f-96a9-6295b8c6c943");
                public static readonly Guid ElementGuid = new Guid("58b43ac0-b65b-5ddf-a70d-0b16022ad3ed");
                public const string Symbol = "ZAM_OBCE";
                public const string Name = "Zamówienia obce";
                public const string Description = "Zamówienia otrzymane od odbiorców";
                public const string Text = "Zamówienia złożone przez kontrahentów";
            }

            public static partial class PurchaseDocuments
            {
                public static readonly Guid Guid = new Guid("033690c9-75a0-5eff-b8ed-48d5f920f925");
                public static readonly Guid ElementGuid = new Guid("a6c7d897-e0e3-5d35-9dcc-8a0c1dbf2201");
                public const string Symbol = "ZAKUP";
                public const string Name = "Dokumenty zakupu";
                public const string Description = "Faktury i inne dokumenty zakupu";
                public const string Text = "Dokumenty zakupu otrzymane od dostawców";
            }
        }

        public static partial class Jpk
        {
            public static readonly Guid Guid = new Guid("a9e7dd60-891a-523b-bd57-449f5b48ed79");
            public static readonly Guid ElementGuid = new Guid("63291410-43e2-57ad-8d57-091241d35a42");
            public const string Symbol = "JPK";
            public const string Name = "Jednolity Plik Kontrolny";
            public const string Description = "Pliki JPK wysyłane do Ministerstwa Finansów";
            public const string Text = "Jednolite Pliki Kontrolne";

            public static partial class JpkVat7
            {
                public static readonly Guid Guid = new Guid("09b0524e-f394-560a-abec-d845740732d0");
                public static readonly Guid ElementGuid = new Guid("df556d65-c11c-5f11-b535-a2f4a0154a91");
                public const string Symbol = "JPK_V7";
                public const string Name = "JPK_V7";
                public const string Description = "Ewidencja i deklaracja VAT w pliku JPK_V7";
                public const string Text = "Pliki JPK_V7 z ewidencją i deklaracją VAT";
            }
        }

        public static partial class Others
        {
            public static readonly Guid Guid = new Guid("5cf1bc18-1a24-533c-9453-727bd73c1b54");
            public static readonly Guid ElementGuid = new Guid("4393fd09-ece8-5174-a39f-922b823d3fe0");
            public const string Symbol = "INNE";
            public const string Name = "Inne dokumenty";
            public const string Description = "Dokumenty pozostałe";
            public const string Text = "Pozostałe dokumenty";

            public static partial class SendingInvoicesAgreements
            {
                public static readonly Guid Guid = new Guid("c130d882-bca0-5274-991e-48442ac098b3");
                public static readonly Guid ElementGuid = new Guid("04c80995-b853-50cf-9559-234edfaf943f");
                public const string Symbol = "UMOWY_EF";
                public const string Name = "Umowy na przesyłanie e-faktur";
                public const string Description = "Zgody kontrahentów na faktury elektroniczne";
                public const string Text = "Umowy na przesyłanie faktur elektronicznych";
            }

            public static partial class UnknownDocuments
            {
                public static readonly Guid Guid = new Guid("ffc7c152-98aa-57ff-9cb3-3a68797b1770");
                public static readonly Guid ElementGuid = new Guid("400e6120-7f10-534f-bc77-3068c787a7a0");
                public const string Symbol = "NIEZNANE";
                public const string Name = "Dokumenty nierozpoznane";
                public const string Description = "Dokumenty, których rodzaju nie rozpoznano";
                public const string Text = "Dokumenty nierozpoznane";
            }
        }

        public static partial class Own
        {
            public static readonly Guid Guid = new Guid("1c1099ed-637e-511a-8bcf-fc7592e5f245");
            public static readonly Guid ElementGuid = new Guid("f4e27091-4b42-5163-a914-5f6addac171b");
            public const string Symbol = "WLASNE";
            public const string Name = "Dokumenty własne";
            public const string Description = "Dokumenty wystawiane przez firmę";
            public const string Text = "Dokumenty wystawione w firmie";

            public static partial class Declarations
            {
                public static readonly Guid Guid = new Guid("c1a25317-133b-59e4-89dd-29193e6c1d0b");
                public static readonly Guid ElementGuid = new Guid("b9664d6b-c45d-5d53-a418-3a132bac0c5a");
                public const string Symbol = "DEKLARACJE";
                public const string Name = "Deklaracje";
                public const string Description = "Deklaracje podatkowe i ZUS";
                public const string Text = "Deklaracje składane do urzędów";

                public static partial class Tax
                {
                    public static readonly Guid Guid = new Guid("e5969aab-87bb-5d2e-8362-3a04df0acb44");
                    public static readonly Guid ElementGuid = new Guid("38db2853-6ef2-538c-acd2-7f31856a7da0");
                    public const string Symbol = "DEK_POD";
                    public const string Name = "Deklaracje podatkowe";
                    public const string Description = "Deklaracje składane do urzędu skarbowego";
                    public const string Text = "Deklaracje podatkowe wysyłane przez e-Deklaracje";
                }

                public static partial class Zus
                {
                    public static readonly Guid Guid = new Guid("63d4d6d8-bafe-597b-81f7-9c7242d2ef60");
                    public static readonly Guid ElementGuid = new Guid("1229c8f6-b00f-555d-81f4-7da34424ad8d");
                    public const string Symbol = "DEK_ZUS";
                    public const string Name = "Deklaracje ZUS";
                    public const string Description = "Dokumenty ubezpieczeniowe ZUS";
                    public const string Text = "Deklaracje i raporty dla ZUS";

                    public static partial class Financial
                    {
                        public static readonly Guid Guid = new Guid("676b921a-4ac2-51cf-9d60-2ead4992bd76");
                        public static readonly Guid ElementGuid = new Guid("1a72d55f-8ed7-5a9c-91ce-f02e63542327");
                        public const string Symbol = "ZUS_ROZL";
                        public const string Name = "Dokumenty rozliczeniowe ZUS";
                        public const string Description = "Deklaracje i raporty rozliczeniowe ZUS";
                        public const string Text = "Dokumenty rozliczeniowe ZUS";

                        public static partial class Dra
                        {
                            public static readonly Guid Guid = new Guid("8f2539e6-f710-5f2d-bb7e-0bddc6590b8a");
                            public static readonly Guid ElementGuid = new Guid("3ff8c3ff-ddd2-5c2a-9199-5b98eae7c277");
                            public const string Symbol = "DRA";
                            public const string Name = "Deklaracja rozliczeniowa ZUS DRA";
                            public const string Description = "Deklaracja rozliczeniowa ZUS DRA";
                            public const string Text = "Deklaracja rozliczeniowa ZUS DRA";
                        }

                        public static partial class Rca
                        {
                            public static readonly Guid Guid = new Guid("948db15c-a876-5f92-ae10-227ca4ba8feb");
                            public static readonly Guid ElementGuid = new Guid("ed041b1a-2a46-5a13-823d-f6de5c8c8b6d");
                            public const string Symbol = "RCA";
                            public const string Name = "Raport imienny ZUS RCA";
                            public const string Description = "Raport imienny ZUS RCA";
                            public const string Text = "Raport imienny ZUS RCA";
                        }

                        public static partial class Ria
                        {
                            public static readonly Guid Guid = new Guid("f2fbbec2-4137-5016-8242-30c05f1e9d2d");
                            public static readonly Guid ElementGuid = new Guid("d2079212-da0a-5e0d-b284-8f185374b8c8");
                            public const string Symbol = "RIA";
                            public const string Name = "Raport imienny ZUS RIA";
                            public const string Description = "Raport imienny ZUS RIA";
                            public const string Text = "Raport imienny ZUS RIA";
                        }

                        public static partial class Rpa
                        {
                            public static readonly Guid Guid = new Guid("d4f88872-c9de-5324-aa3b-c03b336ff1bd");
                            public static readonly Guid ElementGuid = new Guid("f26d1878-545d-58fd-837d-64e4f1731698");
                            public const string Symbol = "RPA";
                            public const string Name = "Raport imienny ZUS RPA";
                            public const string Description = "Raport imienny ZUS RPA";
                            public const string Text = "Raport imienny ZUS RPA";
                        }

                        public static partial class Rsa
                        {
                            public static readonly Guid Guid = new Guid("c2f0a4a4-eec9-5e6f-8711-0da978b1e880");
                            public static readonly Guid ElementGuid = new Guid("b6158549-80ee-5853-92fc-3dd91e0b37ff");
                            public const string Symbol = "RSA";
                            public const string Name = "Raport imienny ZUS RSA";
                            public const string Description = "Raport imienny ZUS RSA";
                            public const string Text = "Raport imienny ZUS RSA";
                        }
                    }

                    public static partial class Notification
                    {
                        public static readonly Guid Guid = new Guid("ef62776e-2bd3-5fea-ae20-9b99cd51d77c");
                        public static readonly Guid ElementGuid = new Guid("4ac2ecfd-486e-5327-9549-d5dcb4539e83");
                        public const string Symbol = "ZUS_ZGL";
                        public const string Name = "Dokumenty zgłoszeniowe ZUS";
                        public const string Description = "Zgłoszenia i wyrejestrowania ZUS";
                        public const string Text = "Dokumenty zgłoszeniowe ZUS";

                        public static partial class Osw
                        {
                            public static readonly Guid Guid = new Guid("8c92dd82-ce4a-5a17-b7fc-cfe2e1e9aeea");
                            public static readonly Guid ElementGuid = new Guid("57abb5cf-415d-5f86-ad84-4ce9b638f0e7");
                            public const string Symbol = "OSW";
                            public const string Name = "Oświadczenie ZUS OSW";
                            public const string Description = "Oświadczenie ZUS OSW";
                            public const string Text = "Oświadczenie ZUS OSW";
                        }

                        public static partial class Zcna
                        {
                            public static readonly Guid Guid = new Guid("850cadf7-d28f-5cef-8d19-1b4aafa506b5");
                            public static readonly Guid ElementGuid = new Guid("03e98e4e-9ebe-52b9-9a2c-87e2753291ca");
                            public const string Symbol = "ZCNA";
                            public const string Name = "Zgłoszenie członków rodziny ZUS ZCNA";
                            public const string Description = "Zgłoszenie członków rodziny ZUS ZCNA";
                            public const string Text = "Zgłoszenie członków rodziny ZUS ZCNA";
                        }

                        public static partial class Ziua
                        {
                            public static readonly Guid Guid = new Guid("85bd27fa-d637-53cd-9b60-eac871115834");
                            public static readonly Guid ElementGuid = new Guid("a456e72f-e2b3-508b-b83e-00e3eac99d00");
                            public const string Symbol = "ZIUA";
                            public const string Name = "Zgłoszenie zmiany danych ubezpieczonego ZUS ZIUA";
                            public const string Description = "Zgłoszenie zmiany danych ubezpieczonego ZUS ZIUA";
                            public const string Text = "Zgłoszenie zmiany danych ubezpieczonego ZUS ZIUA";
                        }

                        public static partial class Zswa
                        {
                            public static readonly Guid Guid = new Guid("f2bc66b5-937b-5aab-b9ce-d8bc43204886");
                            public static readonly Guid ElementGuid = new Guid("a8051f97-c257-52e3-8afd-8297abb56028");
                            public const string Symbol = "ZSWA";
                            public const string Name = "Zgłoszenie danych o pracy w szczególnych warunkach ZUS ZSWA";
                            public const string Description = "Zgłoszenie danych o pracy w szczególnych warunkach ZUS ZSWA";
                            public const string Text = "Zgłoszenie danych o pracy w szczególnych warunkach ZUS ZSWA";
                        }

                        public static partial class Zua
                        {
                            public static readonly Guid Guid = new Guid("3ee14012-b560-504e-bb62-ad3c08ec671e");
                            public static readonly Guid ElementGuid = new Guid("03a54dcb-ffc4-5424-94fe-bb7e54ef24b6");
                            public const string Symbol = "ZUA";
                            public const string Name = "Zgłoszenie do ubezpieczeń ZUS ZUA";
                            public const string Description = "Zgłoszenie do ubezpieczeń ZUS ZUA";
                            public const string Text = "Zgłoszenie do ubezpieczeń ZUS ZUA";
                        }

                        public static partial class Zwua
                        {
                            public static readonly Guid Guid = new Guid("e2a39f2b-aeb2-568f-aa21-05d4ab586781");
                            public static readonly Guid ElementGuid = new Guid("0ad6d8c7-1cfe-5f9d-88a2-fa1fad8dc208");
                            public const string Symbol = "ZWUA";
                            public const string Name = "Wyrejestrowanie z ubezpieczeń ZUS ZWUA";
                            public const string Description = "Wyrejestrowanie z ubezpieczeń ZUS ZWUA";
                            public const string Text = "Wyrejestrowanie z ubezpieczeń ZUS ZWUA";
                        }

                        public static partial class Zza
                        {
                            public static readonly Guid Guid = new Guid("fac9fa04-ac24-5dd2-a57d-e7bb69397f3a");
                            public static readonly Guid ElementGuid = new Guid("e141d6f8-49ae-5cef-8bd4-dd33de3c904a");
                            public const string Symbol = "ZZA";
                            public const string Name = "Zgłoszenie do ubezpieczenia zdrowotnego ZUS ZZA";
                            public const string Description = "Zgłoszenie do ubezpieczenia zdrowotnego ZUS ZZA";
                            public const string Text = "Zgłoszenie do ubezpieczenia zdrowotnego ZUS ZZA";
                        }
                    }
                }
            }

            public static partial class OwnOrders
            {
                public static readonly Guid Guid = new Guid("26901379-2ffd-5520-8d5e-b543807d92b5");
                public static readonly Guid ElementGuid = new Guid("377c9704-33bf-5b8e-907a-2b8aff59cd55");
                public const string Symbol = "ZAM_WLASNE";
                public const string Name = "Zamówienia własne";
                public const string Description = "Zamówienia wysyłane do dostawców";
                public const string Text = "Zamówienia złożone przez firmę";
            }

            public static partial class SaleDocuments
            {
                public static readonly Guid Guid = new Guid("20e053db-0907-5eb8-a739-b5d3402719ce");
                public static readonly Guid ElementGuid = new Guid("d200f0e7-9944-55a9-8779-2abcb08c8594");
                public const string Symbol = "SPRZEDAZ";
                public const string Name = "Dokumenty sprzedaży";
                public const string Description = "Faktury i inne dokumenty sprzedaży";
                public const string Text = "Dokumenty sprzedaży wystawione dla kontrahentów";
            }
        }
    }
}

namespace PrilaDex.DocumentsSystem.DocumentsHierarchy.Classifications
{
    public static partial class ArchiveDocuments
    {
        public static readonly Guid Guid = new Guid("8770bc1f-6ffb-595f-8263-51ba4f6d37d9");
        public const string Name = "Klasyfikacja dokumentów archiwalnych";
        public const string Description = "Klasyfikacja dokumentów archiwalnych";

        public static partial class Definition
        {
            public static readonly Guid Guid = new Guid("db6524ba-c1df-5c3d-b864-adc9f004e812");
            public const string Name = "Klasa dokumentów archiwalnych";
            public const string Description = "Wymiary opisujące klasę dokumentów archiwalnych";
        }
    }

    public static partial class ForeignOrders
    {
        public static readonly Guid Guid = new Guid("2b508aaa-6a80-5317-9431-c6a89e0feb73");
        public const string Name = "Klasyfikacja zamówień obcych";
        public const string Description = "Klasyfikacja zamówień obcych";

        public static partial class Definition
        {
            public static readonly Guid Guid = new Guid("46f4640a-7489-50ed-9526-f73270ab01f6");
            public const string Name = "Klasa zamówień obcych";
            public const string Description = "Wymiary opisujące klasę zamówień obcych";
        }
    }

    public static partial class JpkReports
    {
        public static readonly Guid Guid = new Guid("f45f4bb4-9b48-5610-aadd-9e3bfac6bb2d");
        public const string Name = "Klasyfikacja plików JPK";
        public const string Description = "Klasyfikacja plików JPK";

        public static partial class Definition
        {
            public static readonly Guid Guid = new Guid("85e7e473-593d-5aaf-a1c9-4f634ee062f5");
            public const string Name = "Klasa plików JPK";
            public const string Description = "Wymiary opisujące klasę plików JPK";
        }
    }

    public static partial class JpkVat7Reports
    {
        public static readonly Guid Guid = new Guid("e8acb482-eea5-5476-ba96-22cf31a057d5");
        public const string Name = "Klasyfikacja plików JPK_V7";
        public const string Description = "Klasyfikacja plików JPK_V7";

        public static partial class Definition
        {
            public static readonly Guid Guid = new Guid("4c636cbe-e682-54c4-ba6d-41038dc7b91a");
            public const string Name = "Klasa plików JPK_V7";
            public const string Description = "Wymiary opisujące klasę plików JPK_V7";
        }
    }

    public static partial class Main
    {
        public static readonly Guid Guid = new Guid("105131e6-1ae1-54e2-92cd-40b82261ca30");
        public const string Name = "Klasyfikacja główna";
        public const string Description = "Główna klasyfikacja dokumentów";

        public static partial class Definition
        {
            public static readonly Guid Guid = new Guid("d9e975b6-385b-5bdd-951f-a70cbe252571");
            public const string Name = "Klasa główna";
            public const string Description = "Wymiary wspólne dla wszystkich dokumentów";
        }
    }

    public static partial class OwnOrders
    {
        public static readonly Guid Guid = new Guid("ea71db45-4e07-5f5d-8395-c02279f3951e");
        public const string Name = "Klasyfikacja zamówień własnych";
        public const string Description = "Klasyfikacja zamówień własnych";

        public static partial class Definition
        {
            public static readonly Guid Guid = new Guid("e78728ba-7cbd-526b-b8c6-a23e7429fd68");
            public const string Name = "Klasa zamówień własnych";
            public const string Description = "Wymiary opisujące klasę zamówień własnych";
        }
    }

    public static partial class PurchaseDocuments
    {
        public static readonly Guid Guid = new Guid("0039692b-1f61-52bd-8e44-cad7538e81a3");
        public const string Name = "Klasyfikacja dokumentów zakupu";
        public const string Description = "Klasyfikacja dokumentów zakupu";

        public static partial class Definition
        {
            public static readonly Guid Guid = new Guid("0873af05-9ddb-5d07-aec8-788288e4d819");
            public const string Name = "Klasa dokumentów zakupu";
            public const string Description = "Wymiary opisujące klasę dokumentów zakupu";
        }
    }

    public static partial class SaleDocuments
    {
        public static readonly Guid Guid = new Guid("5ecfe0f8-41a5-5e67-b609-0bb4e64a91c3");
        public const string Name = "Klasyfikacja dokumentów sprzedaży";
        public const string Description = "Klasyfikacja dokumentów sprzedaży";

        public static partial class Definition
        {
            public static readonly Guid Guid = new Guid("acb246b2-5da1-5642-96e4-ae9ccab0622f");
            public const string Name = "Klasa dokumentów sprzedaży";
            public const string Description = "Wymiary opisujące klasę dokumentów sprzedaży";
        }
    }

    public static partial class SendingInvoicesAgreements
    {
        public static readonly Guid Guid = new Guid("f2c58a8a-ab93-5199-b45d-4a0ff02b69d5");
        public const string Name = "Klasyfikacja umów na przesyłanie e-faktur";
        public const string Description = "Klasyfikacja umów na przesyłanie e-faktur";

        public static partial class Definition
        {
            public static readonly Guid Guid = new Guid("cdf95d4f-6f0f-5c8b-835b-a9a6bc0cdc50");
            public const string Name = "Klasa umów na przesyłanie e-faktur";
            public const string Description = "Wymiary opisujące klasę umów na przesyłanie e-faktur";
        }
    }

    public static partial class TaxDeclarations
    {
        public static readonly Guid Guid = new Guid("47d6985c-ed61-557c-8197-16a4acbec931");
        public const string Name = "Klasyfikacja deklaracji podatkowych";
        public const string Description = "Klasyfikacja deklaracji podatkowych";

        public static partial class Definition
        {
            public static readonly Guid Guid = new Guid("d4083f2f-d754-5c95-8649-46af7c0d8a5e");
            public const string Name = "Klasa deklaracji podatkowych";
            public const string Description = "Wymiary opisujące klasę deklaracji podatkowych";
        }
    }

    public static partial class UnknownDocuments
    {
        public static readonly Guid Guid = new Guid("9b17c3f4-1eda-55d2-b72c-08542baada08");
        public const string Name = "Klasyfikacja dokumentów nierozpoznanych";
        public const string Description = "Klasyfikacja dokumentów nierozpoznanych";

        public static partial class Definition
        {
            public static readonly Guid Guid = new Guid("ac9eebb2-37a8-503e-b09c-8ad3b6e791b6");
            public const string Name = "Klasa dokumentów nierozpoznanych";
            public const string Description = "Wymiary opisujące klasę dokumentów nierozpoznanych";
        }
    }

    public static partial class ZusDeclarations
    {
        public static readonly Guid Guid = new Guid("0c78c971-fc2e-57da-bfff-b09f7f42054f");
        public const string Name = "Klasyfikacja deklaracji ZUS";
        public const string Description = "Klasyfikacja deklaracji ZUS";

        public static partial class Definition
        {
            public static readonly Guid Guid = new Guid("36c971e8-91c2-5f8e-abbc-c2f2b0aefcb3");
            public const string Name = "Klasa deklaracji ZUS";
            public const string Description = "Wymiary opisujące klasę deklaracji ZUS";
        }
    }
}

namespace PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries
{
    public static partial class Actions
    {
        public static readonly Guid Guid = new Guid("e1ee573f-a549-503d-b72f-15fdf7c1f052");

        public static partial class Elements
        {
            public static partial class Accept
            {
                public static readonly Guid Guid = new Guid("e1b21281-5e07-5136-afa0-f5846a732140");
                public const string Symbol = "AKCEPTUJ";
                public const string Name = "Akceptuj";
                public const string Description = "Akceptuje dokument";
            }

            public static partial class Add
            {
                public static readonly Guid Guid = new Guid("b2b5fd11-2e79-5a76-a55c-f263ef7c8b48");
                public const string Symbol = "DODAJ";
                public const string Name = "Dodaj";
                public const string Description = "Dodaje dokument";
            }

            public static partial class Anonymize
            {
                public static readonly Guid Guid = new Guid("1a5bdf16-56ca-55eb-8b96-99b29e3e484f");
                public const string Symbol = "ANONIMIZUJ";
                public const string Name = "Anonimizuj";
                public const string Description = "Usuwa dane osobowe z dokumentu";
            }

            public static partial class ChangeStatus
            {
                public static readonly Guid Guid = new Guid("46026770-11b5-5a65-9dba-58a8ae9aa443");
                public const string Symbol = "ZMIEN_STATUS";
                public const string Name = "Zmień status";
                public const string Description = "Zmienia status dokumentu";
            }

            public static partial class Confirm
            {
                public static readonly Guid Guid = new Guid("a7ec769e-d0c0-5d07-b7f2-30bf7ebc349b");
                public const string Symbol = "POTWIERDZ";
                public const string Name = "Potwierdź";
                public const string Description = "Potwierdza dokument";
            }

            public static partial class ConfirmAll
            {
                public static readonly Guid Guid = new Guid("4b9f207b-0ec4-570a-8c1b-e53531b584ae");
                public const string Symbol = "POTWIERDZ_WSZYSTKIE";
                public const string Name = "Potwierdź wszystkie";
                public const string Description = "Potwierdza wszystkie zaznaczone dokumenty";
            }

            public static partial class Create
            {
                public static readonly Guid Guid = new Guid("a4a4e95f-3e60-57fd-b156-95945a7b634f");
                public const string Symbol = "UTWORZ";
                public const string Name = "Utwórz dokument";
                public const string Description = "Tworzy dokument z dokumentu nierozpoznanego";
            }

            public static partial class Delete
            {
                public static readonly Guid Guid = new Guid("5e2cdc93-4f19-55fe-a007-281712e3038e");
                public const string Symbol = "USUN";
                public const string Name = "Usuń";
                public const string Description = "Usuwa dokument";
            }

            public static partial class EDeclarationsGetStatuses
            {
                public static readonly Guid Guid = new Guid("bb30556b-ba2d-5733-8c25-5f14f7ab36ab");
                public const string Symbol = "EDEK_STATUSY";
                public const string Name = "Pobierz statusy";
                public const string Description = "Pobiera statusy z e-Deklaracji";
            }

            public static partial class EDeclarationsSend
            {
                public static readonly Guid Guid = new Guid("7def2b65-574e-5d02-99b5-adcaab1b6108");
                public const string Symbol = "EDEK_WYSLIJ";
                public const string Name = "Wyślij do e-Deklaracji";
                public const string Description = "Przekazuje dokument do e-Deklaracji";
            }

            public static partial class GenerateMetadata
            {
                public static readonly Guid Guid = new Guid("a4706cc6-c3fa-52fd-9fa4-5408f916d8fe");
                public const string Symbol = "GENERUJ_METADANE";
                public const string Name = "Generuj metadane";
                public const string Description = "Generuje metadane pliku JPK";
            }

            public static partial class Import
            {
                public static readonly Guid Guid = new Guid("66a77ad7-8923-519a-aa27-ff52480d4639");
                public const string Symbol = "IMPORTUJ";
                public const string Name = "Importuj";
                public const string Description = "Importuje dokument z pliku";
            }

            public static partial class InvertActivity
            {
                public static readonly Guid Guid = new Guid("ea8f9e7c-bb3d-5710-9b8d-086fecbbf093");
                public const string Symbol = "ZMIEN_AKTYWNOSC";
                public const string Name = "Zmień aktywność";
                public const string Description = "Aktywuje lub dezaktywuje umowę";
            }

            public static partial class PrintUPO
            {
                public static readonly Guid Guid = new Guid("dfa5d7fa-dfba-5d15-ac75-08cf5933248e");
                public const string Symbol = "DRUKUJ_UPO";
                public const string Name = "Drukuj UPO";
                public const string Description = "Drukuje urzędowe poświadczenie odbioru";
            }

            public static partial class QuickShow
            {
                public static readonly Guid Guid = new Guid("433f0542-53b8-538b-baed-e0148acc5b45");
                public const string Symbol = "PODGLAD";
                public const string Name = "Podgląd";
                public const string Description = "Szybki podgląd dokumentu";
            }

            public static partial class RefreshPoolStatus
            {
                public static readonly Guid Guid = new Guid("a9b8555f-c524-5f22-be86-becaa2cec06e");
                public const string Symbol = "ODSWIEZ_STATUS";
                public const string Name = "Odśwież status";
                public const string Description = "Odświeża status wysyłki";
            }

            public static partial class Reject
            {
                public static readonly Guid Guid = new Guid("dff9d62f-9ce9-5059-b261-1a668b40894d");
                public const string Symbol = "ODRZUC";
                public const string Name = "Odrzuć";
                public const string Description = "Odrzuca dokument";
            }

            public static partial class Resign
            {
                public static readonly Guid Guid = new Guid("0e3b1970-f14a-55e2-83eb-cdef7a4260ed");
                public const string Symbol = "ZREZYGNUJ";
                public const string Name = "Zrezygnuj";
                public const string Description = "Rezygnuje z umowy";
            }

            public static partial class Send
            {
                public static readonly Guid Guid = new Guid("b2d02d64-7cbe-55b4-9fe4-0ab32b905bf6");
                public const string Symbol = "WYSLIJ";
                public const string Name = "Wyślij";
                public const string Description = "Wysyła dokument";
            }

            public static partial class SendToContractor
            {
                public static readonly Guid Guid = new Guid("59559530-a6d3-5bde-949a-a1f8549c0537");
                public const string Symbol = "WYSLIJ_DO_KONTRAHENTA";
                public const string Name = "Wyślij do kontrahenta";
                public const string Description = "Wysyła dokument do kontrahenta";
            }

            public static partial class Show
            {
                public static readonly Guid Guid = new Guid("7115e7e6-3bc4-5ab7-86ad-e192160060bc");
                public const string Symbol = "POKAZ";
                public const string Name = "Pokaż";
                public const string Description = "Pokazuje dokument";
            }

            public static partial class Sign
            {
                public static readonly Guid Guid = new Guid("0ab1bab8-ec89-55f7-94f5-ddf8294b6a22");
                public const string Symbol = "PODPISZ";
                public const string Name = "Podpisz";
                public const string Description = "Podpisuje dokument";
            }

            public static partial class Verify
            {
                public static readonly Guid Guid = new Guid("23ae882f-af02-5cd3-81ae-2c53ebf9c376");
                public const string Symbol = "WERYFIKUJ";
                public const string Name = "Weryfikuj";
                public const string Description = "Weryfikuje podpis dokumentu";
            }
        }
    }

    public static partial class AgreementDirection
    {
        public static readonly Guid Guid = new Guid("d36cef40-2208-567f-b7f5-bddbcb6e6787");
        public const string Name = "Kierunki umów";

        public static partial class Elements
        {
            public static partial class Both
            {
                public static readonly Guid Guid = new Guid("0702b384-fa66-5579-ab74-92a873aafa94");
                public const string Symbol = "OBIE_STRONY";
                public const string Name = "Wysyłam i odbieram faktury";
                public const string Description = "Wysyłam i odbieram faktury";
            }

            public static partial class My
            {
                public static readonly Guid Guid = new Guid("20b1c786-90be-5b13-a7f6-f68f0882ceb6");
                public const string Symbol = "WYSYLAM";
                public const string Name = "Wysyłam faktury";
                public const string Description = "Wysyłam faktury";
            }

            public static partial class Theirs
            {
                public static readonly Guid Guid = new Guid("1150dc7b-12e6-5a30-8084-f2b56622ef35");
                public const string Symbol = "ODBIERAM";
                public const string Name = "Odbieram faktury";
                public const string Description = "Odbieram faktury";
            }
        }
    }

    public static partial class AgreementSources
    {
        public static readonly Guid Guid = new Guid("ff63cf11-0a8c-58c3-9531-ead4c063a875");
        public const string Name = "Źródła umów";

        public static partial class Elements
        {
            public static partial class BiznesPortal
            {
                public static readonly Guid Guid = new Guid("33a0c0f6-1488-5dc0-863c-a24ebe9e6223");
                public const string Symbol = "PORTAL";
                public const string Name = "Zawarta przez portal biznesowy";
                public const string Description = "Zawarta przez portal biznesowy";
            }

            public static partial class BiznesPortalUnverified
            {
                public static readonly Guid Guid = new Guid("8de6efda-68dd-5d4f-9dd1-bb9fc50c0db5");
                public const string Symbol = "PORTAL_NZW";
                public const string Name = "Z portalu biznesowego, niezweryfikowana";
                public const string Description = "Z portalu biznesowego, niezweryfikowana";
            }

            public static partial class Created
            {
                public static readonly Guid Guid = new Guid("86fce66a-0877-5c5a-97c5-28050ab15b39");
                public const string Symbol = "UTWORZONA";
                public const string Name = "Utworzona w programie";
                public const string Description = "Utworzona w programie";
            }

            public static partial class Outside
            {
                public static readonly Guid Guid = new Guid("d56c2e17-07da-525e-9dca-649eaad55ba2");
                public const string Symbol = "Z_ZEWNATRZ";
                public const string Name = "Otrzymana z zewnątrz";
                public const string Description = "Otrzymana z zewnątrz";
            }
        }
    }

    public static partial class InvoiceKinds
    {
        public static readonly Guid Guid = new Guid("e36f66da-4eab-5072-a9d0-da9ffb7e723d");
        public const string Name = "Rodzaje faktur";

        public static partial class Elements
        {
            public static partial class CanceledInvoice
            {
                public static readonly Guid Guid = new Guid("01cad813-dbc4-5307-8a9c-bd97fc170886");
                public const string Symbol = "ANULOWANA";
                public const string Name = "Faktura anulowana";
                public const string Description = "Faktura anulowana";
            }

            public static partial class Correction
            {
                public static readonly Guid Guid = new Guid("9555bfa1-a089-5571-93b7-0ddf240b9615");
                public const string Symbol = "KOREKTA";
                public const string Name = "Faktura korygująca";
                public const string Description = "Faktura korygująca";
            }

            public static partial class CorrectionDuplicate
            {
                public static readonly Guid Guid = new Guid("341f5d0e-af93-5d10-9606-dba71abb2e70");
                public const string Symbol = "DUPLIKAT_KOREKTY";
                public const string Name = "Duplikat faktury korygującej";
                public const string Description = "Duplikat faktury korygującej";
            }

            public static partial class Duplicate
            {
                public static readonly Guid Guid = new Guid("797fb050-e51b-5f13-bb44-4d953a3514f0");
                public const string Symbol = "DUPLIKAT";
                public const string Name = "Duplikat faktury";
                public const string Description = "Duplikat faktury";
            }

            public static partial class Invoice
            {
                public static readonly Guid Guid = new Guid("c3ec6df8-b595-57ba-b2a1-ef9be1e89bd6");
                public const string Symbol = "FAKTURA";
                public const string Name = "Faktura";
                public const string Description = "Faktura";
            }
        }
    }

    public static partial class LinkTypes
    {
        public static readonly Guid Guid = new Guid("6d529781-1584-50be-a8a5-9acea5ba4f46");

        public static partial class Elements
        {
            public static partial class Child
            {
                public static readonly Guid Guid = new Guid("3f872314-0f7d-504c-be79-7338af821c6e");
                public const string Symbol = "PODRZEDNY";
                public const string Name = "Dokument podrzędny";
                public const string Description = "Dokument podrzędny";
            }

            public static partial class Correction
            {
                public static readonly Guid Guid = new Guid("e603a1b7-fd9f-5a20-ab29-2aed6f4a94d3");
                public const string Symbol = "KOREKTA";
                public const string Name = "Korekta";
                public const string Description = "Dokument korygujący";
            }

            public static partial class Duplicate
            {
                public static readonly Guid Guid = new Guid("8ad3dd6e-b58d-5ab7-b076-1bbe2a506029");
                public const string Symbol = "DUPLIKAT";
                public const string Name = "Duplikat";
                public const string Description = "Duplikat dokumentu";
            }

            public static partial class Original
            {
                public static readonly Guid Guid = new Guid("196f8410-b08e-5df0-bf2d-a67e656d8df9");
                public const string Symbol = "ORYGINAL";
                public const string Name = "Oryginał";
                public const string Description = "Dokument oryginalny";
            }

            public static partial class Parent
            {
                public static readonly Guid Guid = new Guid("4466fc6a-d2f2-5b10-b77c-0236b887ba6e");
                public const string Symbol = "NADRZEDNY";
                public const string Name = "Dokument nadrzędny";
                public const string Description = "Dokument nadrzędny";
            }
        }
    }

    public static partial class StatusTypes
    {
        public static partial class Elements
        {
            public static partial class Canceling
            {
                public static readonly Guid Guid = new Guid("872728e7-a8e2-5ada-90e8-8ae70af60c88");
                public const string Symbol = "ANULOWANIA";
                public const string Name = "Status anulowania";
                public const string Description = "Status anulowania";
            }

            public static partial class External
            {
                public static readonly Guid Guid = new Guid("a925ccf2-4639-5b7f-8721-e21e6cf89bb4");
                public const string Symbol = "ZEWNETRZNY";
                public const string Name = "Status zewnętrzny";
                public const string Description = "Status zewnętrzny";
            }

            public static partial class Internal
            {
                public static readonly Guid Guid = new Guid("26df18fd-f78b-55cb-a960-622d60ebfad4");
                public const string Symbol = "WEWNETRZNY";
                public const string Name = "Status wewnętrzny";
                public const string Description = "Status wewnętrzny";
            }
        }
    }

    public static partial class Statuses
    {
        public static readonly Guid Guid = new Guid("cd2f5dbb-b9e6-5a01-a8a0-16f939795a8f");

        public static partial class Elements
        {
            public static partial class Accepted
            {
                public static readonly Guid Guid = new Guid("9e32c737-b3a5-539a-bf2a-1fc01cd25693");
                public const string Symbol = "ZAAKCEPTOWANY";
                public const string Name = "Zaakceptowany";
                public const string Description = "Dokument zaakceptowany";
            }

            public static partial class AccountAssigned
            {
                public static readonly Guid Guid = new Guid("66fce506-9cf1-516a-84d4-8e73e3083282");
                public const string Symbol = "ZADEKRETOWANY";
                public const string Name = "Zadekretowany";
                public const string Description = "Dokument zadekretowany w module księgowym";
            }

            public static partial class AccountPosted
            {
                public static readonly Guid Guid = new Guid("5cf190ed-9ce4-5699-8754-47460f865356");
                public const string Symbol = "ZAKSIEGOWANY";
                public const string Name = "Zaksięgowany";
                public const string Description = "Dokument zaksięgowany";
            }

            public static partial class AuthorizationError
            {
                public static readonly Guid Guid = new Guid("21dd05ac-4556-5f57-a497-e0e05afb797c");
                public const string Symbol = "BLAD_AUTORYZACJI";
                public const string Name = "Błąd autoryzacji";
                public const string Description = "Bramka odrzuciła dane autoryzujące";
            }

            public static partial class Canceled
            {
                public static readonly Guid Guid = new Guid("01b49493-ba0d-5fd6-aecc-f3a5defbe378");
                public const string Symbol = "ANULOWANY";
                public const string Name = "Anulowany";
                public const string Description = "Dokument anulowany";
            }

            public static partial class Confirmed
            {
                public static readonly Guid Guid = new Guid("66c7a973-ddc6-5caa-8e41-64414619ab83");
                public const string Symbol = "POTWIERDZONY";
                public const string Name = "Potwierdzony";
                public const string Description = "Odebrano potwierdzenie";
            }

            public static partial class Delivered
            {
                public static readonly Guid Guid = new Guid("9d65ee92-855c-5dc8-9103-b499ca62a613");
                public const string Symbol = "DOSTARCZONY";
                public const string Name = "Dostarczony";
                public const string Description = "Dokument dostarczony do odbiorcy";
            }

            public static partial class Duplicate
            {
                public static readonly Guid Guid = new Guid("bdf0e1d9-2134-5287-97b4-e2471bf63d1d");
                public const string Symbol = "DUPLIKAT";
                public const string Name = "Duplikat";
                public const string Description = "Dokument jest duplikatem";
            }

            public static partial class Electronic
            {
                public static readonly Guid Guid = new Guid("5f9e6b65-373e-50fb-93a6-e311b92a65bb");
                public const string Symbol = "ELEKTRONICZNY";
                public const string Name = "Elektroniczny";
                public const string Description = "Dokument w postaci elektronicznej";
            }

            public static partial class FKBuffer
            {
                public static readonly Guid Guid = new Guid("7b2a4ece-1fb2-538f-9e61-7f332d628c7f");
                public const string Symbol = "BUFOR_FK";
                public const string Name = "W buforze FK";
                public const string Description = "Dokument w buforze modułu księgowego";
            }

            public static partial class HM
            {
                public static readonly Guid Guid = new Guid("0ae695e5-ea19-5ba7-9e18-22888422bb28");
                public const string Symbol = "HM";
                public const string Name = "W module handlowym";
                public const string Description = "Dokument przeniesiony do modułu handlowego";
            }

            public static partial class HasMetadata
            {
                public static readonly Guid Guid = new Guid("e895a396-7fc4-5f93-9b81-203e9db6fc1a");
                public const string Symbol = "MA_METADANE";
                public const string Name = "Wygenerowano metadane";
                public const string Description = "Dla pliku JPK wygenerowano metadane";
            }

            public static partial class HasSignedMetadata
            {
                public static readonly Guid Guid = new Guid("71d290d6-9b04-5b8c-8922-7db9d09c94dc");
                public const string Symbol = "PODPISANE_METADANE";
                public const string Name = "Podpisano metadane";
                public const string Description = "Metadane pliku JPK zostały podpisane";
            }

            public static partial class InWorkflow
            {
                public static readonly Guid Guid = new Guid("0448a1af-9c44-5812-9177-a4acb0d5d0b3");
                public const string Symbol = "W_OBIEGU";
                public const string Name = "W obiegu";
                public const string Description = "Dokument w obiegu";
            }

            public static partial class Invalid
            {
                public static readonly Guid Guid = new Guid("bfa041b6-b064-5e05-891a-1e2ad2aa001c");
                public const string Symbol = "NIEPOPRAWNY";
                public const string Name = "Niepoprawny";
                public const string Description = "Dokument niezgodny ze schematem";
            }

            public static partial class IsGeneratingMetadata
            {
                public static readonly Guid Guid = new Guid("9e272b06-18cf-518b-8013-a4eda93edb29");
                public const string Symbol = "GENEROWANIE_METADANYCH";
                public const string Name = "Trwa generowanie metadanych";
                public const string Description = "Trwa generowanie metadanych pliku JPK";
            }

            public static partial class IsSending
            {
                public static readonly Guid Guid = new Guid("2c106244-ed88-5096-82eb-14a3afb1c165");
                public const string Symbol = "W_TRAKCIE_WYSYLKI";
                public const string Name = "W trakcie wysyłki";
                public const string Description = "Trwa wysyłanie dokumentu";
            }

            public static partial class IsUnsend
            {
                public static readonly Guid Guid = new Guid("20671e5d-fba6-5512-820e-e165d86c31e6");
                public const string Symbol = "NIEWYSLANY";
                public const string Name = "Niewysłany";
                public const string Description = "Wysyłka dokumentu nie powiodła się";
            }

            public static partial class New
            {
                public static readonly Guid Guid = new Guid("0e4e99e7-7f92-5d89-bbca-73026359a9c3");
                public const string Symbol = "NOWY";
                public const string Name = "Nowy";
                public const string Description = "Nowy dokument";
            }

            public static partial class NotVerified
            {
                public static readonly Guid Guid = new Guid("cacac7cf-c683-5100-b307-a4036cac7aac");
                public const string Symbol = "NIEZWERYFIKOWANY";
                public const string Name = "Niezweryfikowany";
                public const string Description = "Podpis nie został zweryfikowany";
            }

            public static partial class Paper
            {
                public static readonly Guid Guid = new Guid("89dfc694-a3e5-5e3a-9250-98a081700832");
                public const string Symbol = "PAPIEROWY";
                public const string Name = "Papierowy";
                public const string Description = "Dokument w postaci papierowej";
            }

            public static partial class Processing
            {
                public static readonly Guid Guid = new Guid("ed43df89-351b-5f2c-a805-2ba741f1b758");
                public const string Symbol = "PRZETWARZANY";
                public const string Name = "Przetwarzany";
                public const string Description = "Dokument w trakcie przetwarzania";
            }

            public static partial class Registered
            {
                public static readonly Guid Guid = new Guid("9cbc5a4d-fa7f-540e-883f-6feef056b4e1");
                public const string Symbol = "ZAREJESTROWANY";
                public const string Name = "Zarejestrowany";
                public const string Description = "Dokument zarejestrowany";
            }

            public static partial class Rejected
            {
                public static readonly Guid Guid = new Guid("654af40a-c050-5ccf-b780-474157096aa9");
                public const string Symbol = "ODRZUCONY";
                public const string Name = "Odrzucony";
                public const string Description = "Dokument odrzucony";
            }

            public static partial class Sent
            {
                public static readonly Guid Guid = new Guid("e4608d31-2891-515d-bcbc-96ad302f8166");
                public const string Symbol = "WYSLANY";
                public const string Name = "Wysłany";
                public const string Description = "Dokument wysłany";
            }

            public static partial class Signed
            {
                public static readonly Guid Guid = new Guid("dce74efc-f418-5018-a725-a97cbadebb5c");
                public const string Symbol = "PODPISANY";
                public const string Name = "Podpisany";
                public const string Description = "Dokument podpisany";
            }

            public static partial class UngeneratedMetadata
            {
                public static readonly Guid Guid = new Guid("31c4b888-06d9-561f-8e4b-77829b4e037d");
                public const string Symbol = "BRAK_METADANYCH";
                public const string Name = "Bez metadanych";
                public const string Description = "Nie wygenerowano metadanych pliku JPK";
            }

            public static partial class Valid
            {
                public static readonly Guid Guid = new Guid("2a93aabb-f224-5a9c-aee3-802f5e9cca50");
                public const string Symbol = "POPRAWNY";
                public const string Name = "Poprawny";
                public const string Description = "Dokument zgodny ze schematem";
            }

            public static partial class Verified
            {
                public static readonly Guid Guid = new Guid("21cfd49c-37f2-5b2a-bc6c-e5ca19ae0350");
                public const string Symbol = "ZWERYFIKOWANY";
                public const string Name = "Zweryfikowany";
                public const string Description = "Podpis zweryfikowany";
            }
        }
    }

    public static partial class SubjectRoles
    {
        public static partial class Elements
        {
            public static partial class ContributionPayer
            {
                public static readonly Guid Guid = new Guid("8c3d1b48-3cfc-5cdf-97a2-042fcaaa1b72");
                public const string Symbol = "PLATNIK_SKLADEK";
                public const string Name = "Płatnik składek";
                public const string Description = "Płatnik składek";
            }

            public static partial class Insured
            {
                public static readonly Guid Guid = new Guid("37a2c310-1588-5e44-8074-517f4d1301ec");
                public const string Symbol = "UBEZPIECZONY";
                public const string Name = "Ubezpieczony";
                public const string Description = "Ubezpieczony";
            }

            public static partial class Issuer
            {
                public static readonly Guid Guid = new Guid("978189d9-bc1e-5173-bde4-63ecf00d3193");
                public const string Symbol = "WYSTAWCA";
                public const string Name = "Wystawca";
                public const string Description = "Wystawca";
            }

            public static partial class Recipient
            {
                public static readonly Guid Guid = new Guid("722810f3-70aa-5db2-9cef-a483ecc0905e");
                public const string Symbol = "ODBIORCA";
                public const string Name = "Odbiorca";
                public const string Description = "Odbiorca";
            }

            public static partial class TaxPayer
            {
                public static readonly Guid Guid = new Guid("ec6009cb-5fed-5bbe-b769-27dc5bbbe54c");
                public const string Symbol = "PODATNIK";
                public const string Name = "Podatnik";
                public const string Description = "Podatnik";
            }

            public static partial class TaxRemitter
            {
                public static readonly Guid Guid = new Guid("d216b742-aefb-5732-9562-bdb06f0158a1");
                public const string Symbol = "PLATNIK";
                public const string Name = "Płatnik";
                public const string Description = "Płatnik";
            }
        }
    }
}

namespace PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements
{
    public static partial class AccountingData
    {
        public static readonly Guid Guid = new Guid("22c7115d-5a5d-5a8e-a255-3804e11b8605");
        public const string Symbol = "DANE_KSIEGOWE";
        public const string Name = "Dane księgowe";
        public const string Description = "Dane księgowe";
    }

    public static partial class OriginalDocument
    {
        public static readonly Guid Guid = new Guid("b88c462d-74da-54d4-85d6-4baf6772de3e");
        public const string Symbol = "ORYGINAL";
        public const string Name = "Dokument oryginalny";
        public const string Description = "Dokument oryginalny";
    }

    public static partial class SendingInvoicesAgreement
    {
        public static readonly Guid Guid = new Guid("6af55060-8973-5aeb-84ac-00f770a87dc2");
        public const string Symbol = "UMOWA_EF";
        public const string Name = "Umowa na przesyłanie e-faktur";
        public const string Description = "Umowa na przesyłanie e-faktur";
    }

    public static partial class SendingInvoicesAgreementAnnex
    {
        public static readonly Guid Guid = new Guid("29fe1de9-c8eb-58df-a4ed-29601d3cd3a7");
        public const string Symbol = "ANEKS_UMOWY_EF";
        public const string Name = "Aneks do umowy na przesyłanie e-faktur";
        public const string Description = "Aneks do umowy na przesyłanie e-faktur";
    }

    public static partial class SendingInvoicesAgreementResignation
    {
        public static readonly Guid Guid = new Guid("5f72a0e7-1c15-5e97-bffc-55bd0c476161");
        public const string Symbol = "REZYGNACJA_UMOWY_EF";
        public const string Name = "Rezygnacja z umowy na przesyłanie e-faktur";
        public const string Description = "Rezygnacja z umowy na przesyłanie e-faktur";
    }

    public static partial class Signature
    {
        public static readonly Guid Guid = new Guid("007555e3-f2e0-5368-9e63-31ce126dbb8f");
        public const string Symbol = "PODPIS";
        public const string Name = "Podpis";
        public const string Description = "Podpis elektroniczny dokumentu";
    }

    public static partial class SignedDocument
    {
        public static readonly Guid Guid = new Guid("0b55d97e-9982-5256-8c97-bf7f7e676c2f");
        public const string Symbol = "DOKUMENT_PODPISANY";
        public const string Name = "Dokument podpisany";
        public const string Description = "Dokument podpisany";
    }

    public static partial class Upo
    {
        public static readonly Guid Guid = new Guid("ab9d687d-cebc-5d3d-901b-5ef1aa173117");
        public const string Symbol = "UPO";
        public const string Name = "Urzędowe poświadczenie odbioru";
        public const string Description = "Urzędowe poświadczenie odbioru";
    }
}

namespace PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions
{
    public static partial class AgreementsDirection
    {
        public static readonly Guid Guid = new Guid("fce3c4ee-8336-5a06-9051-14a59ef6a175");
        public const string Symbol = "KIERUNEK_UMOWY";
        public const string Name = "Kierunek umowy";
    }

    public static partial class AgreementsSources
    {
        public static readonly Guid Guid = new Guid("e3ef94ed-a576-59e7-87eb-0b095653d569");
        public const string Symbol = "ZRODLO_UMOWY";
        public const string Name = "Źródło umowy";
    }

    public static partial class Anonymized
    {
        public static readonly Guid Guid = new Guid("bd2400ed-02f0-56f7-b9dd-2f7925749368");
        public const string Symbol = "ZANONIMIZOWANY";
        public const string Name = "Zanonimizowany";
    }

    public static partial class ApplicationDate
    {
        public static readonly Guid Guid = new Guid("2ad4e9ac-2c92-5ef4-a0a2-fa365076251a");
        public const string Symbol = "DATA_ZLOZENIA";
        public const string Name = "Data złożenia";
    }

    public static partial class AsOfDate
    {
        public static readonly Guid Guid = new Guid("d745e54c-ba1d-59bb-83fd-a73c40e68481");
        public const string Symbol = "NA_DZIEN";
        public const string Name = "Stan na dzień";
    }

    public static partial class Authorization
    {
        public static readonly Guid Guid = new Guid("6ab9b23c-05b7-5e2b-b65f-bfcf9f3ff0e2");
        public const string Symbol = "AUTORYZACJA";
        public const string Name = "Sposób autoryzacji";
    }

    public static partial class CancelingState
    {
        public static readonly Guid Guid = new Guid("84dc83b6-745f-50d7-9060-80dd1e22cbec");
        public const string Symbol = "STAN_ANULOWANIA";
        public const string Name = "Stan anulowania";
    }

    public static partial class ConcludePlace
    {
        public static readonly Guid Guid = new Guid("62bbcd93-edf2-553c-a057-e7673dc9a995");
        public const string Symbol = "MIEJSCE_ZAWARCIA";
        public const string Name = "Miejsce zawarcia";
    }

    public static partial class ConfirmationDate
    {
        public static readonly Guid Guid = new Guid("e058712a-10bd-5fe3-877b-46bd0def2a61");
        public const string Symbol = "DATA_POTWIERDZENIA";
        public const string Name = "Data potwierdzenia";
    }

    public static partial class ControlType
    {
        public static readonly Guid Guid = new Guid("7cfe4676-eb69-535e-85b2-301dc4cf27ad");
        public const string Symbol = "RODZAJ_KONTROLI";
        public const string Name = "Rodzaj kontroli";
    }

    public static partial class CreatedBy
    {
        public static readonly Guid Guid = new Guid("16b37366-14ac-505c-ab79-98e29adc37e8");
        public const string Symbol = "UTWORZYL";
        public const string Name = "Utworzył";
    }

    public static partial class CreatedDate
    {
        public static readonly Guid Guid = new Guid("c6609e60-a47f-5c5b-904d-8fbfd6cfa908");
        public const string Symbol = "DATA_UTWORZENIA";
        public const string Name = "Data utworzenia";
    }

    public static partial class DimJPKVAT7ContainsDeclaration
    {
        public static readonly Guid Guid = new Guid("0468c10d-dee1-51c0-af40-644c518b7560");
        public const string Symbol = "V7_DEKLARACJA";
        public const string Name = "Zawiera deklarację";
    }

    public static partial class DimJPKVAT7ContainsEvidence
    {
        public static readonly Guid Guid = new Guid("dd701148-82dc-54da-a58b-ba8b3a363b20");
        public const string Symbol = "V7_EWIDENCJA";
        public const string Name = "Zawiera ewidencję";
    }

    public static partial class DimJPKVAT7PreiodKind
    {
        public static readonly Guid Guid = new Guid("952a4d71-ddcc-59ad-9a2f-863af88797ad");
        public const string Symbol = "V7_RODZAJ_OKRESU";
        public const string Name = "Rodzaj okresu";
    }

    public static partial class Directory
    {
        public static readonly Guid Guid = new Guid("95750e9b-e94c-59d9-8c7f-d1ecd6ee4816");
        public const string Symbol = "KATALOG";
        public const string Name = "Katalog";
    }

    public static partial class DocumentNameToModulesRecognition
    {
        public static readonly Guid Guid = new Guid("aff3c282-2bb7-5283-8c6e-65dc86598dc2");
        public const string Symbol = "NAZWA_DLA_MODULOW";
        public const string Name = "Nazwa dokumentu rozpoznawana przez moduły";
    }

    public static partial class EArchiveGuid
    {
        public static readonly Guid Guid = new Guid("0a0747ec-a9ba-5048-aecd-4a78224ed0d3");
        public const string Symbol = "EARCHIWUM_ID";
        public const string Name = "Identyfikator w e-Archiwum";
    }

    public static partial class EDeclarationGuid
    {
        public static readonly Guid Guid = new Guid("821ab411-eb25-552a-b214-feb7ae15dc16");
        public const string Symbol = "EDEK_ID";
        public const string Name = "Identyfikator e-Deklaracji";
    }

    public static partial class EDeclarationModified
    {
        public static readonly Guid Guid = new Guid("67303d51-9ae1-5e73-9c75-f279b0716211");
        public const string Symbol = "EDEK_ZMIENIONA";
        public const string Name = "Zmieniona po wysłaniu";
    }

    public static partial class EDeclarationSentDate
    {
        public static readonly Guid Guid = new Guid("f9e18702-7d8a-5ff5-8653-910c57425967");
        public const string Symbol = "EDEK_DATA_WYSLANIA";
        public const string Name = "Data wysłania e-Deklaracji";
    }

    public static partial class EDeclarationState
    {
        public static readonly Guid Guid = new Guid("649b3c8a-647d-551b-9672-b62f19750044");
        public const string Symbol = "EDEK_STAN";
        public const string Name = "Stan e-Deklaracji";
    }

    public static partial class ErrorCode
    {
        public static readonly Guid Guid = new Guid("f04299f5-7621-5066-bebf-593e4e94cb1f");
        public const string Symbol = "KOD_BLEDU";
        public const string Name = "Kod błędu";
    }

    public static partial class ErrorDescription
    {
        public static readonly Guid Guid = new Guid("c228c438-7a61-5c44-93b5-74f36559ad8e");
        public const string Symbol = "OPIS_BLEDU";
        public const string Name = "Opis błędu";
    }

    public static partial class ExternalDocumentCharacterName
    {
        public static readonly Guid Guid = new Guid("84c33697-37db-5f5c-83ce-84a7a7f625db");
        public const string Symbol = "CHARAKTER_DOKUMENTU";
        public const string Name = "Charakter dokumentu";
    }

    public static partial class ExternalDocumentNumber
    {
        public static readonly Guid Guid = new Guid("b11ab9e4-2b74-5304-b088-494da1a05f19");
        public const string Symbol = "NUMER_OBCY";
        public const string Name = "Numer obcy";
    }

    public static partial class ExternalDocumentTypeName
    {
        public static readonly Guid Guid = new Guid("e1309a95-d587-5feb-b41a-b80da2cb6e8d");
        public const string Symbol = "TYP_W_MODULE";
        public const string Name = "Typ dokumentu w module";
    }

    public static partial class ExternalState
    {
        public static readonly Guid Guid = new Guid("646e05eb-a7c0-58f1-b004-00bb7af3a581");
        public const string Symbol = "STAN_ZEWNETRZNY";
        public const string Name = "Stan zewnętrzny";
    }

    public static partial class ForPeriod
    {
        public static readonly Guid Guid = new Guid("7af558d3-a4dc-5139-968e-63ffc9350d17");
        public const string Symbol = "ZA_OKRES";
        public const string Name = "Za okres";
    }

    public static partial class ForeignDocument
    {
        public static readonly Guid Guid = new Guid("f3a5affb-6c34-55c6-8105-7e5433f1adfd");
        public const string Symbol = "DOKUMENT_OBCY";
        public const string Name = "Dokument obcy";
    }

    public static partial class FormCode
    {
        public static readonly Guid Guid = new Guid("d5372fba-3475-5e8a-9e6d-c61eb08c66ac");
        public const string Symbol = "KOD_FORMULARZA";
        public const string Name = "Kod formularza";
    }

    public static partial class FormVariant
    {
        public static readonly Guid Guid = new Guid("dc75e488-6570-59cb-b66e-9b5f75f32974");
        public const string Symbol = "WARIANT_FORMULARZA";
        public const string Name = "Wariant formularza";
    }

    public static partial class FromDate
    {
        public static readonly Guid Guid = new Guid("05833066-d843-54ac-941e-9d18382b8556");
        public const string Symbol = "OD_DNIA";
        public const string Name = "Od dnia";
    }

    public static partial class Hyperlink
    {
        public static readonly Guid Guid = new Guid("b18797fa-5d06-536a-803e-38094db82e1b");
        public const string Symbol = "HIPERLACZE";
        public const string Name = "Hiperłącze";
    }

    public static partial class InternalState
    {
        public static readonly Guid Guid = new Guid("897b20d7-27cf-5e83-ac41-36ccd5a4b2dc");
        public const string Symbol = "STAN_WEWNETRZNY";
        public const string Name = "Stan wewnętrzny";
    }

    public static partial class InvoiceKind
    {
        public static readonly Guid Guid = new Guid("4d6f4b77-32b3-5bb4-8c31-bbe22daec6b3");
        public const string Symbol = "RODZAJ_FAKTURY";
        public const string Name = "Rodzaj faktury";
    }

    public static partial class IsAccepted
    {
        public static readonly Guid Guid = new Guid("10cff8e3-710e-5a6d-be2a-db132affd867");
        public const string Symbol = "ZAAKCEPTOWANY";
        public const string Name = "Zaakceptowany";
    }

    public static partial class IsActive
    {
        public static readonly Guid Guid = new Guid("7177d75d-3f15-5721-a946-f207223a3697");
        public const string Symbol = "AKTYWNA";
        public const string Name = "Aktywna";
    }

    public static partial class IsCanceled
    {
        public static readonly Guid Guid = new Guid("885b3ca7-a283-58e0-86ad-3abfd23c34a9");
        public const string Symbol = "ANULOWANY";
        public const string Name = "Anulowany";
    }

    public static partial class IsConfirmed
    {
        public static readonly Guid Guid = new Guid("9416eea1-1e8e-5a34-a1a5-832704f675a5");
        public const string Symbol = "POTWIERDZONY";
        public const string Name = "Potwierdzony";
    }

    public static partial class IsDelivered
    {
        public static readonly Guid Guid = new Guid("35a08889-2acd-5e26-b42d-0ef161bd2f4a");
        public const string Symbol = "DOSTARCZONY";
        public const string Name = "Dostarczony";
    }

    public static partial class IsElectronic
    {
        public static readonly Guid Guid = new Guid("d808127f-8c8b-5928-abd7-bc6c12f16271");
        public const string Symbol = "ELEKTRONICZNY";
        public const string Name = "Elektroniczny";
    }

    public static partial class IsFromOutside
    {
        public static readonly Guid Guid = new Guid("e768b85b-66d3-560a-9195-8e50bdbd50f5");
        public const string Symbol = "Z_ZEWNATRZ";
        public const string Name = "Otrzymany z zewnątrz";
    }

    public static partial class IsGeneratingMetadata
    {
        public static readonly Guid Guid = new Guid("8b6e0d06-90ca-5bf2-99c4-6c90a17cfef3");
        public const string Symbol = "GENEROWANIE_METADANYCH";
        public const string Name = "Trwa generowanie metadanych";
    }

    public static partial class IsInHMF
    {
        public static readonly Guid Guid = new Guid("66be34df-67f7-5233-9c86-fbc497152eb1");
        public const string Symbol = "W_HMF";
        public const string Name = "Przeniesiony do modułu handlowego";
    }

    public static partial class IsNaturalPerson
    {
        public static readonly Guid Guid = new Guid("6e19b8f9-bef1-50cb-b6a8-63b92783d5ac");
        public const string Symbol = "OSOBA_FIZYCZNA";
        public const string Name = "Osoba fizyczna";
    }

    public static partial class IsObjection
    {
        public static readonly Guid Guid = new Guid("75f8192a-bea9-5380-9f6f-f1f074bbe8d0");
        public const string Symbol = "SPRZECIW";
        public const string Name = "Zgłoszono sprzeciw";
    }

    public static partial class IsRecipientIssued
    {
        public static readonly Guid Guid = new Guid("24a35651-1523-5eac-bd91-591dcfa1e841");
        public const string Symbol = "WYSTAWIL_ODBIORCA";
        public const string Name = "Wystawiony przez odbiorcę";
    }

    public static partial class IsRejected
    {
        public static readonly Guid Guid = new Guid("863082f3-824b-5a74-8df1-50e329b2abc5");
        public const string Symbol = "ODRZUCONY";
        public const string Name = "Odrzucony";
    }

    public static partial class IsSending
    {
        public static readonly Guid Guid = new Guid("ae36d5ad-d26f-5fa1-8c2e-9e5abc41eb66");
        public const string Symbol = "W_TRAKCIE_WYSYLKI";
        public const string Name = "W trakcie wysyłki";
    }

    public static partial class IsSendingCommissioned
    {
        public static readonly Guid Guid = new Guid("48cb5dc1-23e3-5095-96e0-dc264f848089");
        public const string Symbol = "ZLECONO_WYSYLKE";
        public const string Name = "Zlecono wysyłkę";
    }

    public static partial class IsSent
    {
        public static readonly Guid Guid = new Guid("634894d8-71cc-542d-bcfd-703d0aac7a57");
        public const string Symbol = "WYSLANY";
        public const string Name = "Wysłany";
    }

    public static partial class IsSigned
    {
        public static readonly Guid Guid = new Guid("3b5197be-b1b2-5071-be78-ec3066cf304e");
        public const string Symbol = "PODPISANY";
        public const string Name = "Podpisany";
    }

    public static partial class IsUnsend
    {
        public static readonly Guid Guid = new Guid("4fb76c4a-8f44-5044-b77d-b34467ce6470");
        public const string Symbol = "NIEWYSLANY";
        public const string Name = "Niewysłany";
    }

    public static partial class IsValid
    {
        public static readonly Guid Guid = new Guid("f804a3aa-7555-5032-a851-475bbb386f2d");
        public const string Symbol = "POPRAWNY";
        public const string Name = "Poprawny";
    }

    public static partial class IsVerified
    {
        public static readonly Guid Guid = new Guid("e9c33b1e-672f-56ef-b5be-a75b740785be");
        public const string Symbol = "ZWERYFIKOWANY";
        public const string Name = "Zweryfikowany";
    }

    public static partial class JPKSystemCode
    {
        public static readonly Guid Guid = new Guid("4481d66b-4d02-5641-89c6-9e9b583a2a5d");
        public const string Symbol = "KOD_SYSTEMOWY_JPK";
        public const string Name = "Kod systemowy JPK";
    }

    public static partial class KsefIssueDate
    {
        public static readonly Guid Guid = new Guid("6d999905-7d28-5789-8617-553929956d04");
        public const string Symbol = "KSEF_DATA";
        public const string Name = "Data nadania numeru KSeF";
    }

    public static partial class KsefNumber
    {
        public static readonly Guid Guid = new Guid("bab5e099-1d0d-562d-9725-108132e4ff7f");
        public const string Symbol = "KSEF_NUMER";
        public const string Name = "Numer KSeF";
    }

    public static partial class KsefStatus
    {
        public static readonly Guid Guid = new Guid("59b44457-7388-5eba-abef-db6b5c222928");
        public const string Symbol = "KSEF_STATUS";
        public const string Name = "Status w KSeF";
    }

    public static partial class LastSentDate
    {
        public static readonly Guid Guid = new Guid("04a2c87e-f8d3-55fb-bcaf-28e4bcc5f6be");
        public const string Symbol = "DATA_OST_WYSYLKI";
        public const string Name = "Data ostatniej wysyłki";
    }

    public static partial class MFGateType
    {
        public static readonly Guid Guid = new Guid("a51b1088-833c-579f-93bc-dd595a7c2591");
        public const string Symbol = "BRAMKA_MF";
        public const string Name = "Bramka Ministerstwa Finansów";
    }

    public static partial class MetadataHyperLink
    {
        public static readonly Guid Guid = new Guid("94347b20-660e-56b7-8a56-a2a2b029d370");
        public const string Symbol = "LACZE_METADANYCH";
        public const string Name = "Łącze do metadanych";
    }

    public static partial class Module
    {
        public static readonly Guid Guid = new Guid("6f658d29-c2af-590e-bc2f-0ad510464193");
        public const string Symbol = "MODUL";
        public const string Name = "Moduł";
    }

    public static partial class Month
    {
        public static readonly Guid Guid = new Guid("228ba697-5d4b-529d-b8ea-d3298068efa8");
        public const string Symbol = "MIESIAC";
        public const string Name = "Miesiąc";
    }

    public static partial class NIP
    {
        public static readonly Guid Guid = new Guid("c9aed410-12d8-5592-b5c8-ce6689ecd422");
        public const string Symbol = "NIP";
        public const string Name = "NIP";
    }

    public static partial class OrderNumber
    {
        public static readonly Guid Guid = new Guid("f0d866f0-29e6-5c13-9657-68f41aef93a5");
        public const string Symbol = "NUMER_ZAMOWIENIA";
        public const string Name = "Numer zamówienia";
    }

    public static partial class OwnDocumentNumber
    {
        public static readonly Guid Guid = new Guid("180e1008-b000-5263-b2f6-e5fed1c7c467");
        public const string Symbol = "NUMER_WLASNY";
        public const string Name = "Numer własny";
    }

    public static partial class PoohDocumentUUID
    {
        public static readonly Guid Guid = new Guid("13dfd583-9760-5ff9-b120-ad6bb20abf45");
        public const string Symbol = "UUID_WYMIANY";
        public const string Name = "Identyfikator dokumentu w usłudze wymiany";
    }

    public static partial class Quarter
    {
        public static readonly Guid Guid = new Guid("0cacf169-83f4-50f4-9235-929b96810c47");
        public const string Symbol = "KWARTAL";
        public const string Name = "Kwartał";
    }

    public static partial class ReceivedBy
    {
        public static readonly Guid Guid = new Guid("cf482b44-ba35-510c-9d7c-4fd4a59174ac");
        public const string Symbol = "ODEBRAL";
        public const string Name = "Odebrał";
    }

    public static partial class ReceivedDate
    {
        public static readonly Guid Guid = new Guid("e53713be-63f8-5d4e-975f-4fe9a7f3ea24");
        public const string Symbol = "DATA_ODBIORU";
        public const string Name = "Data odbioru";
    }

    public static partial class RecentPoohEventDate
    {
        public static readonly Guid Guid = new Guid("f89376e1-b609-56cd-89c7-18f811a017ca");
        public const string Symbol = "DATA_OST_ZDARZENIA";
        public const string Name = "Data ostatniego zdarzenia wymiany";
    }

    public static partial class RecipientEmail
    {
        public static readonly Guid Guid = new Guid("b23b3e2e-7391-5753-8a41-e288d570f4a4");
        public const string Symbol = "EMAIL_ODBIORCY";
        public const string Name = "E-mail odbiorcy";
    }

    public static partial class ReferenceNumber
    {
        public static readonly Guid Guid = new Guid("e84204a7-7f68-5d4f-9e50-e41eb64adcaf");
        public const string Symbol = "NUMER_REFERENCYJNY";
        public const string Name = "Numer referencyjny";
    }

    public static partial class RejectReason
    {
        public static readonly Guid Guid = new Guid("8c4f5727-c3cf-54b7-a18e-de63c51da231");
        public const string Symbol = "PRZYCZYNA_ODRZUCENIA";
        public const string Name = "Przyczyna odrzucenia";
    }

    public static partial class ReportingPeriodName
    {
        public static readonly Guid Guid = new Guid("878fc352-8c1c-5bb4-bc2c-a611d81f9d90");
        public const string Symbol = "OKRES_SPRAWOZDAWCZY";
        public const string Name = "Okres sprawozdawczy";
    }

    public static partial class ReportingYearName
    {
        public static readonly Guid Guid = new Guid("a52c217f-a9cc-5d94-a032-e436f279e812");
        public const string Symbol = "ROK_SPRAWOZDAWCZY";
        public const string Name = "Rok sprawozdawczy";
    }

    public static partial class SentBy
    {
        public static readonly Guid Guid = new Guid("f5295f2d-8c38-5126-b157-4618b0d7970f");
        public const string Symbol = "WYSLAL";
        public const string Name = "Wysłał";
    }

    public static partial class SentDate
    {
        public static readonly Guid Guid = new Guid("b8697242-9b01-5dc2-977d-3326d7eda2dc");
        public const string Symbol = "DATA_WYSLANIA";
        public const string Name = "Data wysłania";
    }

    public static partial class Sequence
    {
        public static readonly Guid Guid = new Guid("dbaef05a-8cb0-5a70-82da-ffb57ecf792a");
        public const string Symbol = "NUMER_KOLEJNY";
        public const string Name = "Numer kolejny";
    }

    public static partial class SignedBy
    {
        public static readonly Guid Guid = new Guid("396b3dae-d934-5215-a035-632a15fd25da");
        public const string Symbol = "PODPISAL";
        public const string Name = "Podpisał";
    }

    public static partial class SignedMetadataHyperLink
    {
        public static readonly Guid Guid = new Guid("3b6470ec-dd85-572f-8609-6ad168983d81");
        public const string Symbol = "LACZE_PODP_METADANYCH";
        public const string Name = "Łącze do podpisanych metadanych";
    }

    public static partial class SubjectName
    {
        public static readonly Guid Guid = new Guid("3073381c-95aa-57aa-9e42-f93b1ba1fc8d");
        public const string Symbol = "NAZWA_PODMIOTU";
        public const string Name = "Nazwa podmiotu";
    }

    public static partial class SubmittingPurpose
    {
        public static readonly Guid Guid = new Guid("20cb99b7-e521-582b-8cad-6eb5b7dae4c2");
        public const string Symbol = "CEL_ZLOZENIA";
        public const string Name = "Cel złożenia";
    }

    public static partial class TaxOfficeCode
    {
        public static readonly Guid Guid = new Guid("f514f677-0f82-521b-acaa-a2c8895e3179");
        public const string Symbol = "KOD_US";
        public const string Name = "Kod urzędu skarbowego";
    }

    public static partial class ToDate
    {
        public static readonly Guid Guid = new Guid("a3c8af93-ccf2-577b-92e2-2f15cbebe4f3");
        public const string Symbol = "DO_DNIA";
        public const string Name = "Do dnia";
    }

    public static partial class ValidFromDate
    {
        public static readonly Guid Guid = new Guid("eff41a27-d88f-5bfd-b380-050c0f14d9f2");
        public const string Symbol = "WAZNA_OD";
        public const string Name = "Ważna od";
    }

    public static partial class ValidToDate
    {
        public static readonly Guid Guid = new Guid("76a53b79-232c-5345-8651-10d21575cffc");
        public const string Symbol = "WAZNA_DO";
        public const string Name = "Ważna do";
    }

    public static partial class Year
    {
        public static readonly Guid Guid = new Guid("5a5609fc-848a-5c5d-9895-ee4d946ca5c5");
        public const string Symbol = "ROK";
        public const string Name = "Rok";
    }
}
