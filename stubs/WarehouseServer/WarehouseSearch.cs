// Replaces the warehouse search server: serves the log sheet finder's own contract over the log
// sheets read from logsheets.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using VELTEVAN.Warehouse.LogSheetFinder.QueryService;

namespace VELTEVAN.Warehouse.Server
{
    /// <summary>
    /// A sheet's properties are its attributes, numbers and dates typed as such. A group result's
    /// ID lists the IDs of the sheets beneath it, comma separated.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class WarehouseSearch : IWarehouseSearch
    {
        readonly Dictionary<int, Dictionary<string, object>> m_sheets = new Dictionary<int, Dictionary<string, object>>();
        readonly Dictionary<int, int[]> m_files = new Dictionary<int, int[]>();

        public WarehouseSearch(string dataFile)
        {
            foreach (var sheet in XDocument.Load(dataFile).Root.Elements("sheet"))
            {
                var properties = sheet.Attributes().Where(a => a.Name != "Files").ToDictionary(a => a.Name.LocalName, a => Parse(a.Value));
                m_sheets[(int)properties["ID"]] = properties;
                m_files[(int)properties["ID"]] = ((string)sheet.Attribute("Files") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            }
        }

        /// <summary>Hosts the service at the address of the finder's LogSheetFinderEndpoint.</summary>
        public static ServiceHost Start(string dataFile)
        {
            var address = new WarehouseSearchClient("LogSheetFinderEndpoint").Endpoint.Address.Uri;
            var host = new ServiceHost(new WarehouseSearch(dataFile));
            host.AddServiceEndpoint(typeof(IWarehouseSearch), new BasicHttpBinding(), address);
            host.Open();
            return host;
        }

        public SearchResult[] FindResults(Query query, string groupBy)
        {
            return Serve(() =>
            {
                var sheets = m_sheets.Values.Where(p =>
                    (query.Label == null || Equals(p, "Label", query.Label)) &&
                    (query.FilesOfType == null || Equals(p, "FileType", query.FilesOfType)) &&
                    (query.From == null || (DateTime)p["Date"] >= query.From) &&
                    (query.To == null || (DateTime)p["Date"] <= query.To) &&
                    (query.SubQuery == null || Matches(p, query.SubQuery))).ToList();

                var results = Results(sheets, groupBy, query.ReturnValues);
                return query.MaxResults > 0 ? results.Take(query.MaxResults).ToArray() : results.ToArray();
            });
        }

        public SearchResult[] BrowseResults(object id, string groupBy)
        {
            return Serve(() => Results(id.ToString().Split(',').Select(Sheet).ToList(), groupBy, null).ToArray());
        }

        public ContentFile[] Retrieve(object id)
        {
            return Serve(() => m_files[(int)Sheet(id.ToString())["ID"]].Select(f => new ContentFile { ID = f }).ToArray());
        }

        IEnumerable<SearchResult> Results(List<Dictionary<string, object>> sheets, string groupBy, string[] returnValues)
        {
            if (string.IsNullOrEmpty(groupBy))
                return sheets.Select(p => new SearchResult
                {
                    ID = p["ID"],
                    Properties = p.Where(kv => returnValues == null || returnValues.Length == 0 || returnValues.Contains(kv.Key)).ToDictionary(kv => kv.Key, kv => kv.Value)
                });

            return sheets.GroupBy(p => p.ContainsKey(groupBy) ? p[groupBy] : null).Select(g => new SearchResult
            {
                ID = string.Join(",", g.Select(p => p["ID"])),
                Properties = new Dictionary<string, object> { { groupBy, g.Key }, { "Count", g.Count() } }
            });
        }

        Dictionary<string, object> Sheet(string id)
        {
            int key;
            if (!int.TryParse(id, out key) || !m_sheets.ContainsKey(key))
                throw Fault("Unknown log sheet ID " + id);
            return m_sheets[key];
        }

        bool Matches(Dictionary<string, object> properties, SubQuery subQuery)
        {
            switch ((subQuery.LogicalOperator ?? "").ToUpperInvariant())
            {
                case "AND": return Matches(properties, subQuery.firstSubQuery) && Matches(properties, subQuery.secondSubQuery);
                case "OR": return Matches(properties, subQuery.firstSubQuery) || Matches(properties, subQuery.secondSubQuery);
                case "": break;
                default: throw Fault("Unknown logical operator " + subQuery.LogicalOperator);
            }

            if (!properties.ContainsKey(subQuery.Name ?? ""))
                return false;

            int order = Compare(properties[subQuery.Name], subQuery.value);
            switch (subQuery.ComparisonType)
            {
                case "=": return order == 0;
                case "<>": return order != 0;
                case "<": return order < 0;
                case ">": return order > 0;
                case "<=": return order <= 0;
                case ">=": return order >= 0;
                default: throw Fault("Unknown comparison type " + subQuery.ComparisonType);
            }
        }

        static bool Equals(Dictionary<string, object> properties, string name, object value)
        {
            return properties.ContainsKey(name) && Compare(properties[name], value) == 0;
        }

        /// <summary>Compares as the property's own type: number, date or text.</summary>
        static int Compare(object property, object value)
        {
            if (property is int)
                return Convert.ToDouble(property).CompareTo(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            if (property is DateTime)
                return ((DateTime)property).CompareTo(Convert.ToDateTime(value, CultureInfo.InvariantCulture));
            return string.Compare(property.ToString(), Convert.ToString(value, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }

        static object Parse(string text)
        {
            int number;
            DateTime date;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                return number;
            if (DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            return text;
        }

        /// <summary>Every failure reaches the client as a warehouse fault with its message.</summary>
        static T Serve<T>(Func<T> request)
        {
            try
            {
                return request();
            }
            catch (FaultException<WarehouseErrorDetail>)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw Fault(ex.Message);
            }
        }

        static FaultException<WarehouseErrorDetail> Fault(string message)
        {
            return new FaultException<WarehouseErrorDetail>(new WarehouseErrorDetail { ErrorMessage = message }, message);
        }
    }
}
