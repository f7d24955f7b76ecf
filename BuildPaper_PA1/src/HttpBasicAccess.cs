/*
 * Sends a local file to an HTTP endpoint and turns the reply into either a saved file or returned
 * text. ReqObj builds the request and attaches a bearer token from StaticPara for POST only.
 * Write2PutStream sets headers according to the ctl mode, writes the whole source file as the
 * body, and passes the request to GetResponse. GetResponse saves the body to pdfpath when ctl is
 * 0, returns the body text when ctl is 1 or 2, and on a 201 reply downloads a file from the URL
 * given in the body. Failures while sending or reading come back as strings in the return value
 * and the log rather than as exceptions; an empty string means success in the file-producing
 * paths.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Linq;

namespace BuildPaper_PA1
{
    /// <summary>
    /// Builds requests, uploads a whole file as the body, and reads the reply either into a file or
    /// as text. Errors come back as strings ending in "@ peltavan" rather than as exceptions.
    /// </summary>
    public class HttpBasicAccess
    {
        /// <summary>
        /// a请求<返回请求对象 />
        /// </summary>
        /// <param name="url">url节点</param>
        /// <param name="timeout">超时设置</param>
        /// <param name="method">请求方式：GET,PUT,POST</param>
        /// <returns>请求HttpWebRequest对象</returns>
        public HttpWebRequest ReqObj(string url,int? timeout,string method)
        {
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            // Keep-alive is turned off and HTTP/1.0 is used, so each call opens its own connection
            // instead of reusing one.
            request.KeepAlive = false;
            request.ProtocolVersion = HttpVersion.Version10;
            // Only POST requests carry the bearer token and the custom user agent; GET and PUT go
            // out without an Authorization header.
            if (method == "POST")
            {
                string authInfo = "Bearer " + StaticPara.token;
                // The log gets a masked placeholder, so the token value itself is not written to
                // the log by this line.
                ThisAddIn.log.WirteLog(MessageType.Pass, "Token == Bearer ***", System.Reflection.MethodBase.GetCurrentMethod().Name);
                request.UserAgent = "i3rxhwpc/1.6.6";
                request.Headers.Add("Authorization", authInfo);
            }
            ThisAddIn.log.WirteLog(MessageType.Pass, "创建request: " + url + "\t" + method, System.Reflection.MethodBase.GetCurrentMethod().Name);
            request.Method = method;
            // A null timeout leaves the framework's default request timeout in place.
            if (timeout != null)
            {
                request.Timeout = timeout.Value;
            }
            return request;
        }
        /// <summary>
        /// b将文件以byte方式写入PUT数据流<返回返回信息 />
        /// </summary>
        /// <param name="request">请求对象</param>
        /// <param name="srcfile">源文件</param>
        /// <param name="pdfpath">目标文件</param>
        /// <param name="ctl">执行类型</param>
        /// <returns></returns>
        public string Write2PutStream(HttpWebRequest request,string srcfile,string pdfpath,int ctl)
        {
            // Holds the text from GetResponse; it stays empty when the reply was saved to a file
            // or the download succeeded.
            string response="";
            try
            {
                // ctl must match the value later passed to GetResponse: 0 and 2 ask for a
                // gzip-decompressed reply, 1 marks the body as raw octet-stream, and any other
                // value adds no headers.
                if (ctl == 0)
                {
                    request.Accept = "text/plain,*/*;q=0.5";
                    request.Headers.Add("Accept-Encoding", "gzip, deflate, x-gzip, identity; q=0.9");
                    request.AutomaticDecompression = DecompressionMethods.GZip;
                }
                else if (ctl == 1)
                {
                    request.ContentType = "application/octet-stream";
                }
                else if (ctl == 2)
                {
                    request.Accept = "text/plain,*/*;q=0.5";
                    request.Headers.Add("Accept-Encoding", "gzip, deflate, x-gzip, identity; q=0.9");
                    request.AutomaticDecompression = DecompressionMethods.GZip;
                }
                // The whole source file is read into one in-memory buffer, so its length must fit
                // in an int-sized array.
                FileStream fs = new FileStream(srcfile, FileMode.Open, FileAccess.Read);
                byte[] bpicture = new byte[fs.Length];
                fs.Read(bpicture, 0, (int)fs.Length);

                // ContentLength is set before GetRequestStream, which HttpWebRequest requires for
                // a body that is not sent chunked.
                request.ContentLength = bpicture.Length;
                using (System.IO.Stream stream = request.GetRequestStream())
                {
                    stream.Write(bpicture, 0, bpicture.Count());
                }
                // The using block has already closed the request stream, completing the upload,
                // before the reply is requested.
                response = GetResponse(request,pdfpath,ctl);
                // In file mode a non-empty string from GetResponse means the save or download
                // failed, so it is logged here and still returned to the caller.
                if (ctl == 0 && response != "")
                {
                    ThisAddIn.log.WirteLog(MessageType.Pass, "将文件以byte方式写入PUT数据流，获取响应出错：" + response, System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
                fs.Close();
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "Write2PutStream上传出错：" + ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Any exception during reading or uploading yields this fixed marker string
                // instead of propagating.
                return "exception @ peltavan";
            }
            return response;
        }
        /// <summary>
        /// c请求响应<返回响应是否成功 />
        /// </summary>
        /// <param name="request">请求对象</param>
        /// <param name="pdfpath">目标文件</param>
        /// <param name="ctl">执行类型</param>
        /// <returns></returns>
        public string GetResponse(HttpWebRequest request, string pdfpath, int ctl)
        {
            try
            {
                string response = "";
                // HttpWebRequest.GetResponse throws a WebException for 4xx and 5xx replies, so
                // those end in the catch block; only non-error codes reach the checks below.
                HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse();
                if (webResponse.StatusCode != HttpStatusCode.OK)
                {
                    // A 201 reply is treated as carrying a download URL as its body text; the file
                    // at that URL is fetched into pdfpath regardless of ctl, and an empty string
                    // is returned.
                    if (webResponse.StatusCode == HttpStatusCode.Created)   //201==Created，按返回地址下载文件
                    {
                        if (File.Exists(pdfpath))
                        {
                            File.Delete(pdfpath);
                        }
                        WebClient webClient = new WebClient();
                        System.IO.Stream responseStreamFormUrl = webResponse.GetResponseStream();
                        StreamReader readerFormUrl = new StreamReader(responseStreamFormUrl);
                        string urlString = readerFormUrl.ReadToEnd();
                        readerFormUrl.Close();
                        // The first response is closed before the second request starts, releasing
                        // its connection.
                        webResponse.Close();
                        ThisAddIn.log.WirteLog(MessageType.Pass, "地址 : " + urlString, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        webClient.DownloadFile(urlString, pdfpath);
                        webClient.Dispose();
                        return "";
                    }
                    else
                    {
                        // Any other non-error status, such as 202 or 204, becomes a failure string
                        // with the status name, e.g. "Response code = Accepted. Failed to
                        // convert."
                        string failed = "Response code = " + webResponse.StatusCode + ". Failed to convert. @ peltavan";
                        webResponse.Close();
                        return failed;
                    }
                }
                System.IO.Stream responseStream = webResponse.GetResponseStream();
                // ctl 0 copies the body into pdfpath in 1 KB chunks until Read returns 0; response
                // stays empty, so the caller receives "".
                if (ctl == 0)
                {
                    if (File.Exists(pdfpath))
                    {
                        File.Delete(pdfpath);
                    }
                    // Append mode writes into a fresh file here because any existing file at
                    // pdfpath was deleted just before.
                    FileStream objFileStream = new FileStream(pdfpath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    byte[] objBuffer = new byte[1024];
                    int intLength = responseStream.Read(objBuffer, 0, objBuffer.Length);
                    while (intLength > 0)
                    {
                        objFileStream.Write(objBuffer, 0, intLength);
                        intLength = responseStream.Read(objBuffer, 0, objBuffer.Length);
                    }
                    ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n写入PDF：", System.Reflection.MethodBase.GetCurrentMethod().Name);
                    objFileStream.Close();
                }
                else if (ctl == 1)
                {
                    System.IO.Stream responseDataStream = webResponse.GetResponseStream();
                    StreamReader readerData = new StreamReader(responseDataStream);
                    response = readerData.ReadToEnd();
                    ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n收到返回：" + response, System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
                else if (ctl == 2)
                {
                    System.IO.Stream responseDataStream = webResponse.GetResponseStream();
                    StreamReader readerData = new StreamReader(responseDataStream);
                    response = readerData.ReadToEnd();
                    ThisAddIn.log.WirteLog(MessageType.Pass, "\r\n收到返回：" + response, System.Reflection.MethodBase.GetCurrentMethod().Name);
                }

                // For a ctl other than 0, 1 or 2 the body is not read and an empty string is
                // returned.
                responseStream.Close();

                return response;
            }
            catch (Exception ex)
            {
                ThisAddIn.log.WirteLog(MessageType.Pass, "Failed to get response @ peltavan : " + ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Only the first line of the exception text goes back to the caller; the full text
                // went to the log.
                return "Failed to get response @ peltavan : " + ex.ToString().Split('\n')[0];
            }
        }
    }
}
