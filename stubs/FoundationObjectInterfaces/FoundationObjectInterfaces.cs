// Stand-in for the host program: the interfaces of its interop assembly that the log sheet
// finder uses, and no more.
using System;
using System.Runtime.InteropServices;

namespace VELTEVAN.Interop.FoundationObjectInterfaces
{
    public enum TRERepositorySearchErrorCode
    {
        qgOK = 0,
        qgUserAborted = 1,
        qgSysError = 2
    }

    public interface ITRERepositoryDirector
    {
        string Descriptor { get; }
    }

    public interface TRERepositoryDirector : ITRERepositoryDirector
    {
    }

    public interface ITREReadOnlyPropertyCollection
    {
        object GetProperty(string name);
    }

    public interface ITREPropertyCollection
    {
        void SetProperty(string name, object value);
    }

    public interface ITRESubQuery
    {
    }

    /// <summary>ComparisonType is one of =, &lt;&gt;, &lt;, &gt;, &lt;= and &gt;=.</summary>
    public interface ITRESubQueryComparison : ITRESubQuery
    {
        string ComparisonType { get; }
        string Name { get; }
        object value { get; }
    }

    /// <summary>LogicalOperator is AND or OR.</summary>
    public interface ITRESubQueryLogical : ITRESubQuery
    {
        string LogicalOperator { get; }
        ITRESubQuery firstSubQuery { get; }
        ITRESubQuery secondSubQuery { get; }
    }

    public interface ITREQuery
    {
        string FilesOfType { get; }
        DateTime? From { get; }
        DateTime? To { get; }
        string Label { get; }
        object ReturnValues { get; }
        int MaxResults { get; }
        float MinScore { get; }
        bool HasSubQuery { get; }
        ITRESubQuery SubQuery { get; }
        ITRERepositoryDirector RepositoryDirector { get; }
    }

    public interface ITRESearchResult
    {
        ITRERepositorySearch Plugin { get; set; }
        TRERepositoryDirector RepositoryDirector { get; set; }
        float Score { get; set; }
        object SearchID { get; set; }
        ITREReadOnlyPropertyCollection ReturnValues { get; set; }
    }

    public interface ITRERepositorySearch
    {
        bool IsSupported(TRERepositoryDirector repository);
        object[] Retrieve(ITRESearchResult result);
        void StartSearch(int queryID, ITREQuery query);
        void StopSearch(int queryID);
    }

    public interface ITRERepositoryBrowse
    {
        void Browse(int id, ITREQuery query, string groupBy);
        void BrowseResults(int id, ITRESearchResult result, string groupBy);
        void CancelBrowse(int id);
    }

    /// <summary>The events a search plug-in raises to the host.</summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DTRESearchEvents
    {
        void SearchStarted(int queryID);
        void SearchCompleted(int queryID, int resultCode, string errorMsg);
        void SearchResultFound(int queryID, ITRESearchResult result);
    }
}
