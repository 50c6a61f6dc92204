// Stands in for Katana's Microsoft.Owin context types: OwinContext, OwinRequest, OwinResponse,
// OwinMiddleware, PathString, QueryString, header and form collections, all read and written
// through the OWIN environment dictionary (owin.* keys), as the OWIN specification lays out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Owin.Security;

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        IOwinRequest Request { get; }
        IOwinResponse Response { get; }
        IAuthenticationManager Authentication { get; }
        IDictionary<string, object> Environment { get; }
        T Get<T>(string key);
        IOwinContext Set<T>(string key, T value);
    }

    public class OwinContext : IOwinContext
    {
        public OwinContext() : this(new Dictionary<string, object>(StringComparer.Ordinal))
        {
            // Katana's parameterless context also sets the request and response bodies to
            // Stream.Null. Here they stay unset, so either Body reads as null.
            Environment["owin.RequestHeaders"] = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            Environment["owin.ResponseHeaders"] = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        }

        public OwinContext(IDictionary<string, object> environment)
        {
            Environment = environment ?? throw new ArgumentNullException("environment");
            Request = new OwinRequest(environment);
            Response = new OwinResponse(environment);
        }

        public IDictionary<string, object> Environment { get; private set; }
        public IOwinRequest Request { get; private set; }
        public IOwinResponse Response { get; private set; }
        public IAuthenticationManager Authentication { get { return new AuthenticationManager(this); } }

        public T Get<T>(string key)
        {
            object value;
            return Environment.TryGetValue(key, out value) && value is T ? (T)value : default(T);
        }

        public IOwinContext Set<T>(string key, T value)
        {
            Environment[key] = value;
            return this;
        }
    }

    /// <summary>
    /// Only part of Katana's request interface is here. Members such as Cookies, Accept, Query,
    /// LocalIpAddress and LocalPort are absent.
    /// </summary>
    public interface IOwinRequest
    {
        IDictionary<string, object> Environment { get; }
        IOwinContext Context { get; }
        string Method { get; set; }
        string Scheme { get; set; }
        bool IsSecure { get; }
        string Host { get; }
        PathString PathBase { get; set; }
        PathString Path { get; set; }
        QueryString QueryString { get; set; }
        Uri Uri { get; }
        IHeaderDictionary Headers { get; }
        string ContentType { get; }
        Stream Body { get; set; }
        IPrincipal User { get; set; }
        string RemoteIpAddress { get; }
        CancellationToken CallCancelled { get; }
        T Get<T>(string key);
        IOwinRequest Set<T>(string key, T value);
        Task<IFormCollection> ReadFormAsync();
    }

    public class OwinRequest : IOwinRequest
    {
        private const string FormKey = "Microsoft.Owin.Form#collection";

        public OwinRequest(IDictionary<string, object> environment) { Environment = environment; }

        public IDictionary<string, object> Environment { get; private set; }
        public IOwinContext Context { get { return new OwinContext(Environment); } }
        public string Method { get { return Get<string>("owin.RequestMethod"); } set { Set("owin.RequestMethod", value); } }
        public string Scheme { get { return Get<string>("owin.RequestScheme"); } set { Set("owin.RequestScheme", value); } }
        public bool IsSecure { get { return string.Equals(Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase); } }
        /// <summary>
        /// Katana returns a HostString and, when there is no Host header, builds it from the
        /// server's local address and port. Here a missing header gives null.
        /// </summary>
        public string Host { get { return Headers.Get("Host"); } }
        public PathString PathBase { get { return new PathString(Get<string>("owin.RequestPathBase")); } set { Set("owin.RequestPathBase", value.Value); } }
        public PathString Path { get { return new PathString(Get<string>("owin.RequestPath")); } set { Set("owin.RequestPath", value.Value); } }
        public QueryString QueryString { get { return new QueryString(Get<string>("owin.RequestQueryString")); } set { Set("owin.RequestQueryString", value.Value); } }
        public IHeaderDictionary Headers { get { return new HeaderDictionary(Get<IDictionary<string, string[]>>("owin.RequestHeaders")); } }
        public string ContentType { get { return Headers.Get("Content-Type"); } }
        public Stream Body { get { return Get<Stream>("owin.RequestBody"); } set { Set("owin.RequestBody", value); } }
        public IPrincipal User { get { return Get<IPrincipal>("server.User"); } set { Set("server.User", value); } }
        public string RemoteIpAddress { get { return Get<string>("server.RemoteIpAddress"); } }
        public CancellationToken CallCancelled { get { return Get<CancellationToken>("owin.CallCancelled"); } }

        public Uri Uri
        {
            get
            {
                var query = QueryString.HasValue ? "?" + QueryString.Value : "";
                return new Uri(Scheme + "://" + Host + PathBase.ToUriComponent() + Path.ToUriComponent() + query);
            }
        }

        public T Get<T>(string key)
        {
            object value;
            return Environment.TryGetValue(key, out value) && value is T ? (T)value : default(T);
        }

        public IOwinRequest Set<T>(string key, T value)
        {
            Environment[key] = value;
            return this;
        }

        /// <summary>
        /// Reads an url-encoded body once; the body is replaced by a buffered copy so that later
        /// readers still see it.
        /// </summary>
        public async Task<IFormCollection> ReadFormAsync()
        {
            var form = Get<IFormCollection>(FormKey);
            if (form != null) return form;
            // Katana reads the body through a StreamReader and leaves it consumed. This stub
            // instead swaps in a buffered copy, so code that reads Body after the form sees the
            // same bytes here but would not in Katana.
            var buffer = new MemoryStream();
            if (Body != null) await Body.CopyToAsync(buffer);
            buffer.Position = 0;
            Body = buffer;
            var text = Encoding.UTF8.GetString(buffer.ToArray());
            form = new FormCollection(ParseUrlEncoded(text));
            Set(FormKey, form);
            return form;
        }

        internal static IDictionary<string, string[]> ParseUrlEncoded(string text)
        {
            var values = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in (text ?? "").Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                var key = Decode(eq < 0 ? pair : pair.Substring(0, eq));
                var value = eq < 0 ? "" : Decode(pair.Substring(eq + 1));
                List<string> list;
                if (!values.TryGetValue(key, out list)) values[key] = list = new List<string>();
                list.Add(value);
            }
            return values.ToDictionary(x => x.Key, x => x.Value.ToArray(), StringComparer.OrdinalIgnoreCase);
        }

        private static string Decode(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
    }

    /// <summary>
    /// Only part of Katana's response interface is here. Members such as Cookies, ETag, Expires and
    /// the WriteAsync overloads that take a CancellationToken are absent.
    /// </summary>
    public interface IOwinResponse
    {
        IDictionary<string, object> Environment { get; }
        IOwinContext Context { get; }
        int StatusCode { get; set; }
        string ReasonPhrase { get; set; }
        IHeaderDictionary Headers { get; }
        string ContentType { get; set; }
        long? ContentLength { get; set; }
        Stream Body { get; set; }
        void OnSendingHeaders(Action<object> callback, object state);
        void Redirect(string location);
        void Write(string text);
        Task WriteAsync(string text);
        Task WriteAsync(byte[] data);
    }

    public class OwinResponse : IOwinResponse
    {
        public OwinResponse(IDictionary<string, object> environment) { Environment = environment; }

        public IDictionary<string, object> Environment { get; private set; }
        public IOwinContext Context { get { return new OwinContext(Environment); } }

        public int StatusCode
        {
            get { object v; return Environment.TryGetValue("owin.ResponseStatusCode", out v) && v is int ? (int)v : 200; }
            set { Environment["owin.ResponseStatusCode"] = value; }
        }

        public string ReasonPhrase { get { return Get<string>("owin.ResponseReasonPhrase"); } set { Environment["owin.ResponseReasonPhrase"] = value; } }
        public IHeaderDictionary Headers { get { return new HeaderDictionary(Get<IDictionary<string, string[]>>("owin.ResponseHeaders")); } }
        public string ContentType { get { return Headers.Get("Content-Type"); } set { Headers.Set("Content-Type", value); } }

        public long? ContentLength
        {
            get { long v; return long.TryParse(Headers.Get("Content-Length"), NumberStyles.None, CultureInfo.InvariantCulture, out v) ? v : (long?)null; }
            set { if (value.HasValue) Headers.Set("Content-Length", value.Value.ToString(CultureInfo.InvariantCulture)); else Headers.Remove("Content-Length"); }
        }

        public Stream Body { get { return Get<Stream>("owin.ResponseBody"); } set { Environment["owin.ResponseBody"] = value; } }

        public void OnSendingHeaders(Action<object> callback, object state)
        {
            var register = Get<Action<Action<object>, object>>("server.OnSendingHeaders");
            if (register == null) throw new NotSupportedException("The host does not support OnSendingHeaders.");
            register(callback, state);
        }

        public void Redirect(string location)
        {
            StatusCode = 302;
            Headers.Set("Location", location);
        }

        public void Write(string text)
        {
            var data = Encoding.UTF8.GetBytes(text);
            Body.Write(data, 0, data.Length);
        }

        public Task WriteAsync(string text) { return WriteAsync(Encoding.UTF8.GetBytes(text)); }
        public Task WriteAsync(byte[] data) { return Body.WriteAsync(data, 0, data.Length); }

        private T Get<T>(string key)
        {
            object value;
            return Environment.TryGetValue(key, out value) && value is T ? (T)value : default(T);
        }
    }

    public abstract class OwinMiddleware
    {
        protected OwinMiddleware(OwinMiddleware next) { Next = next; }
        protected OwinMiddleware Next { get; set; }
        public abstract Task Invoke(IOwinContext context);
    }

    /// <summary>Request path (unescaped), compared case-insensitively as OWIN paths are.</summary>
    public struct PathString : IEquatable<PathString>
    {
        public static readonly PathString Empty = new PathString(string.Empty);
        private readonly string _value;

        public PathString(string value)
        {
            if (!string.IsNullOrEmpty(value) && value[0] != '/') throw new ArgumentException("The path must start with '/'.", "value");
            _value = value;
        }

        public string Value { get { return _value; } }
        public bool HasValue { get { return !string.IsNullOrEmpty(_value); } }

        public string ToUriComponent()
        {
            return HasValue ? string.Join("/", _value.Split('/').Select(Uri.EscapeDataString)) : string.Empty;
        }

        public bool StartsWithSegments(PathString other)
        {
            var value = Value ?? "";
            var prefix = other.Value ?? "";
            return value.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && (value.Length == prefix.Length || value[prefix.Length] == '/');
        }

        public PathString Add(PathString other) { return new PathString(Value + other.Value); }
        public bool Equals(PathString other) { return string.Equals(Value ?? "", other.Value ?? "", StringComparison.OrdinalIgnoreCase); }
        public override bool Equals(object obj) { return obj is PathString && Equals((PathString)obj); }
        public override int GetHashCode() { return (Value ?? "").ToUpperInvariant().GetHashCode(); }
        public override string ToString() { return ToUriComponent(); }
        public static bool operator ==(PathString left, PathString right) { return left.Equals(right); }
        public static bool operator !=(PathString left, PathString right) { return !left.Equals(right); }
    }

    /// <summary>The query string as it came, escaped, without its leading '?'.</summary>
    public struct QueryString
    {
        private readonly string _value;
        public QueryString(string value) { _value = value; }
        public string Value { get { return _value; } }
        public bool HasValue { get { return !string.IsNullOrEmpty(_value); } }
        public override string ToString() { return HasValue ? "?" + _value : ""; }
    }

    public interface IReadableStringCollection : IEnumerable<KeyValuePair<string, string[]>>
    {
        string this[string key] { get; }
        string Get(string key);
        IList<string> GetValues(string key);
    }

    public class ReadableStringCollection : IReadableStringCollection
    {
        public ReadableStringCollection(IDictionary<string, string[]> store) { Store = store; }
        protected IDictionary<string, string[]> Store { get; private set; }
        public string this[string key] { get { return Get(key); } }

        public string Get(string key)
        {
            var values = GetValues(key);
            return values == null ? null : string.Join(",", values);
        }

        public IList<string> GetValues(string key)
        {
            string[] values;
            return Store.TryGetValue(key, out values) ? values : null;
        }

        public IEnumerator<KeyValuePair<string, string[]>> GetEnumerator() { return Store.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public interface IFormCollection : IReadableStringCollection { }

    public class FormCollection : ReadableStringCollection, IFormCollection
    {
        public FormCollection(IDictionary<string, string[]> store) : base(store) { }
    }

    /// <summary>
    /// Katana's header dictionary also offers GetCommaSeparatedValues, AppendValues,
    /// AppendCommaSeparatedValues, SetValues and SetCommaSeparatedValues. None of them exist in
    /// this stub.
    /// </summary>
    public interface IHeaderDictionary : IReadableStringCollection, IDictionary<string, string[]>
    {
        new string this[string key] { get; set; }
        void Append(string key, string value);
        void Set(string key, string value);
    }

    public class HeaderDictionary : ReadableStringCollection, IHeaderDictionary
    {
        public HeaderDictionary(IDictionary<string, string[]> store) : base(store) { }

        public string this[string key] { get { return Get(key); } set { Set(key, value); } }
        string[] IDictionary<string, string[]>.this[string key] { get { return Store[key]; } set { Store[key] = value; } }
        public void Set(string key, string value) { if (value == null) Store.Remove(key); else Store[key] = new[] { value }; }

        public void Append(string key, string value)
        {
            string[] values;
            Store[key] = Store.TryGetValue(key, out values) ? values.Concat(new[] { value }).ToArray() : new[] { value };
        }

        public ICollection<string> Keys { get { return Store.Keys; } }
        public ICollection<string[]> Values { get { return Store.Values; } }
        public int Count { get { return Store.Count; } }
        public bool IsReadOnly { get { return Store.IsReadOnly; } }
        public void Add(string key, string[] value) { Store.Add(key, value); }
        public bool ContainsKey(string key) { return Store.ContainsKey(key); }
        public bool Remove(string key) { return Store.Remove(key); }
        public bool TryGetValue(string key, out string[] value) { return Store.TryGetValue(key, out value); }
        public void Add(KeyValuePair<string, string[]> item) { Store.Add(item); }
        public void Clear() { Store.Clear(); }
        public bool Contains(KeyValuePair<string, string[]> item) { return Store.Contains(item); }
        public void CopyTo(KeyValuePair<string, string[]>[] array, int arrayIndex) { Store.CopyTo(array, arrayIndex); }
        public bool Remove(KeyValuePair<string, string[]> item) { return Store.Remove(item); }
    }
}
