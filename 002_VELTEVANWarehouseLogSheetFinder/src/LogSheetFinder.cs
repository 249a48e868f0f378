/*
 * Lets a COM host search and browse a remote log-sheet warehouse through a WCF query service,
 * reporting results asynchronously through events. Each StartSearch, Browse or BrowseResults call
 * validates the caller's ID, stores a BackgroundWorker under it in m_searchOperations and starts
 * it. DoWork or DoBrowseResults then queries the server named by the repository director and hands
 * each result to ProgressChanged, which builds a host result object and raises SearchResultFound.
 * m_numResults counts results not yet handed on, and the worker waits until it reaches zero, or
 * cancellation is requested, before finishing. RunWorkerCompleted then removes the worker and
 * raises SearchCompleted with a status code.
 */
using VELTEVAN.Interop.FoundationObjectInterfaces;
using NLog;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using wssvc = VELTEVAN.Warehouse.LogSheetFinder.QueryService;
using System.ServiceModel;

namespace VELTEVAN.Warehouse.LogSheetFinder
{
    /// <summary>
    /// Exposed to COM under its ProgID with no generated class interface; the events below reach
    /// COM clients through the _DTRESearchEvents source interface.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(_DTRESearchEvents))]
    [ProgId("VELTEVAN.Warehouse.LogSheetFinder"), Guid("506C9DE9-35A0-4c48-8454-409F9FD9520A")]
    public class LogSheetFinder : ITRERepositorySearch, ITRERepositoryBrowse
    {
        /// <summary>
        /// A director descriptor must start with this scheme, compared case-insensitively, for
        /// GetServer to accept it.
        /// </summary>
        private const string WarehousePrefix = "trw://";
        /// <summary>
        /// Added to browse IDs so browses and searches share m_searchOperations and m_numResults
        /// without key clashes. Callers' IDs must be below it: browse 5 is stored as 1000005 and
        /// reported back as 5.
        /// </summary>
        private const int BaseBrowseId = 1000000;

        #region Events

        /// <summary>
        /// Every ID passed out through these events is the caller's original ID, with the browse
        /// offset removed.
        /// </summary>
        public delegate void SearchStartedDelegate(int queryID);
        public delegate void SearchCompletedDelegate(int queryID, int resultCode, string errorMsg);
        public delegate void SearchResultDelegate(int queryID, ITRESearchResult result);

        public event SearchStartedDelegate SearchStarted;
        public event SearchCompletedDelegate SearchCompleted;
        public event SearchResultDelegate SearchResultFound;

        protected virtual void OnSearchStarted(int id)
        {
            if (SearchStarted != null)
                SearchStarted(id);
        }

        protected virtual void OnSearchComplete(int id, int error, string msg)
        {
            if (SearchCompleted != null)
                SearchCompleted(id, error, msg);
        }

        protected virtual void OnSearchResultFound(int id, ITRESearchResult result)
        {
            if (SearchResultFound != null)
                SearchResultFound(id, result);
        }
        #endregion

        #region ITRERepositorySearch Members

        /// <summary>
        /// Returns true when the director's descriptor parses as a warehouse address in GetServer;
        /// no connection to the server is made, and any parse failure yields false.
        /// </summary>
        public bool IsSupported(TRERepositoryDirector repository)
        {
            bool result = false;

            try
            {
                GetServer(repository);
                result = true;
            }
            catch (Exception)
            {
            }

            return result;
        }
        
        /// <summary>
        /// Turns a result raised by SearchResultFound back into item IDs. A string SearchID is
        /// returned as-is in a one-element array without contacting the server; any other ID is
        /// sent to the service's Retrieve, and the ID of each returned content file is collected.
        /// Failures are logged and rethrown wrapped in a SearchException that names the server.
        /// </summary>
        public object[] Retrieve(ITRESearchResult result)
        {
            using (var tracer = new NLogTraceMethodPath(s_logger, ""))
            {
                try
                {
                    object[] resultItems = null;
                    if (result.SearchID is string)
                    {
                        resultItems = new object[] { result.SearchID };
                    }
                    else
                    {
                        var client = GetQueryClient(GetServer(result.RepositoryDirector));
                        wssvc.ContentFile[] searchResults = client.Retrieve(result.SearchID);
                        client.Close();

                        var results = new List<object>();
                        if (searchResults.Length > 0)
                        {
                            foreach (var res in searchResults)
                            {
                                results.Add(res.ID);
                            }
                        }

                        // An empty service reply yields an empty array rather than null.
                        resultItems = results.ToArray();
                    }

                    return resultItems;
                }
                catch (Exception ex)
                {
                    s_logger.LogError(ex, "Error retrieving results {0}", ex.Message);
                    throw new SearchException(GetServer(result.RepositoryDirector), ex);
                }
            }
        }

        /// <summary>
        /// Static, so shared by all instances; methods wrap their bodies in NLogTraceMethodPath for
        /// entry and exit tracing.
        /// </summary>
        private static NLog.Logger s_logger = NLog.LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// Starts an asynchronous search and returns at once; progress is reported only through
        /// events. IDs at or above BaseBrowseId are rejected because they are reserved for browses,
        /// and so are IDs that already have a running operation.
        /// </summary>
        public void StartSearch(int queryID, ITREQuery query)
        {
            if (queryID >= BaseBrowseId)
                throw new ArgumentOutOfRangeException("queryID", string.Format("The ID must be less than {0}", BaseBrowseId));

            if (m_searchOperations.ContainsKey(queryID))
                throw new ArgumentException("A query with this ID is already in progress");

            // DoWork receives these settings; because this is a plain SearchSettings rather than
            // BrowseSettings, the query is sent with an empty group-by.
            var settings = new SearchSettings(queryID, query);
            var worker = new BackgroundWorker();
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            worker.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            worker.DoWork += new DoWorkEventHandler(DoWork);
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            // The worker is registered before it starts, so RunWorkerCompleted always finds it
            // here by reference to recover the ID.
            lock (m_searchOperations)
                m_searchOperations[queryID] = worker;
            worker.RunWorkerAsync(settings);
        }

        /// <summary>
        /// Runs for each ReportProgress call from a worker. An int state is the start signal sent
        /// with 0 percent and raises SearchStarted. A WarehouseSearchResult is converted into a
        /// host SearchResult COM object with its property collection and raised through
        /// SearchResultFound. Any other state is only logged.
        /// </summary>
        void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            using (var tracer = new NLogTraceMethodPath(s_logger, ""))
            {
                if (e.UserState is int)
                {
                    int id = (int)e.UserState;

                    // Browse IDs carry the BaseBrowseId offset; it is removed so the host sees its
                    // own ID.
                    if (id >= BaseBrowseId)
                        id -= BaseBrowseId;

                    if (e.ProgressPercentage == 0) // Start
                    {
                        s_logger.LogIt(LogLevel.Debug, "Sending SearchStarted event {0}", id);
                        OnSearchStarted(id);
                    }
                }
                else if (e.UserState is WarehouseSearchResult)
                {
                    var result = (WarehouseSearchResult)e.UserState;

                    int id = result.ID;

                    if (id >= BaseBrowseId)
                        id -= BaseBrowseId;

                    s_logger.LogIt(LogLevel.Debug, "Creating search result {0}", id);

                    // The host result and property collection objects are created late-bound by
                    // ProgID through the Visual Basic CreateObject helper.
                    var hostResult = (ITRESearchResult)Microsoft.VisualBasic.Interaction.CreateObject("VELTEVAN.TREdge.QueryObjects.SearchResult");
                    hostResult.Plugin = this;
                    hostResult.RepositoryDirector = (TRERepositoryDirector)result.RepositoryDirector;
                    // Every result is reported with a fixed score of 1.
                    hostResult.Score = 1;
                    // SearchID keeps the warehouse's result ID so that Retrieve and BrowseResults
                    // can send it back to the server.
                    hostResult.SearchID = result.SearchResultID;
                    var props = (ITREPropertyCollection)Microsoft.VisualBasic.Interaction.CreateObject("VELTEVAN.TREdge.PropertyCollection");

                    // A property the collection refuses is logged and skipped, so one bad value
                    // does not stop the rest from being set.
                    foreach (KeyValuePair<string, object> o in result.Properties)
                    {
                        try
                        { 
                            props.SetProperty(o.Key, o.Value);
                        }
                        catch (Exception ex)
                        {
                            s_logger.LogError(ex, "Error setting property {0} to {1}. {2}", o.Key, o.Value, ex.Message);
                        }
                    }

                    hostResult.ReturnValues = (ITREReadOnlyPropertyCollection)props;
                    s_logger.LogIt(LogLevel.Debug, "Sending search result found for {0}", id);
                    OnSearchResultFound(id, hostResult);

                    // The decrement is made under the lock with the offset ID, the same key the
                    // worker set. It is what lets the wait loop in DoWork or DoBrowseResults end
                    // once every reported result has been handed to the host.
                    lock (m_numResults)
                        m_numResults[result.ID]--;
                }
                else
                {
                    s_logger.LogIt(LogLevel.Error, "Error in progress information  {0} ", e.UserState.ToString());
                }
            }
        }

        /// <summary>
        /// Finishes a search or browse by looking up and removing the worker's ID. It then raises
        /// SearchCompleted with qgSysError and the exception message if the worker threw,
        /// qgUserAborted if it ended with Cancel set, and otherwise qgOK.
        /// </summary>
        void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            using (var tracer = new NLogTraceMethodPath(s_logger, ""))
            {
                var worker = sender as BackgroundWorker;
                if (worker != null)
                {
                    try
                    {
                        // If the worker is not registered this throws; the error is only logged
                        // below, and no SearchCompleted event is raised.
                        int id = FindAndRemoveIdForThread(worker);
                        if (id >= BaseBrowseId)
                            id -= BaseBrowseId;

                        s_logger.LogIt(LogLevel.Debug, "Search Completed for {0}", id);

                        if (e.Error != null)
                            OnSearchComplete(id, (int)TRERepositorySearchErrorCode.qgSysError, e.Error.Message);
                        else if (e.Cancelled == true)
                            OnSearchComplete(id, (int)TRERepositorySearchErrorCode.qgUserAborted, "");
                        else
                            OnSearchComplete(id, (int)TRERepositorySearchErrorCode.qgOK, "");
                    }
                    catch (Exception ex)
                    {
                        s_logger.LogError(ex, "Error cleaning up search. {0}", ex.Message);
                    }
                }

            }
        }

        /// <summary>
        /// Worker body shared by StartSearch and Browse. BrowseSettings derives from
        /// SearchSettings, so for a browse both casts succeed and the group-by comes from
        /// bSettings, while for a search bSettings is null. It copies the host query into a service
        /// Query, calls FindResults, reports a start signal and then each result, and waits for
        /// ProgressChanged to consume them all.
        /// </summary>
        void DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;

            SearchSettings settings = e.Argument as SearchSettings;
            BrowseSettings bSettings = e.Argument as BrowseSettings;

            if (settings != null && worker != null)
            {
                string server = "";

                // Percent 0 with the int ID is what ProgressChanged treats as the start signal; it
                // is sent before the server is contacted.
                worker.ReportProgress(0, settings.ID);
                ITREQuery query = settings.Query;

                try
                {
                    var q = new wssvc.Query();
                    q.FilesOfType = query.FilesOfType;
                    q.From = query.From;
                    q.To = query.To;
                    q.Label = query.Label;
                    // A ReturnValues value that is not a string array becomes null.
                    q.ReturnValues = query.ReturnValues as string[];
                    q.MaxResults = query.MaxResults;
                    q.MinScore = query.MinScore;

                    // Nested conditions are converted recursively by ConvertQuery.
                    if (query.HasSubQuery)
                        q.SubQuery = ConvertQuery(query.SubQuery);

                    string groupby = "";

                    if (bSettings != null)
                        groupby = bSettings.GroupBy;

                    // server is declared outside the try so the SearchException below can name it;
                    // it stays empty if GetServer itself throws.
                    server = GetServer(query.RepositoryDirector);
                    var client = GetQueryClient(server);
                    var results = client.FindResults(q, groupby);
                    client.Close();

                    int i = 0;
                    int total = results.Length;
                    s_logger.LogIt(LogLevel.Debug, "Found {0} results.", total);

                    // The counter is set before any result is reported, so each decrement in
                    // ProgressChanged finds its key.
                    lock (m_numResults)
                        m_numResults[settings.ID] = total;


                    foreach (var result in results)
                    {
                        // Cancellation stops further reports; results already reported are still
                        // delivered.
                        if (worker.CancellationPending)
                            break;

                        var wres = new WarehouseSearchResult(settings.ID, settings.Query.RepositoryDirector, result);
                        // The percentage uses integer division over the count, so 3 results report
                        // 33, 66 and 100. An empty result set skips the loop, so the division by
                        // zero cannot occur.
                        worker.ReportProgress(++i * 100 / total, wres);
                    }
                }
                catch (Exception ex)
                {
                    s_logger.LogError(ex, "Error searching for log sheets. {0}", ex.Message);
                    throw new SearchException(server, ex);
                }

                // Busy-waits, yielding with Sleep(0), until ProgressChanged has decremented the
                // counter for every reported result or cancellation is requested, so the worker
                // does not complete before the host has received its results. After a cancelled
                // loop the count stays above zero, and only the cancellation flag ends the wait.
                long unProcessed = 0;
                do
                {
                    lock (m_numResults)
                        unProcessed = m_numResults[settings.ID];

                    System.Threading.Thread.Sleep(0);

                } while (unProcessed > 0 && !worker.CancellationPending);

                // Setting Cancel makes RunWorkerCompleted see Cancelled and report qgUserAborted.
                e.Cancel = worker.CancellationPending;
            }
        }

        /// <summary>
        /// Worker body for BrowseResults. It asks the server to group the results of an earlier
        /// search, identified by its warehouse result ID, then reports them as DoWork does,
        /// including the start signal and the wait for ProgressChanged to consume every result.
        /// </summary>
        void DoBrowseResults(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;

            var settings = e.Argument as BrowseResultSettings;

            worker.ReportProgress(0, settings.ID);

            try
            {
                var client = GetQueryClient(GetServer(settings.RepositoryDirector));
                var results = client.BrowseResults(settings.Result, settings.GroupBy);
                client.Close();

                s_logger.LogIt(LogLevel.Debug, "{0} results found grouping by {1}", results.Length, settings.GroupBy);

                int i = 0;
                int total = results.Length;

                // Set before reporting for the same reason as in DoWork.
                lock (m_numResults)
                    m_numResults[settings.ID] = total;

                foreach (var result in results)
                {
                    if (worker.CancellationPending)
                        break;

                    var wres = new WarehouseSearchResult(settings.ID, settings.RepositoryDirector, result);
                    worker.ReportProgress(++i * 100 / total, wres);
                }

                long unProcessed = 0;
                do
                {
                    lock (m_numResults)
                        unProcessed = m_numResults[settings.ID];

                    System.Threading.Thread.Sleep(0);

                } while (unProcessed > 0 && !worker.CancellationPending);

                e.Cancel = worker.CancellationPending;
            }
            catch (Exception ex)
            {
                s_logger.LogError(ex, "Error browsing for log sheets", ex.Message);
                throw new SearchException(GetServer(settings.RepositoryDirector), ex);
            }
        }

        /// <summary>
        /// Requests cancellation of a running search, ignoring unknown IDs. Cancellation is
        /// cooperative: the worker checks it between results and in its wait loop.
        /// </summary>
        public void StopSearch(int queryID)
        {
            if (queryID >= BaseBrowseId)
                throw new ArgumentOutOfRangeException("queryID", string.Format("The ID must be less than {0}", BaseBrowseId));

            lock (m_searchOperations)
                if (m_searchOperations.ContainsKey(queryID))
                {
                    m_searchOperations[queryID].CancelAsync();
                }
        }
        #endregion

        #region ITRERepositoryBrowse Members

        /// <summary>
        /// Starts an asynchronous grouped browse. The ID is shifted by BaseBrowseId, and the same
        /// DoWork as a search runs, with the group-by carried in BrowseSettings.
        /// </summary>
        public void Browse(int id, ITREQuery query, string groupBy)
        {
            if (id >= BaseBrowseId)
                throw new ArgumentOutOfRangeException("id", string.Format("The ID must be less than {0}", BaseBrowseId));

            id = BaseBrowseId + id;

            if (m_searchOperations.ContainsKey(id))
                throw new ArgumentException("A browse with this ID is already in progress");

            var settings = new BrowseSettings(id, query, groupBy);
            var worker = new BackgroundWorker();
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            worker.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            worker.DoWork += new DoWorkEventHandler(DoWork);
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            lock (m_searchOperations)
                m_searchOperations[id] = worker;
            worker.RunWorkerAsync(settings);
        }

        /// <summary>
        /// Browses within an earlier result: the host result's SearchID and director are captured,
        /// and DoBrowseResults runs on the worker.
        /// </summary>
        public void BrowseResults(int id, ITRESearchResult result, string groupBy)
        {
            if (id >= BaseBrowseId)
                throw new ArgumentOutOfRangeException("id", string.Format("The ID must be less than {0}", BaseBrowseId));

            id = BaseBrowseId + id;
            if (m_searchOperations.ContainsKey(id))
                throw new ArgumentException("A browse with this ID is already in progress");

            var settings = new BrowseResultSettings(id, result.SearchID, result.RepositoryDirector, groupBy);
            var worker = new BackgroundWorker();
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            worker.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            worker.DoWork += new DoWorkEventHandler(DoBrowseResults);
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            lock (m_searchOperations)
                m_searchOperations[id] = worker;
            worker.RunWorkerAsync(settings);
        }

        /// <summary>
        /// Cancels a browse started by Browse or BrowseResults; the caller passes the unshifted ID,
        /// as with Browse.
        /// </summary>
        public void CancelBrowse(int id)
        {
            if (id >= BaseBrowseId)
                throw new ArgumentOutOfRangeException("id", string.Format("The ID must be less than {0}", BaseBrowseId));

            id = BaseBrowseId + id;
            lock (m_searchOperations)
                if (m_searchOperations.ContainsKey(id))
                {
                    m_searchOperations[id].CancelAsync();
                }
        }
        #endregion


        /// <summary>
        /// Base for results passed from a worker to ProgressChanged. The ID is the internal,
        /// possibly offset, operation ID, used both to key m_numResults and to report to the host.
        /// </summary>
        private abstract class WarehouseResult
        {
            int m_id;
            ITRERepositoryDirector m_director;

            protected WarehouseResult(int id, ITRERepositoryDirector director)
            {
                m_id = id;
                m_director = director;
            }

            public int ID
            {
                get { return m_id; }
            }

            public ITRERepositoryDirector RepositoryDirector
            {
                get { return m_director; }
            }
        }

        /// <summary>
        /// Wraps one service result; ProgressChanged reads its properties and its warehouse ID.
        /// </summary>
        private class WarehouseSearchResult : WarehouseResult
        {
            wssvc.SearchResult m_result;

            internal WarehouseSearchResult(int id, ITRERepositoryDirector director, wssvc.SearchResult result) 
                : base(id, director)
            {
                m_result = result;
            }

            internal Dictionary<string, object> Properties
            {
                get { 
                    return m_result.Properties;
                }
            }

            internal object SearchResultID
            {
                get { return m_result.ID; }
            }
        }

        #region HelperMethods
        private string GetServer(ITRERepositoryDirector director)
        {
            using (var tracer = new NLogTraceMethodPath(s_logger, ""))
            {
                string server = director.Descriptor.Trim();

                if (!server.StartsWith(WarehousePrefix, StringComparison.OrdinalIgnoreCase))
                    throw new NotSupportedException("The director is not supported");

                server = server.Substring(WarehousePrefix.Length);

                if (string.IsNullOrEmpty(server))
                    throw new NotSupportedException("The director is not supported");

                int index = server.IndexOf('?');
                if (index >= 0)
                    server = server.Substring(0, index);

                return server;
            }
        }

        /// <summary>
        /// Builds a client from the "LogSheetFinderEndpoint" configuration and points it at the
        /// given server by replacing every "localhost" in the configured address; an address
        /// without "localhost" is used unchanged. Callers close the client once a call returns.
        /// </summary>
        private wssvc.WarehouseSearchClient GetQueryClient(string server)
        {
            using (var tracer = new NLogTraceMethodPath(s_logger, server))
            {
                var client = new wssvc.WarehouseSearchClient("LogSheetFinderEndpoint");
                string uri = client.Endpoint.Address.Uri.AbsoluteUri;
                uri = uri.Replace("localhost", server);
                client.Endpoint.Address = new EndpointAddress(uri);
                return client;
            }
        }

        /// <summary>
        /// Finds the ID a worker was stored under by comparing references, then removes that entry
        /// under the lock and returns it; it throws when the worker is not registered.
        /// </summary>
        private int FindAndRemoveIdForThread(BackgroundWorker worker)
        {
            using (var tracer = new NLogTraceMethodPath(s_logger, ""))
            {
                lock (m_searchOperations)
                {
                    foreach (var pair in m_searchOperations)
                    {
                        if (pair.Value == worker)
                        {
                            int id = pair.Key;
                            m_searchOperations.Remove(id);
                            return id;
                        }
                    }
                }

                throw new ArgumentException("Thread not found");
            }
        }

        /// <summary>
        /// Recursively maps a host sub-query tree onto service SubQuery objects. A comparison
        /// becomes a leaf with type, name and value; a logical node copies its operator and
        /// converts both children. Any other type throws ArgumentException.
        /// </summary>
        private wssvc.SubQuery ConvertQuery(ITRESubQuery sq)
        {
            using (var tracer = new NLogTraceMethodPath(s_logger, ""))
            {
                wssvc.SubQuery q = new wssvc.SubQuery();

                var comparison = sq as ITRESubQueryComparison;

                if (comparison != null) // SubQueryComparison
                {
                    q.ComparisonType = comparison.ComparisonType;
                    q.Name = comparison.Name;
                    q.value = comparison.value;
                }
                else
                {
                    var logical = sq as ITRESubQueryLogical; // SubQueryLogical
                    if (logical == null)
                        throw new ArgumentException("invalid query");

                    q.LogicalOperator = logical.LogicalOperator;
                    q.firstSubQuery = ConvertQuery(logical.firstSubQuery);
                    q.secondSubQuery = ConvertQuery(logical.secondSubQuery);
                }

                return q;
            }
        }

        #endregion

        /// <summary>
        /// The thread object that does the background searching
        /// </summary>
        Dictionary<int, BackgroundWorker> m_searchOperations = new Dictionary<int, BackgroundWorker>();
        /// <summary>
        /// For each running operation, the number of results reported but not yet consumed by
        /// ProgressChanged, keyed by the same internal ID; it is always read and written under its
        /// own lock.
        /// </summary>
        Dictionary<int, long> m_numResults = new Dictionary<int, long>();

        #region Settings Classes
        /// <summary>
        /// Argument passed to DoWork for a search; BrowseSettings extends it with a group-by so the
        /// same worker body handles both.
        /// </summary>
        private class SearchSettings
        {
            int m_id;
            ITREQuery m_query;

            public SearchSettings(int id, ITREQuery query)
            {
                m_id = id;
                m_query = query;
            }

            public int ID
            {
                get { return m_id; }
            }

            public ITREQuery Query
            {
                get { return m_query; }
            }
        }

        private class BrowseSettings : SearchSettings
        {
            string m_groupBy;

            public BrowseSettings(int id, ITREQuery query, string groupBy)
                : base(id, query)
            {
                m_groupBy = groupBy;
            }

            public string GroupBy
            {
                get { return m_groupBy; }
            }
        }

        /// <summary>
        /// Argument for DoBrowseResults: the internal ID, the warehouse result ID to browse within,
        /// its director and the group-by.
        /// </summary>
        private class BrowseResultSettings
        {
            int m_id;
            object m_result;
            string m_groupBy;
            ITRERepositoryDirector m_director;

            public BrowseResultSettings(int id, object resultId, ITRERepositoryDirector director, string groupBy)
            {
                m_id = id;
                m_result = resultId;
                m_groupBy = groupBy;
                m_director = director;
            }

            public string GroupBy
            {
                get { return m_groupBy; }
            }

            public int ID
            {
                get { return m_id; }
            }

            public object Result
            {
                get { return m_result; }
            }

            public ITRERepositoryDirector RepositoryDirector
            {
                get { return m_director; }
            }
        }
        #endregion
    }

    /// <summary>
    /// Thrown by the finder with a message that depends on the cause; the original exception is
    /// kept as the inner exception.
    /// </summary>
    public class SearchException : Exception
    {
        internal SearchException(string path, Exception ex) 
            : base(GenerateMessage(path, ex), ex)
        {
        }

        /// <summary>
        /// A warehouse fault uses the server's own error message. A communication failure, or any
        /// other error, is formatted from a resource string with the server path and the exception
        /// message.
        /// </summary>
        static string GenerateMessage(string path, Exception ex)
        {
            string msg = "";

            // Check if the initial exception was caused by a soap or communication error
            if (ex is FaultException<wssvc.WarehouseErrorDetail>)
            {
                var fex = ex as FaultException<wssvc.WarehouseErrorDetail>;
                msg = fex.Detail.ErrorMessage;
            }
            else if (ex is CommunicationException)
            {
                msg = string.Format(Properties.Resources.ErrorContactingWarehouse,
                    path, ex.Message);
            }
            else
            {
                msg = string.Format(Properties.Resources.ErrorSearching,
                    path, ex.Message);
            }

            return msg;
        }
    }
}
