// Stand-in for the host's result type (Lorvomex.Common.Defs.IResult), the member the JPK preview
// calls through the interface: recording an error.
using System;

namespace Lorvomex.Common.Defs
{
    public partial interface IResult
    {
        IResult Add(Exception ex);
    }

    public partial class CResult
    {
        IResult IResult.Add(Exception ex) => Add(ex);
    }
}
