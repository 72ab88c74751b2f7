// Stand-in for the part of the host's result type (Lorvomex.Common.Defs.CResult) that the plug-in's
// upgrade steps use as a condition: checking a concrete result hands it back as such, and "!result"
// is true when that result failed, as in "if (!result.Check(save)) return result;".
namespace Lorvomex.Common.Defs
{
    public partial class CResult
    {
        /// <summary>Records a sub-result of the concrete kind and hands it back as such.</summary>
        public CResult Check(CResult sub)
        {
            Check((IResult)sub);
            return sub ?? new CResult(Name);
        }

        /// <summary>True when the result failed, as in <c>if (!result.Check(save)) return result;</c>.</summary>
        public static bool operator !(CResult result) => result == null || result.Error;
    }
}
