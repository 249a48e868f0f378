// Does the host program's part, and no more: creates the log sheet finder, hands it a query
// built from the command line and prints the events it raises.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using VELTEVAN.Interop.FoundationObjectInterfaces;
using VELTEVAN.Warehouse.LogSheetFinder;

namespace VELTEVAN.Warehouse.HostExample
{
    /// <summary>
    /// Runs one search or browse on request ID 1 through the finder's events, then blocks the main
    /// thread on s_completed until each completion event has arrived.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Auto-reset, so each Set releases one WaitOne; a completion raised before the wait leaves
        /// it signalled, and the wait still returns.
        /// </summary>
        static readonly AutoResetEvent s_completed = new AutoResetEvent(false);
        static readonly List<ITRESearchResult> s_results = new List<ITRESearchResult>();

        /// <summary>
        /// DESCRIPTOR search|stop [TERM...] | browse GROUPBY [THENBY] [TERM...] | cancel GROUPBY [TERM...]
        /// </summary>
        static int Main(string[] args)
        {
            // args[0] is indexed without a length check, so starting with no arguments throws
            // here.
            var director = new RepositoryDirector { Descriptor = args[0] };
            var finder = new LogSheetFinder.LogSheetFinder();
            bool supported = finder.IsSupported(director);
            Console.WriteLine("IsSupported: {0}", supported);
            if (!supported)
                return 1;

            finder.SearchStarted += id => Console.WriteLine("SearchStarted {0}", id);
            finder.SearchResultFound += (id, result) =>
            {
                lock (s_results)
                    s_results.Add(result);
                Console.WriteLine("SearchResultFound {0}: {1} {2}", id, result.SearchID,
                    string.Join(" ", (PropertyCollection)result.ReturnValues));
            };
            finder.SearchCompleted += (id, code, message) =>
            {
                Console.WriteLine("SearchCompleted {0}: {1} {2}", id, (TRERepositorySearchErrorCode)code, message);
                s_completed.Set();
            };

            string command = args[1];
            string groupBy = command == "browse" || command == "cancel" ? args[2] : null;
            // For example "browse Date Label FileType=pdf" gives groupBy "Date", and because
            // "Label" holds no "=" it becomes thenBy.
            string thenBy = command == "browse" && args.Length > 3 && !args[3].Contains("=") ? args[3] : null;
            // Skips the leading words that are not terms: 4 with thenBy, 3 with groupBy only, else
            // 2, so "search Label=X" skips just DESCRIPTOR and "search".
            var query = BuildQuery(director, args.Skip(thenBy != null ? 4 : groupBy != null ? 3 : 2));

            // search and stop leave groupBy null and start a search; browse and cancel start a
            // browse.
            if (groupBy == null)
                finder.StartSearch(1, query);
            else
                finder.Browse(1, query, groupBy);
            // Stop and cancel are sent straight after the start, on the same ID 1, before any
            // wait.
            if (command == "stop")
                finder.StopSearch(1);
            if (command == "cancel")
                finder.CancelBrowse(1);
            s_completed.WaitOne();

            // Iterates over a copy and clears the shared list, so the handler can add the results
            // of the later BrowseResults calls without changing the list being enumerated.
            var results = s_results.ToList();
            s_results.Clear();
            foreach (var result in results)
            {
                if (command == "search")
                    Console.WriteLine("Retrieve {0}: {1}", result.SearchID, string.Join(" ", finder.Retrieve(result)));
                if (thenBy != null)
                {
                    // Each found result is browsed in turn under ID 2, waiting for its completion
                    // before the next, because only one completion event is shared.
                    finder.BrowseResults(2, result, thenBy);
                    s_completed.WaitOne();
                }
            }
            return 0;
        }

        /// <summary>
        /// Label=, FilesOfType=, From=, To=, MaxResults= and ReturnValues=a,b set the query's own
        /// fields; any other NAME OPERATOR VALUE is a comparison, several joined by AND.
        /// </summary>
        static Query BuildQuery(RepositoryDirector director, IEnumerable<string> terms)
        {
            var query = new Query { RepositoryDirector = director };
            foreach (var term in terms)
            {
                // Name is word characters and the operator is the run of symbols after it:
                // "Count>=3" gives Count, ">=" and "3"; a term with no operator does not match and
                // yields empty groups.
                var match = Regex.Match(term, @"^(\w+)([^\w\s]+)(.*)$");
                string name = match.Groups[1].Value, op = match.Groups[2].Value, value = match.Groups[3].Value;
                // Only an exact "=" sets the query's own field, so "Label<>X" becomes a comparison
                // instead.
                if (op == "=" && name == "Label") query.Label = value;
                else if (op == "=" && name == "FilesOfType") query.FilesOfType = value;
                else if (op == "=" && name == "From") query.From = DateTime.Parse(value);
                else if (op == "=" && name == "To") query.To = DateTime.Parse(value);
                else if (op == "=" && name == "MaxResults") query.MaxResults = int.Parse(value);
                else if (op == "=" && name == "ReturnValues") query.ReturnValues = value.Split(',');
                else
                {
                    ITRESubQuery comparison = new SubQueryComparison { Name = name, ComparisonType = op, value = value };
                    // Terms chain to the left: A, B and C give AND(AND(A, B), C).
                    query.SubQuery = query.SubQuery == null ? comparison
                        : new SubQueryLogical { LogicalOperator = "AND", firstSubQuery = query.SubQuery, secondSubQuery = comparison };
                }
            }
            return query;
        }
    }
}
