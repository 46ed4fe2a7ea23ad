// Stand-in for the licence server, which can't be had here: a small HTTP server on this machine
// that answers every request with a refusal of the item it names, in the JSON that the program
// reads into AppLicense.
// Start: mono license-server.exe [prefix], the prefix by default http://127.0.0.1:8317/ as in the
// program's config file.
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace LicenseServerStandIn
{
    public class LicenseServer : IDisposable
    {
        /// <summary>
        /// A refusal of the licence asked about: every field is that of a refusal but the item name,
        /// which is the one the request gave (empty when it gave none).
        /// </summary>
        static string refusal(string itemName)
        {
            return "{\"success\":\"false\",\"license\":\"invalid\",\"item_name\":\"" + HttpUtility.JavaScriptStringEncode(itemName ?? "") + "\",\"expires\":\"\",\"payment_id\":\"\","
                + "\"customer_name\":\"\",\"customer_email\":\"\",\"license_limit\":\"0\",\"site_count\":\"0\",\"activations_left\":\"0\"}";
        }

        readonly HttpListener listener = new HttpListener();

        public LicenseServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            listener.BeginGetContext(answer, null);
        }

        void answer(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(answer, null);
            }
            catch (Exception)
            {
                return; // stopped
            }
            byte[] body = Encoding.UTF8.GetBytes(refusal(context.Request.QueryString["item_name"]));
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }

        static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8317/";
            using (new LicenseServer(prefix))
            {
                Console.WriteLine("licence server stand-in refusing every licence at " + prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
