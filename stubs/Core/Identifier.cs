// Stand-in for the host's identifier of a repository object (Lorvomex.Common.Defs): a Guid, with
// the numeric id the host's database gives, both kept by the in-memory repository.
using System;

namespace Lorvomex.Common.Defs
{
    public partial interface IIdentifier
    {
        Guid GuidId { get; }
        int Id { get; }
    }

    public partial class CIdentifier : IIdentifier, IEquatable<CIdentifier>
    {
        public CIdentifier(Guid guid) { GuidId = guid; }
        public CIdentifier(Guid guid, int id) { GuidId = guid; Id = id; }

        public Guid GuidId { get; }
        public int Id { get; }

        public bool Equals(CIdentifier other) => other != null && other.GuidId == GuidId;
        public override bool Equals(object obj) => obj is IIdentifier i && i.GuidId == GuidId;
        public override int GetHashCode() => GuidId.GetHashCode();
        public override string ToString() => Id != 0 ? Id.ToString() : GuidId.ToString();
    }
}
