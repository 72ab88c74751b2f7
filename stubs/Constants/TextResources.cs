// Stand-in for the host's public text resources (PrilaDex.Resources.PublicTextResource): the HTML
// fragment that shows the reference number on a printed UPO, a plain Polish text as the host gives it.
namespace PrilaDex.Resources
{
    public static partial class PublicTextResource
    {
        /// <summary>Two table cells with the UPO reference number; {0} is the number.</summary>
        public const string UpoRefNumberHtml = "<td class=\"etykieta\">Numer referencyjny:</td><td class=\"wartosc\">{0}</td>";
    }
}
