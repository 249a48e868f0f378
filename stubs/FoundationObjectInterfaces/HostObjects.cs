// Stand-in for the host program: the plain objects it hands to a search plug-in, and those a
// plug-in creates through the host's ProgIDs.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace VELTEVAN.Interop.FoundationObjectInterfaces
{
    [ComVisible(true)]
    [ProgId("VELTEVAN.TREdge.QueryObjects.SearchResult")]
    public class SearchResult : ITRESearchResult
    {
        public ITRERepositorySearch Plugin { get; set; }
        public TRERepositoryDirector RepositoryDirector { get; set; }
        public float Score { get; set; }
        public object SearchID { get; set; }
        public ITREReadOnlyPropertyCollection ReturnValues { get; set; }
    }

    /// <summary>Its names and values can also be listed, as a dictionary.</summary>
    [ComVisible(true)]
    [ProgId("VELTEVAN.TREdge.PropertyCollection")]
    public class PropertyCollection : Dictionary<string, object>, ITREPropertyCollection, ITREReadOnlyPropertyCollection
    {
        public void SetProperty(string name, object value)
        {
            this[name] = value;
        }

        public object GetProperty(string name)
        {
            object value;
            return TryGetValue(name, out value) ? value : null;
        }
    }

    public class RepositoryDirector : TRERepositoryDirector
    {
        public string Descriptor { get; set; }
    }

    public class Query : ITREQuery
    {
        public string FilesOfType { get; set; }
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
        public string Label { get; set; }
        public object ReturnValues { get; set; }
        public int MaxResults { get; set; }
        public float MinScore { get; set; }
        public bool HasSubQuery { get { return SubQuery != null; } }
        public ITRESubQuery SubQuery { get; set; }
        public ITRERepositoryDirector RepositoryDirector { get; set; }
    }

    public class SubQueryComparison : ITRESubQueryComparison
    {
        public string ComparisonType { get; set; }
        public string Name { get; set; }
        public object value { get; set; }
    }

    public class SubQueryLogical : ITRESubQueryLogical
    {
        public string LogicalOperator { get; set; }
        public ITRESubQuery firstSubQuery { get; set; }
        public ITRESubQuery secondSubQuery { get; set; }
    }
}
