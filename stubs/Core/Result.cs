// Stand-in for the host's result type (Lorvomex.Common.Defs): a tree of results, each carrying the
// errors and the user-facing information its operation gathered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorvomex.Common.Defs
{
    public partial interface IResult
    {
        bool Error { get; }
        bool Success { get; }
        string Name { get; }
        List<IResult> Subresults { get; }
        string[] UsersInfos { get; }
        List<Exception> Exceptions { get; }
    }

    public partial class CResult : IResult
    {
        readonly List<string> usersInfos = new List<string>();

        public CResult(string name) { Name = name; }

        /// <summary>A result that records another one as its own.</summary>
        public CResult(IResult inner) : this(inner?.Name) { Check(inner); }

        public string Name { get; }
        public List<IResult> Subresults { get; } = new List<IResult>();
        public List<Exception> Exceptions { get; } = new List<Exception>();
        public string[] UsersInfos => usersInfos.ToArray();
        public bool Error => Exceptions.Count > 0 || Subresults.Any(s => s != null && s.Error);
        public bool Success => !Error;

        /// <summary>Records a sub-result; its errors become this result's.</summary>
        public IResult Check(IResult sub)
        {
            if (sub != null && sub != this) Subresults.Add(sub);
            return sub ?? new CResult(Name);
        }

        /// <summary>Records a sub-result and answers this result.</summary>
        public CResult Add(IResult sub)
        {
            Check(sub);
            return this;
        }

        public CResult Add(Exception ex)
        {
            Exceptions.Add(ex);
            return this;
        }

        public void AddUserInfo(string info) => usersInfos.Add(info);

        /// <summary>Records a sub-result and throws when it failed.</summary>
        public void CheckAndVerify(IResult sub)
        {
            Check(sub);
            Verify(sub);
        }

        /// <summary>Throws the first error of a failed result.</summary>
        public static void Verify(IResult r)
        {
            if (r != null && r.Error) throw new ResultException(r);
        }

        /// <summary>All error messages of the tree, one a line.</summary>
        public IEnumerable<string> AllErrors() => AllErrors(this);

        static IEnumerable<string> AllErrors(IResult r) =>
            r.Exceptions.Select(e => e.Message).Concat(r.Subresults.Where(s => s != null).SelectMany(AllErrors));

        public override string ToString() => string.Join(Environment.NewLine, AllErrors());
    }

    public class ResultException : Exception
    {
        public ResultException(IResult r) : base(r.ToString()) { Result = r; }
        public IResult Result { get; }
    }
}
