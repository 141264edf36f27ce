/*
 * Talks to the remote goods service over HTTP and signs each request. The signature is made from
 * the current UTC time in round-trip format, appended to the app key, hashed with SHA-256 and
 * written as lowercase hex. It is sent together with that same time string, so the server can
 * recompute the hash. GetDangerousGoods fetches the goods list for a given last-update value. The
 * contact call posts a signed form as JSON and reports whether the server accepted it.
 */
using System.Threading.Tasks;
using System.Net.Http;
using System;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Text;
using BrareLix.Models;

namespace BrareLix
{
    public class DGService : IDangerousGoods
    {
        /// <summary>
        /// The base address is read from the DG_SERVICE_URL environment variable on each access and
        /// falls back to a built-in address when that variable is unset.
        /// </summary>
        private static string DGServiceBaseAddress => Environment.GetEnvironmentVariable("DG_SERVICE_URL") ?? "https://dangerousgoods.example/dangerousgoodsservice/";
        private const string DGServiceAllAPIPath = "API/DangerousGoods?";
        private const string DGServiceContactCYNENIX = "API/DangerousGoods/ContactCYNENIX";

        private const string WebAppKey = "YOUR_WEB_APP_KEY";

        public async Task<DangerousGoods> GetDangerousGoods(string lastUpdate)
        {
            // The "o" format gives the UTC time with seven fractional digits and a trailing Z;
            // this one string is both hashed and sent, so the two always match.
            string signedDateTime = DateTime.Now.ToUniversalTime().ToString("o");
            string signatureString = GetHashedSignature(signedDateTime);
            // If the request throws, times out, returns a non-success status or isn't JSON, this
            // freshly constructed object is returned, never null.
            DangerousGoods dangerousGoods = new DangerousGoods();

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    // A two-minute timeout allows for a large full download.
                    client.Timeout = TimeSpan.FromSeconds(120);
                    client.BaseAddress = new Uri(DGServiceBaseAddress);
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                    using (HttpResponseMessage response = await client.GetAsync(DGServiceAllAPIPath + "lastUpdated=" + lastUpdate + "&signature=" + signatureString + "&signedDate=" + signedDateTime))
                    {
                        // The body is parsed only when the status is a success and the declared
                        // media type is exactly application/json.
                        if (response.IsSuccessStatusCode && response.Content.Headers.ContentType.MediaType == "application/json")
                        {
                            string json = response.Content.ReadAsStringAsync().Result;
                            dangerousGoods = JsonConvert.DeserializeObject<DangerousGoods>(json);
                        }
                    }
                }
                catch (Exception ex)
                {
                }

                return dangerousGoods;
            }
        }

        public async Task<bool> ContactCYNENIX(ContactCYNENIX contactCYNENIX)
        {
            try
            {
                // These fields are set on the caller's own object, so the passed-in request is
                // changed by this call.
                contactCYNENIX.SignedDate = DateTime.Now.ToUniversalTime().ToString("o");
                contactCYNENIX.Signature = GetHashedSignature(contactCYNENIX.SignedDate);
                contactCYNENIX.MobileRequest = true;

                using (HttpClient client = new HttpClient())
                {
                    client.BaseAddress = new Uri(DGServiceBaseAddress);
                    var content = new StringContent(JsonConvert.SerializeObject(contactCYNENIX), Encoding.UTF8, "application/json");
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                    using (HttpResponseMessage response = await client.PostAsync(DGServiceContactCYNENIX, content))
                    {
                        // Only the status decides the result; the response body is not read.
                        return response.IsSuccessStatusCode;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public string GetHashedSignature(string signedDateTime)
        {
            string appKey = WebAppKey + signedDateTime;
            string hashText = string.Empty;

            try
            {
                var sha256 = PCLCrypto.WinRTCrypto.HashAlgorithmProvider.OpenAlgorithm(PCLCrypto.HashAlgorithm.Sha256);
                byte[] hash = sha256.HashData(System.Text.Encoding.UTF8.GetBytes(appKey));

                // Each byte becomes two lowercase hex digits, so a 32-byte SHA-256 hash gives 64
                // characters; byte 0x0A, for example, is written as 0a.
                foreach (byte x in hash)
                    hashText += String.Format("{0:x2}", x);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return hashText;
        }

    }
}
