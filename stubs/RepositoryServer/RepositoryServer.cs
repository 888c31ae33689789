// Stand-in for the WellaNor repository web service. It is not the real repository: it keeps every
// <Name>.svc and every entity set in memory while it runs, knows no schema, and speaks just the
// part of the OData Atom protocol that System.Data.Services.Client uses: GET a set ($filter, $top,
// $expand) or one entry, POST, MERGE/PUT, DELETE, and $links. MetaModel.svc starts with a Models
// row named MetaModel. Start it with RepositoryServer.exe <prefix>, or in-process with Start(prefix).
namespace WellaNor.Stubs.RepositoryServer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// One entry of an entity set: its key, type name, properties in order and navigation links.
    /// </summary>
    internal class Entry
    {
        public string Set;
        public int Key;
        public string TypeName;
        public readonly List<Property> Properties = new List<Property>();
        public readonly Dictionary<string, List<Entry>> Links = new Dictionary<string, List<Entry>>();
    }

    internal class Property
    {
        public string Name;
        public string Type;
        public string Value;
    }

    /// <summary>
    /// A request the stand-in refuses, answered as an OData error document.
    /// </summary>
    internal class ODataException : Exception
    {
        public ODataException(int status, string message)
            : base(message)
        {
            this.Status = status;
        }

        public int Status { get; }
    }

    public sealed class RepositoryServer : IDisposable
    {
        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        private static readonly XNamespace D = "http://schemas.microsoft.com/ado/2007/08/dataservices";
        private static readonly XNamespace M = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";
        private const string Scheme = "http://schemas.microsoft.com/ado/2007/08/dataservices/scheme";
        private const string Related = "http://schemas.microsoft.com/ado/2007/08/dataservices/related/";

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Dictionary<string, List<Entry>>> services = new Dictionary<string, Dictionary<string, List<Entry>>>(StringComparer.OrdinalIgnoreCase);

        // Whether a navigation property ("Set/Nav") holds many entries, learnt from the $links requests.
        private readonly Dictionary<string, bool> isCollection = new Dictionary<string, bool>();

        private RepositoryServer(string prefix)
        {
            var metaModel = new Entry { Set = "Models", Key = 1, TypeName = "WellaNor.Repository.RepositoryModel.Model" };
            metaModel.Properties.Add(new Property { Name = "Id", Type = "Edm.Int32", Value = "1" });
            metaModel.Properties.Add(new Property { Name = "Name", Type = "Edm.String", Value = "MetaModel" });
            this.Sets("MetaModel")["Models"] = new List<Entry> { metaModel };
            this.listener.Prefixes.Add(prefix);
        }

        /// <summary>
        /// Starts a stand-in repository on a prefix such as http://127.0.0.1:8090/, empty of data but for MetaModel.
        /// </summary>
        public static RepositoryServer Start(string prefix)
        {
            var server = new RepositoryServer(prefix);
            server.listener.Start();
            new Thread(server.Serve) { IsBackground = true }.Start();
            return server;
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        private Dictionary<string, List<Entry>> Sets(string service)
        {
            Dictionary<string, List<Entry>> sets;
            if (!this.services.TryGetValue(service, out sets))
            {
                sets = this.services[service] = new Dictionary<string, List<Entry>>();
            }

            return sets;
        }

        private void Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    lock (this.services)
                    {
                        this.Handle(context);
                    }
                }
                catch (ODataException ex)
                {
                    Respond(context.Response, ex.Status, "application/xml", new XDocument(new XElement(M + "error", new XElement(M + "code", string.Empty), new XElement(M + "message", new XAttribute(XNamespace.Xml + "lang", "en-US"), ex.Message))));
                }
                catch (Exception ex)
                {
                    Respond(context.Response, 400, "application/xml", new XDocument(new XElement(M + "error", new XElement(M + "code", string.Empty), new XElement(M + "message", ex.Message))));
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            Match match = Regex.Match(path, @"^(.*?/)([^/]+)\.svc/?(.*)$");
            // An OData service serves a service document at its root; this stub answers a request
            // for the root with 404.
            if (!match.Success || match.Groups[3].Value.Length == 0)
            {
                throw new ODataException(404, "The stand-in serves entity sets at <root>/<Name>.svc/<Set>.");
            }

            string service = match.Groups[2].Value;
            string baseUri = request.Url.GetLeftPart(UriPartial.Authority) + match.Groups[1].Value + service + ".svc/";
            Dictionary<string, List<Entry>> sets = this.Sets(service);
            string[] segments = match.Groups[3].Value.TrimEnd('/').Split('/');
            var options = ParseQuery(request.Url.Query);
            string method = request.Headers["X-HTTP-Method"] ?? request.HttpMethod;

            // Only an entity set name, optionally with a numeric key, is accepted as the first
            // segment; OData segments such as $metadata and $batch fail this pattern and get 404
            // here.
            Match resource = Regex.Match(segments[0], @"^([A-Za-z_][\w.]*)(?:\((?:\w+=)?(\d*)L?\))?$");
            if (!resource.Success)
            {
                throw new ODataException(404, "Resource not found for the segment '" + segments[0] + "'.");
            }

            string setName = resource.Groups[1].Value;
            List<Entry> set;
            if (!sets.TryGetValue(setName, out set))
            {
                // A set that does not exist yet is created empty on first use, so any set name
                // gives an empty feed; an OData service with a schema answers an unknown set with
                // 404.
                set = sets[setName] = new List<Entry>();
            }

            Entry entry = resource.Groups[2].Length == 0 ? null : Find(set, setName, int.Parse(resource.Groups[2].Value, CultureInfo.InvariantCulture));
            if (segments.Length == 3 && segments[1] == "$links" && entry != null)
            {
                this.HandleLink(context, sets, entry, segments[2], method);
                return;
            }

            // Navigation segments such as Set(1)/Nav, property paths, $count and $value, which
            // OData allows after an entry or set, are answered with 404 by this stub.
            if (segments.Length > 1)
            {
                throw new ODataException(404, "Resource not found for the segment '" + segments[1] + "'.");
            }

            string[] expand = options.ContainsKey("$expand") ? options["$expand"].Split(',').Select(e => e.Trim()).ToArray() : new string[0];
            switch (method)
            {
                case "GET":
                    if (entry != null)
                    {
                        Respond(context.Response, 200, "application/atom+xml;type=entry", new XDocument(this.EntryElement(entry, baseUri, expand, true)));
                        return;
                    }

                    IEnumerable<Entry> result = set;
                    if (options.ContainsKey("$filter"))
                    {
                        Func<Entry, object> filter = new Filter(options["$filter"]).Parse();
                        result = result.Where(e => Equals(filter(e), true));
                    }

                    if (options.ContainsKey("$skip"))
                    {
                        result = result.Skip(int.Parse(options["$skip"], CultureInfo.InvariantCulture));
                    }

                    if (options.ContainsKey("$top"))
                    {
                        result = result.Take(int.Parse(options["$top"], CultureInfo.InvariantCulture));
                    }

                    Respond(context.Response, 200, "application/atom+xml;type=feed", new XDocument(this.FeedElement(setName, result, baseUri, expand, true)));
                    return;
                case "POST":
                    if (entry != null)
                    {
                        throw new ODataException(405, "POST is for entity sets, not entries.");
                    }

                    var created = new Entry { Set = setName };
                    this.ReadEntry(context.Request, sets, created, true);
                    Property id = created.Properties.FirstOrDefault(p => p.Name == "Id");
                    int key = id == null ? 0 : int.Parse(id.Value ?? "0", CultureInfo.InvariantCulture);
                    if (key == 0)
                    {
                        key = set.Count == 0 ? 1 : set.Max(e => e.Key) + 1;
                    }
                    else if (set.Any(e => e.Key == key))
                    {
                        throw new ODataException(409, "An entry with the key " + key + " already exists in " + setName + ".");
                    }

                    created.Key = key;
                    created.Properties.RemoveAll(p => p.Name == "Id");
                    created.Properties.Insert(0, new Property { Name = "Id", Type = "Edm.Int32", Value = key.ToString(CultureInfo.InvariantCulture) });
                    set.Add(created);
                    context.Response.AddHeader("Location", baseUri + setName + "(" + key + ")");
                    Respond(context.Response, 201, "application/atom+xml;type=entry", new XDocument(this.EntryElement(created, baseUri, expand, true)));
                    return;
                case "MERGE":
                case "PUT":
                    this.ReadEntry(context.Request, sets, RequireEntry(entry, segments[0]), method == "PUT");
                    Respond(context.Response, 204, null, null);
                    return;
                case "DELETE":
                    set.Remove(RequireEntry(entry, segments[0]));
                    foreach (Entry other in sets.Values.SelectMany(s => s))
                    {
                        foreach (List<Entry> targets in other.Links.Values)
                        {
                            targets.Remove(entry);
                        }
                    }

                    Respond(context.Response, 204, null, null);
                    return;
                default:
                    throw new ODataException(405, "The method " + method + " is not supported.");
            }
        }

        private void HandleLink(HttpListenerContext context, Dictionary<string, List<Entry>> sets, Entry entry, string navSegment, string method)
        {
            Match nav = Regex.Match(navSegment, @"^(\w+)(?:\((?:\w+=)?(\d+)L?\))?$");
            string name = nav.Groups[1].Value;
            List<Entry> targets;
            switch (method)
            {
                case "POST":
                case "PUT":
                    this.Link(entry, name, Resolve(sets, XDocument.Load(context.Request.InputStream).Root.Value.Trim()), method == "POST");
                    break;
                case "DELETE":
                    if (entry.Links.TryGetValue(name, out targets))
                    {
                        targets.RemoveAll(t => nav.Groups[2].Length == 0 || t.Key == int.Parse(nav.Groups[2].Value, CultureInfo.InvariantCulture));
                    }

                    break;
                default:
                    // OData also allows GET on $links to read the linked URIs; this stub handles
                    // only POST, PUT and DELETE there and gives 405 for GET.
                    throw new ODataException(405, "The method " + method + " is not supported on links.");
            }

            Respond(context.Response, 204, null, null);
        }

        /// <summary>
        /// Adds a link to a collection navigation property, or sets a single one.
        /// </summary>
        private void Link(Entry entry, string name, Entry target, bool many)
        {
            List<Entry> targets;
            if (!entry.Links.TryGetValue(name, out targets) || !many)
            {
                targets = entry.Links[name] = new List<Entry>();
            }

            this.isCollection[entry.Set + "/" + name] = many;
            if (!targets.Contains(target))
            {
                targets.Add(target);
            }
        }

        /// <summary>
        /// Finds the entry that a URI such as http://host/MetaModel.svc/Skills(3) names.
        /// </summary>
        private static Entry Resolve(Dictionary<string, List<Entry>> sets, string uri)
        {
            Match target = Regex.Match(uri, @"([A-Za-z_]\w*)\((?:\w+=)?(\d+)L?\)$");
            List<Entry> targetSet;
            if (!target.Success || !sets.TryGetValue(target.Groups[1].Value, out targetSet))
            {
                throw new ODataException(400, "The link target '" + uri + "' is not an entry.");
            }

            return Find(targetSet, target.Groups[1].Value, int.Parse(target.Groups[2].Value, CultureInfo.InvariantCulture));
        }

        private static Entry Find(List<Entry> set, string setName, int key)
        {
            return RequireEntry(set.FirstOrDefault(e => e.Key == key), setName + "(" + key + ")");
        }

        private static Entry RequireEntry(Entry entry, string segment)
        {
            if (entry == null)
            {
                throw new ODataException(404, "Resource not found for the segment '" + segment + "'.");
            }

            return entry;
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var options = new Dictionary<string, string>();
            foreach (string part in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = part.IndexOf('=');
                string name = Uri.UnescapeDataString(equals < 0 ? part : part.Substring(0, equals));
                if (name != "$filter" && name != "$top" && name != "$skip" && name != "$expand")
                {
                    // Query options that OData defines, such as $orderby, $select, $inlinecount,
                    // $format and $skiptoken, are refused with 400 here, and feeds keep the order
                    // in which entries were added.
                    throw new ODataException(400, "The query option " + name + " is not supported by the stand-in.");
                }

                options[name] = equals < 0 ? string.Empty : Uri.UnescapeDataString(part.Substring(equals + 1).Replace('+', ' '));
            }

            return options;
        }

        /// <summary>
        /// Reads the properties and type of an Atom entry into an entry; replace drops the ones not given.
        /// </summary>
        private void ReadEntry(HttpListenerRequest request, Dictionary<string, List<Entry>> sets, Entry entry, bool replace)
        {
            XElement atom = XDocument.Load(request.InputStream).Root;
            foreach (XElement link in atom.Elements(Atom + "link").Where(l => ((string)l.Attribute("rel") ?? string.Empty).StartsWith(Related, StringComparison.Ordinal) && l.Attribute("href") != null))
            {
                this.Link(entry, ((string)link.Attribute("rel")).Substring(Related.Length), Resolve(sets, (string)link.Attribute("href")), ((string)link.Attribute("type") ?? string.Empty).Contains("type=feed"));
            }

            XElement category = atom.Element(Atom + "category");
            entry.TypeName = category != null ? (string)category.Attribute("term") : entry.TypeName;
            XElement properties = atom.Descendants(M + "properties").FirstOrDefault();
            if (replace)
            {
                entry.Properties.RemoveAll(p => p.Name != "Id");
            }

            foreach (XElement element in properties != null ? properties.Elements() : Enumerable.Empty<XElement>())
            {
                string name = element.Name.LocalName;
                if (name == "Id" && entry.Key != 0)
                {
                    continue;
                }

                bool isNull = (string)element.Attribute(M + "null") == "true";
                var property = new Property { Name = name, Type = (string)element.Attribute(M + "type") ?? "Edm.String", Value = isNull ? null : element.Value };
                int index = entry.Properties.FindIndex(p => p.Name == name);
                if (index < 0)
                {
                    entry.Properties.Add(property);
                }
                else
                {
                    entry.Properties[index] = property;
                }
            }
        }

        private XElement FeedElement(string setName, IEnumerable<Entry> entries, string baseUri, string[] expand, bool root)
        {
            var feed = new XElement(
                Atom + "feed",
                new XElement(Atom + "title", new XAttribute("type", "text"), setName),
                new XElement(Atom + "id", baseUri + setName),
                new XElement(Atom + "updated", XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc)),
                new XElement(Atom + "link", new XAttribute("rel", "self"), new XAttribute("title", setName), new XAttribute("href", setName)),
                entries.Select(e => this.EntryElement(e, baseUri, expand, false)));
            return root ? AddNamespaces(feed, baseUri) : feed;
        }

        private XElement EntryElement(Entry entry, string baseUri, string[] expand, bool root)
        {
            string self = entry.Set + "(" + entry.Key + ")";
            var element = new XElement(
                Atom + "entry",
                new XElement(Atom + "id", baseUri + self),
                new XElement(Atom + "title", new XAttribute("type", "text")),
                new XElement(Atom + "updated", XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc)),
                new XElement(Atom + "author", new XElement(Atom + "name")),
                new XElement(Atom + "link", new XAttribute("rel", "edit"), new XAttribute("title", entry.Set), new XAttribute("href", self)));

            foreach (var group in expand.Where(p => p.Length > 0).GroupBy(p => p.Split('/')[0]))
            {
                string[] rest = group.Where(p => p.Contains('/')).Select(p => p.Substring(p.IndexOf('/') + 1)).ToArray();
                List<Entry> targets;
                entry.Links.TryGetValue(group.Key, out targets);
                bool many;
                if (!this.isCollection.TryGetValue(entry.Set + "/" + group.Key, out many) && targets == null)
                {
                    // A navigation that was never linked and never seen in a $links request is
                    // left out of the expanded entry, because the stub has no schema; a service
                    // with a schema writes such a navigation with an empty m:inline and answers a
                    // name it does not define with 400.
                    continue;
                }

                targets = targets ?? new List<Entry>();
                element.Add(new XElement(
                    Atom + "link",
                    new XAttribute("rel", Related + group.Key),
                    new XAttribute("type", many ? "application/atom+xml;type=feed" : "application/atom+xml;type=entry"),
                    new XAttribute("title", group.Key),
                    new XAttribute("href", self + "/" + group.Key),
                    new XElement(M + "inline", many ? this.FeedElement(group.Key, targets, baseUri, rest, false) : targets.Select(t => this.EntryElement(t, baseUri, rest, false)).FirstOrDefault())));
            }

            if (entry.TypeName != null)
            {
                element.Add(new XElement(Atom + "category", new XAttribute("term", entry.TypeName), new XAttribute("scheme", Scheme)));
            }

            element.Add(new XElement(
                Atom + "content",
                new XAttribute("type", "application/xml"),
                new XElement(M + "properties", entry.Properties.Select(p => new XElement(
                    D + p.Name,
                    p.Type == "Edm.String" ? null : new XAttribute(M + "type", p.Type),
                    p.Value == null ? new XAttribute(M + "null", "true") : null,
                    p.Value)))));
            return root ? AddNamespaces(element, baseUri) : element;
        }

        private static XElement AddNamespaces(XElement element, string baseUri)
        {
            element.Add(new XAttribute(XNamespace.Xml + "base", baseUri), new XAttribute(XNamespace.Xmlns + "d", D), new XAttribute(XNamespace.Xmlns + "m", M));
            return element;
        }

        private static void Respond(HttpListenerResponse response, int status, string contentType, XDocument body)
        {
            response.StatusCode = status;
            response.AddHeader("DataServiceVersion", "1.0;");
            if (body != null)
            {
                byte[] bytes = new UTF8Encoding(false).GetBytes(body.Declaration + body.ToString(SaveOptions.DisableFormatting));
                response.ContentType = contentType + ";charset=utf-8";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }

            response.Close();
        }
    }
}
