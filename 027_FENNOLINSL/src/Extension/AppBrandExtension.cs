/*
 * Loads branding settings from appbrand.json in the application base directory into the static
 * Swagger and Help properties. Load has Json.NET fill an instance, whose instance properties take
 * the "swagger_doc" and "help" objects, and then copies them into the statics. Load has to run
 * before anything reads Swagger or Help, because both are null until it does. When the file is
 * absent, only Swagger gets built-in values.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace FENNOLIN.SL.Extension
{
    public class AppBrandExtension
    {
        public class SwaggerDoc
        {
            [JsonProperty("company")]
            public string Company { get; set; }

            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("url")]
            public string Url { get; set; }
        }

        public class HelpInfo
        {
            [JsonProperty("company")]
            public string Company { get; set; }

            [JsonProperty("supportemail")]
            public string SupportEmail { get; set; }

            [JsonProperty("supporturl")]
            public string SupportUrl { get; set; }
        }

        /// <summary>
        /// This is the target for deserialization, and Load copies it into the static Swagger. If
        /// the JSON has no "swagger_doc" key it stays null, and so does Swagger.
        /// </summary>
        [JsonProperty("swagger_doc")]
        public SwaggerDoc SwaggerInternal { get; set; } 

        public static SwaggerDoc Swagger { get; private set; }

        [JsonProperty("help")]
        public HelpInfo HelpInternal { get; set; } = new HelpInfo();
        public static HelpInfo Help { get; private set; }

        public static void Load()
        {
            string _file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appbrand.json");
            if (File.Exists(_file))
            {
                using (StreamReader _reader = new StreamReader(_file))
                {
                    var _appbrand = JsonConvert.DeserializeObject<AppBrandExtension>(_reader.ReadToEnd());
                    Swagger = _appbrand.SwaggerInternal;
                    Help = _appbrand.HelpInternal;
                }
            }
            else
            {
                // Only Swagger is assigned on this path. Help keeps its previous value, which is
                // null if Load has not read a file before.
                Swagger = new SwaggerDoc
                {
                    Company = "ExampleCo",
                    Email = "dev@vendor.example",
                    Url = "https://www.vendor.example"
                };
            }
        }
    }
}
