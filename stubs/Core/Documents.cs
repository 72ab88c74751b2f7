// Stand-in for the host's document interface (PrilaDex.Documents): what every stored document offers.
using System;
using Lorvomex.Common.Defs;

namespace PrilaDex.Documents
{
    public partial interface IDocument
    {
        IIdentifier Id { get; }
        string Name { get; set; }
    }
}
