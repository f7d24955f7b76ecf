/*
 * Fetches textbook-version and knowledge-point data from a server and returns the raw response
 * text. The constructor chooses the test or production base address from StaticPara.saveFolder.
 * Each public getter appends its own path and query to that base. All of them go through
 * CreateGetHttpResponse, which sends a GET with a bearer token, a user agent built from
 * versionCtrl and a 10-second timeout. Any request failure reaches callers as an empty string, not
 * an exception.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace BuildPaper_PA1
{
    class HttpGetTopic
    {
        /// <summary>
        /// The constructor overwrites this initializer in both branches, so it only matters before
        /// the constructor body runs.
        /// </summary>
        string url = Properties.Settings.Default.TopicServer;
        public HttpGetTopic()
        {
            // StaticPara.saveFolder must be set before construction; if it is null, Contains
            // throws here.
            if (StaticPara.saveFolder.Contains("Alpha版") || StaticPara.saveFolder.Contains("OneDriveTemp"))
                url = Properties.Settings.Default.TopicServerTest;
            else
                url = Properties.Settings.Default.TopicServer;
        }
        public string GetPrimaryEdition(string versionCtrl, string toKen)
        {
            // Paths are appended straight onto the base address with no separator added, so the
            // configured setting decides whether a slash sits between them.
            string address = url+"qb/knowledge-points/versions";
            HttpWebResponse myResponse = CreateGetHttpResponse(address, 10000, versionCtrl, toKen);
            // A null response means the request failed in any way, including a timeout or an error
            // status, so the caller gets an empty string.
            if (myResponse == null) return "";
            Stream myResponseStream = myResponse.GetResponseStream();
            StreamReader myStreamReader = new StreamReader(myResponseStream);
            string retString = myStreamReader.ReadToEnd();
            return retString;
        }

        public string GetPrimKnP(string versionCtrl, string toKen, int subject,int book_version,int grade)
        {
            // Query values are the integers' decimal text: subject 2, book_version 1 and grade 7
            // give ...&subject_id=2&book_version=1&grade=7.
            string address=url+"/kpoints/list/p?category=1&subject_id="+subject+"&book_version="+book_version+"&grade="+grade;
            HttpWebResponse myResponse = CreateGetHttpResponse(address, 10000, versionCtrl, toKen);
            if (myResponse == null) return "";
            Stream myResponseStream = myResponse.GetResponseStream();
            StreamReader myStreamReader = new StreamReader(myResponseStream);
            string retString = myStreamReader.ReadToEnd();           
            return retString;
        }
        public string GetHighKnP(string versionCtrl, string toKen, int categ,int subject)
        {
            string address = url + "qb/knowledge-points/subjects/" + subject.ToString() + "/school-type/" + categ.ToString();
            HttpWebResponse myResponse = CreateGetHttpResponse(address, 10000, versionCtrl, toKen);
            if (myResponse == null) return "";
            Stream myResponseStream = myResponse.GetResponseStream();
            StreamReader myStreamReader = new StreamReader(myResponseStream);
            string retString = myStreamReader.ReadToEnd();
            return retString;
        }
        public string GetKnP(string versionCtrl, string toKen, int categ, int subject,int bookid)
        {
            string address = url + "qb/knowledge-points/subjects/" + subject.ToString() + "/school-type/" + categ.ToString() ;
            HttpWebResponse myResponse = CreateGetHttpResponse(address, 10000, versionCtrl, toKen);
            if (myResponse == null) return "";
            Stream myResponseStream = myResponse.GetResponseStream();
            StreamReader myStreamReader = new StreamReader(myResponseStream);
            string retString = myStreamReader.ReadToEnd();
            myResponse.Close(); // the connection goes back to the pool only once the response is closed
            return retString;

        }

        private HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, string strAuthorization)
        {
            try
            {
                // Ensures a single scheme prefix: a token "abc" becomes "Bearer abc", while
                // "Bearer abc" is left unchanged. A null token throws here and, like every
                // exception in this block, becomes a null return.
                strAuthorization = strAuthorization.StartsWith("Bearer ") ? strAuthorization : "Bearer " + strAuthorization;

                if (string.IsNullOrEmpty(url))
                    throw new ArgumentNullException("url");

                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.UserAgent = "i3rxhwpc/" + userAgent;
                request.Headers.Add("Authorization", strAuthorization);
                request.Method = "GET";

                if (timeout.HasValue)
                    request.Timeout = timeout.Value;

                // GetResponse throws WebException for non-success status codes and timeouts, and
                // the catch below turns that into null.
                return request.GetResponse() as HttpWebResponse;
            }
            catch(Exception)
            {
                return null;
            }
        }

    }
}
