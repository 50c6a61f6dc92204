// Stands in for Katana's Microsoft.Owin.Hosting.WebApp with the HttpListener host: each request is
// turned into an OWIN environment, run through the pipeline that the startup built, and the
// buffered response (status, headers, body) is written back. Disposing stops the listener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Owin.Builder;
using Owin;

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        public static IDisposable Start(string url, Action<IAppBuilder> startup)
        {
            if (url == null) throw new ArgumentNullException("url");
            var prefix = url.EndsWith("/") ? url : url + "/";
            var builder = new AppBuilder();
            // host.Addresses stays empty in this stub, whereas Katana fills it with the scheme,
            // host, port and path taken from the url.
            builder.Properties["host.Addresses"] = new List<IDictionary<string, object>>();
            builder.Properties["host.AppName"] = (Assembly.GetEntryAssembly() ?? typeof(WebApp).Assembly).GetName().Name;
            var disposing = new CancellationTokenSource();
            builder.Properties["host.OnAppDisposing"] = disposing.Token;
            startup(builder);
            var app = (Func<IDictionary<string, object>, Task>)builder.Build(typeof(Func<IDictionary<string, object>, Task>));
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            var server = new Server(listener, app, disposing);
            server.Run();
            return server;
        }

        private sealed class Server : IDisposable
        {
            private readonly HttpListener _listener;
            private readonly Func<IDictionary<string, object>, Task> _app;
            private readonly CancellationTokenSource _disposing;

            public Server(HttpListener listener, Func<IDictionary<string, object>, Task> app, CancellationTokenSource disposing)
            {
                _listener = listener;
                _app = app;
                _disposing = disposing;
            }

            public void Run()
            {
                var thread = new Thread(Accept) { IsBackground = true, Name = "OWIN HttpListener" };
                thread.Start();
            }

            private void Accept()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = _listener.GetContext(); }
                    catch (Exception) { if (!_listener.IsListening) return; continue; }
                    Task.Run(() => Serve(context));
                }
            }

            private async Task Serve(HttpListenerContext http)
            {
                var request = http.Request;
                var response = http.Response;
                try
                {
                    var env = new Dictionary<string, object>(StringComparer.Ordinal);
                    var requestHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                    foreach (string key in request.Headers.AllKeys) requestHeaders[key] = request.Headers.GetValues(key);
                    var responseHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                    // The whole response body is buffered in memory and sent only after the
                    // pipeline completes, while Katana's HttpListener host streams it to the
                    // client as the application writes.
                    var body = new MemoryStream();
                    var sendingHeaders = new List<Tuple<Action<object>, object>>();
                    var basePath = "/" + _listener.Prefixes.First().Split(new[] { '/' }, 4).ElementAtOrDefault(3);
                    basePath = basePath.TrimEnd('/');
                    var path = Uri.UnescapeDataString(request.Url.AbsolutePath);
                    env["owin.Version"] = "1.0";
                    env["owin.RequestMethod"] = request.HttpMethod;
                    env["owin.RequestScheme"] = request.Url.Scheme;
                    env["owin.RequestPathBase"] = basePath;
                    env["owin.RequestPath"] = path.Length > basePath.Length ? path.Substring(basePath.Length) : "/";
                    env["owin.RequestQueryString"] = request.Url.Query.TrimStart('?');
                    env["owin.RequestProtocol"] = "HTTP/" + request.ProtocolVersion;
                    env["owin.RequestHeaders"] = requestHeaders;
                    env["owin.RequestBody"] = request.HasEntityBody ? request.InputStream : Stream.Null;
                    env["owin.ResponseHeaders"] = responseHeaders;
                    env["owin.ResponseBody"] = body;
                    // owin.CallCancelled is the app-wide disposal token, so it is not cancelled
                    // when a single client disconnects, unlike Katana, where the token belongs to
                    // the request.
                    env["owin.CallCancelled"] = _disposing.Token;
                    env["server.RemoteIpAddress"] = request.RemoteEndPoint?.Address.ToString();
                    env["server.RemotePort"] = request.RemoteEndPoint?.Port.ToString();
                    env["server.LocalIpAddress"] = request.LocalEndPoint?.Address.ToString();
                    env["server.LocalPort"] = request.LocalEndPoint?.Port.ToString();
                    env["server.IsLocal"] = request.IsLocal;
                    env["server.OnSendingHeaders"] = new Action<Action<object>, object>((callback, state) => sendingHeaders.Add(Tuple.Create(callback, state)));

                    await _app(env);

                    // Sending-headers callbacks run only after the application has finished, not
                    // at the first write to the body as in Katana.
                    for (int i = sendingHeaders.Count - 1; i >= 0; i--) sendingHeaders[i].Item1(sendingHeaders[i].Item2);
                    object status;
                    response.StatusCode = env.TryGetValue("owin.ResponseStatusCode", out status) && status is int ? (int)status : 200;
                    object reason;
                    if (env.TryGetValue("owin.ResponseReasonPhrase", out reason) && reason is string) response.StatusDescription = (string)reason;
                    foreach (var header in responseHeaders)
                    {
                        // A Content-Length set by the application is dropped and replaced by the
                        // length of the buffered body.
                        if (string.Equals(header.Key, "Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
                        if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) { response.ContentType = header.Value.FirstOrDefault(); continue; }
                        foreach (var value in header.Value) response.Headers.Add(header.Key, value);
                    }
                    var bytes = body.ToArray();
                    response.ContentLength64 = bytes.Length;
                    if (bytes.Length > 0 && request.HttpMethod != "HEAD") await response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    try { response.StatusCode = 500; } catch (Exception) { }
                }
                finally
                {
                    try { response.Close(); } catch (Exception) { }
                }
            }

            public void Dispose()
            {
                _disposing.Cancel();
                _listener.Stop();
                _listener.Close();
            }
        }
    }
}
