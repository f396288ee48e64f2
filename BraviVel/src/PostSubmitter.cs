/*
 * Builds a URL-encoded body from every value of every key in PostItems and sends it with
 * HttpWebRequest to the URL given at construction. It then reads the whole reply as text. A key
 * with several values yields one pair per value.
 */
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace BraviVel
{
    /// <summary>
    /// Posts name/value pairs as an application/x-www-form-urlencoded form.
    /// </summary>
    public class PostSubmitter
    {
        private string url;
        public NameValueCollection PostItems = new NameValueCollection();

        public PostSubmitter(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// Returns the reply's text; a failed request throws.
        /// </summary>
        public string Post()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string name in this.PostItems.AllKeys)
            {
                foreach (string value in this.PostItems.GetValues(name))
                {
                    // The ampersand goes before every pair but the first; e.g. a=1 together with b
                    // holding 2 and 3 gives a=1&b=2&b=3.
                    if (sb.Length != 0)
                    {
                        sb.Append('&');
                    }
                    sb.Append(HttpUtility.UrlEncode(name) + "=" + HttpUtility.UrlEncode(value));
                }
            }
            // UrlEncode escapes non-ASCII characters as percent sequences, so the ASCII bytes
            // carry the whole body.
            byte[] body = Encoding.ASCII.GetBytes(sb.ToString());

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(this.url);
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            req.ContentLength = body.Length;
            using (Stream stream = req.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (WebResponse resp = req.GetResponse())
            using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
