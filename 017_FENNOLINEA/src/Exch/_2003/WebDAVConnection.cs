/*
 * Sends HTTP requests, WebDAV-style by their methods and XML replies, to an Exchange server and
 * returns each reply either loaded into an XmlDocument or as an open response stream. The
 * connection holds the server, domain, user name and password. When FBAEnabled is set, DoRequest
 * and GetStream first post these to the OWA auth endpoint and keep the returned cookies. From then
 * on GetRequest sends those cookies instead of Negotiate/Basic credentials. GetResponse writes a
 * UTF-8 body when a query is given; otherwise the request is sent without one.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace FENNOLIN.EA.Exch._2003
{
    public class WebDAVConnection
    {
        private string _Domain = string.Empty;
        public string Domain
        {
            get { return _Domain; }
            set { _Domain = value;}
        }

        private string _Server = string.Empty;
        public string Server
        {
            get { return _Server; }
            set { _Server = value;}
        }

        private bool _FBAEnabled = false;
        public bool FBAEnabled
        {
            get { return _FBAEnabled; }
            set { _FBAEnabled = value;}
        }

        private string _UserName = string.Empty;
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value;}
        }

        private string _Password = string.Empty;
        private string Password
        {
            get { return _Password; }
            set { _Password = value;}
        }

        /// <summary>
        /// Null until a form-based login succeeds. Once set, it is never cleared, and every later
        /// request uses cookies rather than credentials.
        /// </summary>
        private CookieCollection _Cookies;        

		public WebDAVConnection(string server, string domain, string username, string password, bool fbaEnabled) 
		{
			_Server = server;

			// Drops a trailing "Exchange" path segment, matched without regard to case.
			// "server/Exchange/" becomes "server", because the substring stops one character
			// before the last "EXCHANGE".
			if (_Server.Trim().ToUpperInvariant().Trim('/').EndsWith("EXCHANGE"))
				_Server = _Server.Substring(0, _Server.ToUpper().LastIndexOf("EXCHANGE") - 1);

			_Domain = domain;
			_UserName = username;
			_Password = password;            
			_FBAEnabled = fbaEnabled;
		}
        
		private HttpWebRequest GetRequest(string uri, string method, string contentType)
		{
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(uri));

				// The cookie branch and the credential branch exclude each other.
				if (_Cookies != null)
				{
					request.CookieContainer = new CookieContainer();
					request.CookieContainer.Add(new Uri(uri), _Cookies);
				}
				else
				{
					CredentialCache creds = new CredentialCache();
					creds.Add(new Uri(uri), "Negotiate", new NetworkCredential(UserName, Password, Domain));
					creds.Add(new Uri(uri), "Basic", new NetworkCredential(UserName, Password, Domain));
					request.Credentials = creds;
				}
    
				request.Method = method;
				request.ContentType = contentType;
				request.ProtocolVersion = HttpVersion.Version11;
				request.KeepAlive = false;
    
				if (method == "GET")
					request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.1.4322)";

				return request;
			}
			catch(Exception ex)
			{
				throw ex;
			}            
		}

        private HttpWebResponse GetResponse(HttpWebRequest request, string encodedStr)
        {
            try
            {
				// ContentLength must be set before GetRequestStream is called, so the body is
				// encoded first to learn its byte count.
				byte[] bytes = Encoding.UTF8.GetBytes(encodedStr);
				request.ContentLength = bytes.Length;

				Stream reqStream = request.GetRequestStream();
				reqStream.Write(bytes, 0, bytes.Length);
				reqStream.Close();

				return (HttpWebResponse)request.GetResponse();
            }
            catch (Exception ex)
            {
                throw ex;   
            }
        }

        private void DoFormBasedAuthentication()
        {
			HttpWebRequest formattedRequest;
			HttpWebResponse formattedResponse = null;
			string formattedUri;
			// Finds the first "/" after the scheme's "//", which is where the path starts. It is
			// -1 when the server has no path.
			int urlPostDomainIndex = Server.Trim().IndexOf("/", Server.Trim().IndexOf("//") + 2);

			// The auth DLL is addressed at the host root, with any path on Server cut off.
			formattedUri = String.Format("{0}/exchweb/bin/auth/owaauth.dll", urlPostDomainIndex == -1 ? Server.Trim() : Server.Trim().Substring(0, urlPostDomainIndex));

			try
			{
				formattedRequest = GetRequest(formattedUri, "POST", "application/x-www-form-urlencoded");
				// Replaces any cookie container GetRequest attached so the login's response
				// cookies are captured on a fresh container.
				formattedRequest.CookieContainer = new CookieContainer();
				formattedResponse = GetResponse(
					formattedRequest,
					String.Format(
						"destination={0}&username={1}\\{2}&password={3}",
						Uri.EscapeDataString(urlPostDomainIndex != -1 ? Server.Trim() : Server + "/"),
						Uri.EscapeDataString(Domain.Trim()),
						Uri.EscapeDataString(UserName.Trim()),
						Uri.EscapeDataString(Password.Trim())
					)
				);

				// A login that returns fewer than two cookies is treated as failed.
				if (formattedResponse.Cookies.Count < 2)
					throw new Exception("Failed to login to OWA. Be sure your domain\\username and password are correct.");

				_Cookies = formattedResponse.Cookies;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				if (formattedResponse != null)
					formattedResponse.Close();
			}
        }

		public XmlDocument DoRequest(string searchUri, string query, string method, string contentType)
		{
			XmlDocument response;
			HttpWebRequest formattedRequest;
			HttpWebResponse formattedResponse = null;

			try
			{
				response = new XmlDocument();

				// With FBA on, every call posts the login again and replaces the stored cookies.
				if (FBAEnabled)
				{
					DoFormBasedAuthentication();
				}

				formattedRequest = GetRequest(searchUri, method, contentType);

				if (!String.IsNullOrEmpty(query))
				{
					formattedResponse = GetResponse(formattedRequest, query);
				}
				else
				{
					formattedResponse = (HttpWebResponse)formattedRequest.GetResponse();
				}

				// Only a ContentLength of exactly 0 skips loading, leaving an empty document. An
				// unknown length (-1) is still parsed.
				if (formattedResponse.ContentLength != 0)
					response.Load(formattedResponse.GetResponseStream());

				return response;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				if (formattedResponse != null)
					formattedResponse.Close();
			}
		}

		public Stream GetStream(string searchUri, string query, string method, string contentType)
		{
			HttpWebRequest formattedRequest;
			HttpWebResponse formattedResponse = null;
			Stream responseStream = null;

			try
			{
				if (FBAEnabled)
				{
					DoFormBasedAuthentication();
				}

				formattedRequest = GetRequest(searchUri, method, contentType);

				if (!String.IsNullOrEmpty(query))
				{
					formattedResponse = GetResponse(formattedRequest, query);
				}
				else
				{
					formattedResponse = (HttpWebResponse)formattedRequest.GetResponse();
				}

				// A null return means the server sent a zero-length body.
				if (formattedResponse.ContentLength != 0)
					responseStream = formattedResponse.GetResponseStream();

				return responseStream;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				// When a stream is returned, the response is left open. The caller must close that
				// stream, and closing it releases the response.
				if (formattedResponse != null && responseStream == null)
					formattedResponse.Close();
			}
		}

        public void TestConnection()
        {
            try
            {
				// Sends an empty POST to the server root. Any failure, such as an authentication
				// error, surfaces as an exception.
				Stream response = GetStream(Server.Trim(), string.Empty, "POST", "text/xml");
				if (response != null)
					response.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
