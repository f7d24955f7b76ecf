/*
 * Uploads a local log file in two HTTP steps. getLoadPath asks a log server for an upload address
 * for a given uuid and returns the response body as text, or an empty string when the GET fails.
 * UpLoadingLog then PUTs the file's bytes to a URL the caller supplies. GET failures are caught in
 * RespLogHttpPath, which logs them and returns null. The caller must pass the address from the
 * first step into the second, because nothing stores it between calls.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace BuildPaper_PA1
{
    /// <summary>
    /// 上传log
    /// </summary>
    public class UploadLog : HttpBasicAccess
    {
        /// <summary>
        /// 发送url请求 获取阿里云桶的地址
        /// </summary>
        /// <param name="logPath">短期log日志</param>
        /// <param name="uuid">流水号</param>
        /// <returns></returns>
        public string getLoadPath(string logPath,string uuid,string toKen)
        {
            string addr = "";
            // If saveFolder contains either marker text, the test server setting is used;
            // otherwise the production setting is used. Both settings get "logossaddr?" appended
            // directly, so each must already end where the query path begins.
            if (StaticPara.saveFolder.Contains("Alpha版") || StaticPara.saveFolder.Contains("OneDriveTemp"))
            {
                addr = $"{Properties.Settings.Default.LogServerTest}logossaddr?";
            }
            else
            {
                addr = $"{Properties.Settings.Default.LogServer}logossaddr?";
            }
            string url = $"{addr}uuid={uuid}&tokenchar={StaticPara.token}";
            // The logged URL leaves out the token query parameter.
            ThisAddIn.log.WirteLog(MessageType.Pass, $"{addr}uuid={uuid}", MethodBase.GetCurrentMethod().Name);
            // The timeout is 10000 ms, which is 10 seconds.
            HttpWebResponse resp = RespLogHttpPath(url, 10000);
            if (resp==null)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "aaaanull", MethodBase.GetCurrentMethod().Name);
                // An empty string tells callers the request failed, so no exception escapes this
                // method.
                return "";
            }
            Stream jsonRes = resp.GetResponseStream();
            StreamReader transObject = new StreamReader(jsonRes);
            // The body is returned as raw text and is not parsed here.
            string jsonstr = transObject.ReadToEnd();
            resp.Close(); // the connection goes back to the pool only once the response is closed
            ThisAddIn.log.WirteLog(MessageType.Pass, "\n oss上传地址"+ jsonstr, MethodBase.GetCurrentMethod().Name);
            return jsonstr;
        }

        /// <summary>
        /// 发送get请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        private HttpWebResponse RespLogHttpPath(string url, int? timeout)
        {
            try
            {
                if (string.IsNullOrEmpty(url))
                {
                    // This is thrown inside the try, so an empty url is caught below and returned
                    // as null, the same as a network error.
                    throw new ArgumentNullException("url");
                }
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "GET";
                if (timeout != null)
                {
                    // When timeout is null, the default timeout of HttpWebRequest applies.
                    request.Timeout = (int)timeout;
                }
                return request.GetResponse() as HttpWebResponse;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, ex.ToString(),
                             MethodBase.GetCurrentMethod().Name);
                // GetResponse throws WebException for non-success HTTP statuses, so those also end
                // up here as null.
                return null;
            }

        }

        /// <summary>
        /// 上传log日志
        /// </summary>
        /// <param name="url">日志上传地址</param>
        /// <param name="logpath">log日志本地路径</param>
        /// <returns></returns>
        public bool UpLoadingLog(string url,string logpath, int? timeout = 10000)
        {
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            //构建HttpWebRequest对象
            request.ContentType = "application/octet-stream";
            request.Method = "PUT";
            request.Credentials = CredentialCache.DefaultCredentials;
            if (timeout != null)
            {
                request.Timeout = (int)timeout;
            }
            //构建CookieContainer 保存cookie信息
            CookieContainer cookies = new CookieContainer();
            request.CookieContainer = cookies;
            request.AllowAutoRedirect = true;
            // The file is opened read-only and held fully in memory, and ContentLength is set from
            // the buffer size before the request stream is opened.
            FileStream fs = new FileStream(logpath, FileMode.Open, FileAccess.Read);

            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, (int)fs.Length);
            request.ContentLength = buffer.Length;

            //HttpWebRequest对象的请求流,将需要上传的数据写到该流中
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(buffer, 0, buffer.Count());
            }

            fs.Close();

            //返回HttpWebRequest对象的响应内容
            HttpWebResponse resq = request.GetResponse() as HttpWebResponse;
            Stream stream1 = resq.GetResponseStream();
            var respStreamReader = new StreamReader(stream1, Encoding.UTF8);
            string resultRespString = respStreamReader.ReadToEnd();
            resq.Close();
            // Unlike getLoadPath, this method lets errors such as a missing file, a network
            // failure or a non-success status propagate as exceptions. It returns true whenever a
            // response arrives, and the body it reads is not checked.
            return true;
        }
    }
}
