/*
 * Builds an AppCode from appcode.json at the web application root, or an empty one when the file
 * is missing or deserializes to null. It resolves the path through HttpContext.Current, so it
 * needs an active request.
 */
using FENNOLIN.Entity.AppCodes;
using Newtonsoft.Json;
using System.IO;
using System.Web;

namespace FENNOLIN.SL.Extension
{
    public class AppCodeExtension
    {
        public static AppCode Load()
        {
            AppCode app = new AppCode();

            string path = HttpContext.Current.Server.MapPath("~\\appcode.json");
            if (File.Exists(path))
            {
                using (StreamReader reader = new StreamReader(path))
                {
                    app = JsonConvert.DeserializeObject<AppCode>(reader.ReadToEnd()) ?? new AppCode();
                }
            }

            // These fallbacks mean the returned User, Admin and Message are never null, whatever
            // the file held.
            app.User = app.User ?? new UserAppCode();
            app.Admin = app.Admin ?? new AdminAppCode();
            app.Message = app.Message ?? new MessageAppCode();

            return app;
        }
    }
}
