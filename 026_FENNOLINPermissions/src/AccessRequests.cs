/*
 * Reads a JSON list of access requests from the web application's root when the shared instance is
 * first built, and exposes the parsed id/section/view entries. The file is read once per instance,
 * so later edits to it aren't seen. Building the instance needs a live HttpContext to map the
 * path.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace FENNOLIN.Permissions
{
    public class AccessRequests
    {
        #region Attribute

        private static AccessRequests _instance;

        #endregion

        #region Constructors

        // Memastikan kelas ini menjadi Singleton
        private AccessRequests()
        {
            LoadPermissionUrl();
        }

        #endregion

        #region Properties

        public static AccessRequests Instance => _instance ?? (_instance = new AccessRequests());

        /// <summary>
        /// Stays null if the JSON file does not exist.
        /// </summary>
        public IEnumerable<Request> Requests { get; private set; }

        #endregion

        #region Private Method

        private void LoadPermissionUrl()
        {
            // HttpContext.Current is null outside a request, so the first use of Instance must
            // come while handling one.
            var filePath = HttpContext.Current.Server.MapPath(@"~\applicationAccessRequests.json");

            if (File.Exists(filePath))
                using (var r = new StreamReader(filePath))
                {
                    var jsonStr = r.ReadToEnd();
                    // The JSON must be an object whose top-level "requests" array holds the
                    // entries.
                    var accessUrl = JsonConvert.DeserializeObject<AccessUrl>(jsonStr);
                    Requests = accessUrl.Requests;
                }
        }

        #endregion

        public class AccessUrl
        {
            [JsonProperty("requests")]
            public IEnumerable<Request> Requests { get; set; }
        }


        public class Request
        {
            [JsonProperty("id")]
            public string Id { get; set; }

            [JsonProperty("section")]
            public string Section { get; set; }

            [JsonProperty("view")]
            public string View { get; set; }
        }
    }
}
