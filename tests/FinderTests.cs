/*
 * Exercises the log sheet finder from the host's side. A Host subscribes to the finder's started,
 * result and completed events, collects results, and lets a test block until one completion
 * arrives with an expected error code. FinderTests runs against a warehouse search server that
 * ServerFixture starts from logsheets.xml and closes when the class is done.
 * FinderWithoutServerTests runs while no server is listening. Both classes share the "Warehouse"
 * collection, so xunit runs them one after the other, never in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using VELTEVAN.Interop.FoundationObjectInterfaces;
using VELTEVAN.Warehouse.LogSheetFinder;
using VELTEVAN.Warehouse.Server;
using Xunit;

namespace VELTEVAN.Tests
{
    /// <summary>Does the host's part: subscribes to the finder's events and records them.</summary>
    class Host
    {
        public readonly LogSheetFinder Finder = new LogSheetFinder();
        public readonly RepositoryDirector Director = new RepositoryDirector { Descriptor = "trw://localhost" };
        public readonly List<ITRESearchResult> Results = new List<ITRESearchResult>();
        public bool Started;
        public TRERepositorySearchErrorCode Code;
        public string Message;
        /// <summary>
        /// Auto-reset, so each WaitForCompletion consumes exactly one SearchCompleted; a second
        /// wait with no fresh completion times out.
        /// </summary>
        readonly AutoResetEvent m_completed = new AutoResetEvent(false);

        public Host()
        {
            Finder.SearchStarted += id => Started = true;
            // The add is locked so results raised from more than one thread cannot corrupt the
            // list.
            Finder.SearchResultFound += (id, result) => { lock (Results) Results.Add(result); };
            Finder.SearchCompleted += (id, code, message) =>
            {
                // Code and Message are stored before Set, so a waiter woken by the event reads the
                // values of the completion it waited for.
                Code = (TRERepositorySearchErrorCode)code;
                Message = message;
                m_completed.Set();
            };
        }

        public Query Query(ITRESubQuery subQuery = null)
        {
            return new Query { RepositoryDirector = Director, SubQuery = subQuery };
        }

        public void WaitForCompletion(TRERepositorySearchErrorCode expected)
        {
            // Thirty seconds at most, so a completion that never comes fails the test instead of
            // hanging it.
            Assert.True(m_completed.WaitOne(30000));
            Assert.Equal(expected, Code);
        }

        public object[] IDs()
        {
            // Ordering by the string form makes assertions independent of arrival order; ints
            // arriving as 6 then 1 come back as { 1, 6 }.
            return Results.Select(r => r.SearchID).OrderBy(id => id.ToString()).ToArray();
        }
    }

    public class ServerFixture : IDisposable
    {
        /// <summary>
        /// Constructed once for the FinderTests class, reading logsheets.xml from the test output
        /// directory.
        /// </summary>
        readonly ServiceHost m_host = WarehouseSearch.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logsheets.xml"));

        public void Dispose()
        {
            m_host.Close();
        }
    }

    [CollectionDefinition("Warehouse")]
    public class WarehouseCollection { }

    [Collection("Warehouse")]
    public class FinderTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// xunit builds a new test class instance for each test, so every test gets fresh event
        /// handlers, results and completion signal.
        /// </summary>
        readonly Host m_host = new Host();

        [Fact]
        public void SearchReportsEachResult()
        {
            var smith = new SubQueryComparison { Name = "Operator", ComparisonType = "=", value = "Smith" };
            var deep = new SubQueryComparison { Name = "Depth", ComparisonType = ">", value = "1000" };
            // Operator = Smith AND Depth > 1000; in the data only log sheets 1 and 6 match, each
            // with score 1 and the Operator property returned.
            m_host.Finder.StartSearch(1, m_host.Query(new SubQueryLogical { LogicalOperator = "AND", firstSubQuery = smith, secondSubQuery = deep }));

            m_host.WaitForCompletion(TRERepositorySearchErrorCode.qgOK);
            Assert.True(m_host.Started);
            Assert.Equal(new object[] { 1, 6 }, m_host.IDs());
            Assert.All(m_host.Results, r => Assert.Equal(1, r.Score));
            Assert.All(m_host.Results, r => Assert.Equal("Smith", r.ReturnValues.GetProperty("Operator")));
        }

        [Fact]
        public void StopSearchAborts()
        {
            m_host.Finder.StartSearch(1, m_host.Query());
            // Stopping straight after the start must end the search as a user abort rather than a
            // normal finish.
            m_host.Finder.StopSearch(1);

            m_host.WaitForCompletion(TRERepositorySearchErrorCode.qgUserAborted);
        }

        [Fact]
        public void BrowseGroupsResults()
        {
            m_host.Finder.Browse(1, m_host.Query(), "Label");

            m_host.WaitForCompletion(TRERepositorySearchErrorCode.qgOK);
            // Browsing by Label returns group results whose SearchID joins the member IDs with
            // commas, each group holding two sheets.
            Assert.Equal(new object[] { "1,2", "3,4", "5,6" }, m_host.IDs());
            Assert.All(m_host.Results, r => Assert.Equal(2, r.ReturnValues.GetProperty("Count")));
        }

        [Fact]
        public void BrowseResultsGroupsBeneathAResult()
        {
            m_host.Finder.Browse(1, m_host.Query(), "Label");
            m_host.WaitForCompletion(TRERepositorySearchErrorCode.qgOK);
            // Group "1,2" is kept, then the list is cleared so only the second browse's results
            // are checked.
            var group = m_host.Results.Single(r => "1,2".Equals(r.SearchID));
            m_host.Results.Clear();

            // The first completion was already consumed, so the next wait needs the completion of
            // this browse.
            m_host.Finder.BrowseResults(1, group, "FileType");

            m_host.WaitForCompletion(TRERepositorySearchErrorCode.qgOK);
            Assert.Equal(new object[] { "1", "2" }, m_host.IDs());
            Assert.Equal(new object[] { "LAS", "PDF" }, m_host.Results.Select(r => r.ReturnValues.GetProperty("FileType")).OrderBy(v => v));
        }

        [Fact]
        public void CancelBrowseAborts()
        {
            m_host.Finder.Browse(1, m_host.Query(), "Label");
            m_host.Finder.CancelBrowse(1);

            m_host.WaitForCompletion(TRERepositorySearchErrorCode.qgUserAborted);
        }

        [Fact]
        public void RetrieveReturnsContentFilesOrTheStringID()
        {
            // A numeric ID yields its content file IDs (104, 105, 106 for sheet 3), while a
            // comma-joined group ID is returned unchanged.
            Assert.Equal(new object[] { 104, 105, 106 }, m_host.Finder.Retrieve(new SearchResult { SearchID = 3, RepositoryDirector = m_host.Director }));
            Assert.Equal(new object[] { "3,4" }, m_host.Finder.Retrieve(new SearchResult { SearchID = "3,4", RepositoryDirector = m_host.Director }));
        }

        [Fact]
        public void ServerFaultTextReachesTheHost()
        {
            m_host.Finder.StartSearch(1, m_host.Query(new SubQueryComparison { Name = "Depth", ComparisonType = "~", value = "1" }));

            m_host.WaitForCompletion(TRERepositorySearchErrorCode.qgSysError);
            // Server error text reaches the host as the completion message for an asynchronous
            // search, and as a SearchException message for a synchronous Retrieve.
            Assert.Equal("Unknown comparison type ~", m_host.Message);
            var ex = Assert.Throws<SearchException>(() => m_host.Finder.Retrieve(new SearchResult { SearchID = 99, RepositoryDirector = m_host.Director }));
            Assert.Equal("Unknown log sheet ID 99", ex.Message);
        }
    }

    /// <summary>What the finder does with no warehouse server listening.</summary>
    [Collection("Warehouse")]
    public class FinderWithoutServerTests
    {
        readonly Host m_host = new Host();

        [Fact]
        public void IsSupportedOnlyForAWarehouseServer()
        {
            // Leading space and an upper-case scheme are accepted, but a trw descriptor needs a
            // host, and other schemes are rejected.
            Assert.True(m_host.Finder.IsSupported(new RepositoryDirector { Descriptor = " TRW://server?db=1" }));
            Assert.False(m_host.Finder.IsSupported(new RepositoryDirector { Descriptor = "trw://" }));
            Assert.False(m_host.Finder.IsSupported(new RepositoryDirector { Descriptor = "file://server" }));
        }

        [Fact]
        public void RefusesReservedAndRunningIDs()
        {
            // ID 1000000 is refused for both search and browse before anything starts.
            Assert.Throws<ArgumentOutOfRangeException>(() => m_host.Finder.StartSearch(1000000, m_host.Query()));
            Assert.Throws<ArgumentOutOfRangeException>(() => m_host.Finder.Browse(1000000, m_host.Query(), "Label"));
            m_host.Finder.StartSearch(1, m_host.Query());
            // An ID whose search is still running cannot be started again.
            Assert.Throws<ArgumentException>(() => m_host.Finder.StartSearch(1, m_host.Query()));
            // With no server listening, the first search still ends, with a system error; waiting
            // lets it finish inside the test.
            m_host.WaitForCompletion(TRERepositorySearchErrorCode.qgSysError);
        }

        [Fact]
        public void EverySearchStartedWithoutASynchronizationContextCompletes()
        {
            // With no context the completions run on pool threads, beside the host's next starts.
            var completed = new CountdownEvent(10000);
            // This handler is added beside the Host's own, so every completion signals the
            // countdown.
            m_host.Finder.SearchCompleted += (id, code, message) => completed.Signal();
            var hostThread = new Thread(() =>
            {
                for (int id = 0; id < 10000; id++)
                    m_host.Finder.StartSearch(id, new Query { RepositoryDirector = new RepositoryDirector { Descriptor = "file://elsewhere" } });
            });
            hostThread.Start();
            hostThread.Join();

            // All 10000 completions must arrive within thirty seconds; a lost completion leaves
            // the count above zero and fails the test.
            Assert.True(completed.Wait(30000));
        }

        [Fact]
        public void UnreachableServerIsASystemError()
        {
            m_host.Finder.StartSearch(1, m_host.Query());

            m_host.WaitForCompletion(TRERepositorySearchErrorCode.qgSysError);
            // The message names the host taken from the descriptor, then gives the connection
            // failure text.
            Assert.StartsWith("Cannot contact the warehouse server localhost: ", m_host.Message);
        }
    }
}
