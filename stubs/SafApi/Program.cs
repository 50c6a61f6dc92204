// Stands in for the billing service (safapi) behind 008's User/Billing pages: on a loopback address it
// answers a subscription's state as unpaid and a customer's invoices as none. It marks nothing paid.
using System;
using System.Net;
using System.Text;

namespace SafApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8090/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Billing service stand-in @ " + prefix);
            while (true)
            {
                var context = listener.GetContext();
                var parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                string body;
                if (parts.Length == 2 && parts[0] == "subscriptions")
                    body = "{\"id\":\"" + parts[1] + "\",\"status\":\"unpaid\",\"paid\":false}";
                else if (parts.Length == 3 && parts[0] == "customers" && parts[2] == "invoices")
                    body = "[]";
                else
                {
                    context.Response.StatusCode = 404;
                    body = "{}";
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                // The site's pages call it from the browser, from another port.
                context.Response.AddHeader("Access-Control-Allow-Origin", "*");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
