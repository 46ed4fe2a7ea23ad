/*
 * Sends a licence name and key to a server as query-string parameters and reads the JSON reply
 * into AppLicense with the data-contract serializer. Both contracts hold the same ten string
 * fields, named after the reply's JSON keys.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace BubbleExpert
{
    [DataContract()]
    public class AppLicense
    {
        [DataMember()]
        public string success;

        [DataMember()]
        public string license;

        [DataMember()]
        public string item_name;

        [DataMember()]
        public string expires;

        [DataMember()]
        public string payment_id;

        [DataMember()]
        public string customer_name;

        [DataMember()]
        public string customer_email;

        [DataMember()]
        public string license_limit;

        [DataMember()]
        public string site_count;

        [DataMember()]
        public string activations_left;
    }



    [DataContract()]
    public class AppLicenseActivateResponse
    {
        [DataMember()]
        public string success;

        [DataMember()]
        public string license_limit;

        [DataMember()]
        public string site_count;

        [DataMember()]
        public string expires;

        [DataMember()]
        public string activations_left;

        [DataMember()]
        public string license;

        [DataMember()]
        public string item_name;

        [DataMember()]
        public string payment_id;

        [DataMember()]
        public string customer_name;

        [DataMember()]
        public string customer_email;
    }

    /// <summary>
    /// Asks the licence server about a licence and reads its JSON reply into AppLicense.
    /// </summary>
    public static class AppLicenseJsonHandler
    {
        /// <summary>
        /// serverUrl must not already hold a query string, since a "?" is appended; network and
        /// HTTP failures surface as exceptions from DownloadData.
        /// </summary>
        public static AppLicense CheckLicense(string serverUrl, string licenseName, string licenseKey)
        {
            // Escaping keeps reserved characters inside a value: a key "a&b" is sent as "a%26b"
            // rather than starting a new parameter.
            string url = serverUrl + "?item_name=" + Uri.EscapeDataString(licenseName) + "&license=" + Uri.EscapeDataString(licenseKey);
            using (WebClient client = new WebClient())
            using (MemoryStream reply = new MemoryStream(client.DownloadData(url)))
            {
                // A reply that isn't JSON fitting AppLicense makes ReadObject throw; keys absent
                // from the reply leave their fields null.
                return (AppLicense)new DataContractJsonSerializer(typeof(AppLicense)).ReadObject(reply);
            }
        }
    }
}
