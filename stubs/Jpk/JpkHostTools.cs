// Stand-in for host tools the JPK actions use: the company data of the session settings, opening a
// file with its program (recorded and told, nothing is started), the resolver of the tax
// administration's stylesheet addresses (from a local folder named in the settings, never the
// network), the remote data management service interface, and the parameters handed to the JPK V7 viewer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using Lorvomex.Common.Defs;
using Lorvomex.Host;

namespace Lorvomex.Common.Subjects.Company
{
    public partial class PostOfficeAddress
    {
        public string Country { get; set; }
        public string Province { get; set; }
        public string District { get; set; }
        public string Commune { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
        public string Place { get; set; }
        public string PostCode { get; set; }
        public string PostOffice { get; set; }
    }

    public partial class CompanyContact
    {
        public PostOfficeAddress MainPostOfficeAddress { get; set; } = new PostOfficeAddress();
    }

    /// <summary>The company the program works for.</summary>
    public partial interface ICompany
    {
        string ShortName { get; }
        string Name { get; }
        string NIP { get; }
        CompanyContact Contact { get; }
    }

    public partial class CCompany : ICompany
    {
        public string ShortName { get; set; }
        public string Name { get; set; }
        public string NIP { get; set; }
        public CompanyContact Contact { get; set; } = new CompanyContact();
    }

    public static partial class FCompany
    {
        /// <summary>The company of the session settings "Company.Name", "Company.ShortName", "Company.NIP" and "Company.&lt;address field&gt;".</summary>
        public static IResult GetCompany(out ICompany company)
        {
            CResult result = new CResult("GetCompany");
            string S(string key) => Session.Setting("Company." + key, "");
            company = new CCompany
            {
                Name = S("Name"),
                ShortName = S("ShortName"),
                NIP = S("NIP"),
                Contact = new CompanyContact
                {
                    MainPostOfficeAddress = new PostOfficeAddress
                    {
                        Country = S("Country"),
                        Province = S("Province"),
                        District = S("District"),
                        Commune = S("Commune"),
                        Street = S("Street"),
                        HouseNo = S("HouseNo"),
                        ApartmentNo = S("ApartmentNo"),
                        Place = S("Place"),
                        PostCode = S("PostCode"),
                        PostOffice = S("PostOffice")
                    }
                }
            };
            return result;
        }
    }
}

namespace PrilaDex.Tools
{
    public static partial class FileTools
    {
        /// <summary>What was opened or started this session, one line each (the file, or the program and its arguments).</summary>
        public static readonly List<string> Started = new List<string>();

        /// <summary>Opens the file with the program the system gives it: here it is recorded and told, no program is started.</summary>
        public static void StartProcess(string path)
        {
            Started.Add(path);
            Session.Show(string.Format("Otwieranie pliku '{0}'.", path));
        }
    }

    /// <summary>
    /// Resolves the addresses of the tax administration's stylesheets (and what they import) to files
    /// of the local folder named by the setting "XsltFolder" (relative to the running program's folder): "http://host/a/b/styl.xsl" is
    /// "&lt;folder&gt;/host/a/b/styl.xsl", else "&lt;folder&gt;/styl.xsl". Nothing is fetched from the network.
    /// </summary>
    public partial class CrdXmlResolver : XmlUrlResolver
    {
        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            if (absoluteUri.IsFile)
                return File.OpenRead(absoluteUri.LocalPath);

            string folder = Session.Setting("XsltFolder");
            if (string.IsNullOrEmpty(folder))
                throw new FileNotFoundException(string.Format("Nie ustawiono lokalnego katalogu arkuszy XSLT (XsltFolder) dla '{0}'.", absoluteUri));
            folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            string relative = (absoluteUri.Host + absoluteUri.AbsolutePath).Replace('/', Path.DirectorySeparatorChar);
            string full = Path.Combine(folder, relative);
            if (File.Exists(full))
                return File.OpenRead(full);
            string flat = Path.Combine(folder, Path.GetFileName(absoluteUri.AbsolutePath));
            if (File.Exists(flat))
                return File.OpenRead(flat);
            throw new FileNotFoundException(string.Format("Brak lokalnej kopii '{0}' (szukano '{1}').", absoluteUri, full), full);
        }
    }
}

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>The remote data management service that signs and authenticates on the user's behalf.</summary>
    public partial interface IRemoteService
    {
        void SignXml(Guid sessionId, X509Certificate2 certificate, string xml, ref string signedXml);
        void AuthenticateUri(Guid sessionId, Uri uri, ref NetworkCredential credential);
    }
}

namespace PrilaDex.JPK_SF.Interfaces.DTO
{
    public partial class Address
    {
        public string Country { get; set; }
        public string Province { get; set; }
        public string District { get; set; }
        public string Commune { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
        public string Place { get; set; }
        public string PostCode { get; set; }
        public string PostOffice { get; set; }
    }

    public partial class CompanyData
    {
        public string ShortName { get; set; }
        public string Name { get; set; }
        public string Nip { get; set; }
        public Address Address { get; set; }
    }

    /// <summary>What the JPK V7 viewer is started with.</summary>
    public partial class JPK_V7Parameters
    {
        public string FileName { get; set; }
        public string RepositoryPath { get; set; }
        public string ModuleName { get; set; }
        public CompanyData CompanyData { get; set; }
    }
}

namespace PrilaDex.JPK_SF.Interfaces.DTO.Mappers
{
    using PrilaDex.JPK_SF.Interfaces.DTO;

    public static partial class JPK_V7ParametersMapper
    {
        /// <summary>The parameters as one command-line argument: their XML, in Base64.</summary>
        public static string EncodeToString(this JPK_V7Parameters parameters)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(JPK_V7Parameters));
            using (var sw = new StringWriter())
            {
                serializer.Serialize(sw, parameters);
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(sw.ToString()));
            }
        }
    }
}
