// Stand-in for the host's e-declarations library (PrilaDex.ElectronicTaxDeclarations): the gate kinds,
// the declaration as the tax gateway sees it and the gateway's answers.
using System;
using System.Xml;
using Lorvomex.Common.Defs;

namespace PrilaDex.ElectronicTaxDeclarations
{
    /// <summary>Where a declaration is sent: the tax gateway's production or test gate, or the e-declarations cloud.</summary>
    public enum GateType
    {
        Production,
        Test,
        EDeclarations
    }

    /// <summary>A declaration as the gateway handles it.</summary>
    public partial interface IElectronicTaxDeclaration
    {
        XmlReader OriginalDocument { get; }
        byte[] SignedDocument { get; set; }
        /// <summary>The gateway's reference number.</summary>
        string Response { get; set; }
        /// <summary>The UPO XML.</summary>
        string OfficialAcknowledgmentOfReceipt { get; set; }
    }

    public partial interface IElectronicTaxDeclaration2 : IElectronicTaxDeclaration
    {
        GateType SendGate { get; }
        bool SignedByAuthorizationData { get; }
    }

    /// <summary>The answer of the gateway: the host's result, the gateway status code and its description.</summary>
    public partial class InfoResult
    {
        public InfoResult(IResult result, int status, string description)
        {
            Result = result;
            Status = status;
            Description = description;
        }

        public IResult Result { get; }
        public int Status { get; }
        public string Description { get; }
    }

    public partial class InfoResult<T> : InfoResult
    {
        public InfoResult(IResult result, int status, string description, T data) : base(result, status, description)
        {
            Data = data;
        }

        public T Data { get; }
    }
}
