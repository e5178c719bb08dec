/*
 * Gets a camera's cloud-storage credentials from a cloud-state service, trades them for an access
 * token, and then uses that token to search folders, list recorded files and fetch download
 * addresses from a storage API. The constructor does all the setup: it stores the user id, key and
 * secret in fields and calls GetAccessToken. When it cannot get a token, it leaves a user-facing
 * message in strMsg instead. Each later storage call reads accessToken and appSecret from those
 * fields, signs a fixed string with HMAC-SHA1 and sends the same Date it signed. getCloudFileList
 * chains getCloudFloderId into getCloudSearchFloder and treats a folder id of 0 as nothing found.
 * getCouldState repeats the state query on its own and touches no fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RestSharp;
using RestSharp.Deserializers;
using RestSharp.Serialization.Json;
using PrireRex.Framework;
using PrireRex.Model;
using System.Text.RegularExpressions;

namespace PrireRex.Core
{
    /// <summary>
    /// 天翼云获取
    /// </summary>
    public class GetCloudSevice
    {
        /// <summary>
        /// Set only by the constructor after a successful credential lookup. getDownFileURL and
        /// getCloudFileList check it first, and when it is null or empty they report strMsg or a
        /// fixed message instead of calling the storage API.
        /// </summary>
        private string accessToken;
        /// <summary>
        /// Key for every HMAC-SHA1 signature in this class, both in the token request and in the
        /// storage requests.
        /// </summary>
        private string appSecret;
        /// <summary>
        /// GetAccessToken reads this to build the account parameter, so it must be set before that
        /// call.
        /// </summary>
        private string UserId;
        private string appKey;
        /// <summary>
        /// Holds the reason the constructor got no token: the server's own Message text, a
        /// subscription-failure message or a connection-failure message. It stays null when the
        /// reply matched neither the Code pattern nor led to an error branch.
        /// </summary>
        public string strMsg;

        public GetCloudSevice(string CameraUID)
        {
            // The constructor makes two blocking HTTP round-trips, the state query and then the
            // token request, before it returns.
            RestClient CloudClient = new RestClient("http://cloudservice.homca.com/api/getcloudstate");
            RestRequest iRestRequest = new RestRequest(Method.POST);
            iRestRequest.AddParameter("Type", 1);
            iRestRequest.AddParameter("Data", CameraUID);
            // The signature is the lowercase MD5 of the type number, a pipe and the UID, matching
            // the Type value of 1 sent above. For a UID of ABC the signed text is 1|ABC.
            iRestRequest.AddParameter("SignMsg", Unitily.MD5Encrypt("1|" + CameraUID).ToLower());
            IRestResponse response = CloudClient.Execute(iRestRequest);
            if (response != null && !string.IsNullOrEmpty(response.Content))
            {
                // The reply is read with regular expressions, not a JSON parser, so the Code and
                // Message keys must be adjacent and in this order. Otherwise nothing is set, and
                // both accessToken and strMsg stay null.
                Regex IRegex = new Regex("\"Code\":(.*?),\"Message\":\"(.*?)\"");
                if (IRegex.IsMatch(response.Content))
                {
                    Match match = IRegex.Match(response.Content);
                    // With two capture groups plus the whole match, Groups.Count is 3 whenever
                    // this pattern matches.
                    if (match != null && match.Groups.Count == 3)
                    {
                        // Code 0 means the service accepted the camera. Any other value makes the
                        // server's Message the error text.
                        if (match.Groups[1].Value == ("0"))
                        {
                            // Needs UserId, AppKey and AppSecret in exactly this order, each
                            // followed by a comma. Keys laid out any other way lead to the
                            // subscription-failure message.
                            Regex IRegex1 = new Regex("\"UserId\":\"(.*?)\",\"AppKey\":\"(.*?)\",\"AppSecret\":\"(.*?)\",");
                            if (IRegex1.IsMatch(response.Content))
                            {
                                MatchCollection matchs = IRegex1.Matches(response.Content);
                                if (matchs != null && matchs.Count > 0)
                                {
                                    // Only the first match is used, because the return inside the
                                    // loop ends the constructor as soon as the token request has
                                    // been made.
                                    foreach (Match Imatch in matchs)
                                    {
                                        if (Imatch.Groups.Count == 4)
                                        {
                                            UserId = Imatch.Groups[1].Value;
                                            appKey = Imatch.Groups[2].Value;
                                            appSecret = Imatch.Groups[3].Value;
                                            string url = "http://cloudauth.homca.com/open/oauth2/accessToken.action";
                                            // The token request uses the fields set just above. An
                                            // empty result leaves accessToken empty but strMsg
                                            // unset, so getDownFileURL then answers with code -2.
                                            accessToken = GetAccessToken(appKey, appSecret, url);
                                            return;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                strMsg = "云存储订购开通失败,请联系客服";
                            }
                        }
                        else
                        {
                            strMsg = match.Groups[2].Value;
                        }
                    }
                }
            }
            else
            {
                strMsg = "链接云服务器失败，请点击重试";

            }



        }

        /// <summary>
        /// Maps an order-state code to a label. The codes 0 to 3 each give a specific state, and
        /// anything else, including null, gives the unknown label.
        /// </summary>
        private string getOrderSate(string OrderState)
        {
            switch (OrderState)
            {
                case "0":
                    return "等待回应";
                case "1":
                    return "已订购";
                case "2":
                    return "订购失败";
                case "3":
                    return "已拆机";
            }
            return "未知";
        }

        /// <summary>
        /// Signs appKey=&lt;key&gt;&amp;timestamp=&lt;unix time&gt; with the secret, then sends the
        /// key, the signature, a fixed grant type, the account and that same timestamp as
        /// parameters, so the sent timestamp must be the one signed. Returns an empty string when
        /// no body deserializes into AccessTokenJson.
        /// </summary>
        public string GetAccessToken(string appKey, string appSecret, string accessTokenUrl)
        {
            string accessToken = "";
            long timestamp = Unitily.GetUnixTimeStamp();
            RestClient client = new RestClient(accessTokenUrl);
            //增加Json反序列化
            client.AddHandler("*", new JsonDeserializer());
            RestRequest request = new RestRequest(Method.GET);
            request.AddParameter("appKey", appKey);
            request.AddParameter("appSignature", Unitily.HmacSha1(string.Format(@"appKey={0}&timestamp={1}", appKey, timestamp), appSecret));
            request.AddParameter("grantType", "189_passport");
            // The account comes from the UserId field rather than a parameter, so the token is for
            // whichever user the constructor stored, joined to a fixed suffix.
            request.AddParameter("account", UserId + "@189.cn");//////emai
            request.AddParameter("timestamp", timestamp);
            IRestResponse<AccessTokenJson> response = client.Execute<AccessTokenJson>(request);
            if (response != null && response.Data != null)
            {
                accessToken = response.Data.AccessToken;
            }
            return accessToken;
        }


        /// <summary>
        /// Result codes are 1 with a URL on success, -1 when the request returns no content or the
        /// constructor left a message, and -2 when there is neither a token nor a message. When
        /// content arrives but holds no download address, cod is returned with no code or message
        /// set here.
        /// </summary>
        public CloudResultURL getDownFileURL(string fileId)
        {
            CloudResultURL cod = new CloudResultURL();
            if (!string.IsNullOrEmpty(accessToken))
            {

                RestClient ProClient = new RestClient("http://api.cloud.189.cn/getFileDownloadUrl.action");
                // The R format gives an RFC 1123 date string. The same string is both signed and
                // sent as the Date header, so both must come from this one variable.
                string pDateStr = System.DateTime.Now.ToString("R");
                StringBuilder pSb = new StringBuilder();
                pSb.Append("AccessToken=" + accessToken);
                pSb.Append("&Operate=POST");
                pSb.Append("&RequestURI=/getFileDownloadUrl.action");
                pSb.Append("&Date=" + pDateStr);
                // The signed text is AccessToken, Operate, RequestURI and Date joined with &.
                // RequestURI repeats the endpoint's path, so changing one without the other makes
                // the signed text name a different path.
                string pSign = Unitily.HmacSha1(pSb.ToString(), appSecret);
                RestRequest iRestRequest = new RestRequest(Method.POST);
                iRestRequest.AddHeader("AccessToken", accessToken);
                iRestRequest.AddHeader("Signature", pSign);
                iRestRequest.AddHeader("Date", pDateStr);
                iRestRequest.AddParameter("fileId", fileId);
                iRestRequest.AddParameter("forcedGet", Convert.ToInt16(1));
                IRestResponse pResponse = ProClient.Execute(iRestRequest);
                if (pResponse != null && !string.IsNullOrEmpty(pResponse.Content))
                {
                    string url = GetUrl(pResponse.Content);
                    if (!string.IsNullOrEmpty(url))
                    {
                        cod.Code = 1;
                        cod.Message = "成功";
                        cod.URL = url;
                    }

                }
                else
                {
                    cod.Code = -1;
                    cod.Message = "获取文件下载地址失败，请联系技术支持!";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(strMsg))
                {
                    cod.Code = -1;
                    cod.Message = strMsg;
                }
                else
                {
                    cod.Code = -2;
                    cod.Message = "获取 Access Token 失败，请确认是否开通天翼云存储";
                }
            }

            return cod;
        }


        /// <summary>
        /// Takes the text between the first opening and the last closing fileDownloadUrl tag on one
        /// line, ignoring case. Because the group is greedy, two tags on the same line would return
        /// everything between them. With no match, the group's Value is empty, so the result is an
        /// empty string.
        /// </summary>
        private string GetUrl(string xml)
        {
            try
            {
                string reg = "<fileDownloadUrl>(.+)</fileDownloadUrl>";
                string result = System.Text.RegularExpressions.Regex.Match(xml, reg, System.Text.RegularExpressions.RegexOptions.IgnoreCase).Groups[1].Value;
                return result;
            }
            catch (ArgumentException)
            {
                return "";
            }
        }


        /// <summary>
        /// Looks up the folder named after cameraId, then searches that folder for entries named
        /// after the start date. pageIndex and pageSize pass straight through to the search.
        /// </summary>
        public CloudResult getCloudFileList(string cameraId, DateTime startDate, DateTime endDate, int pageIndex, int pageSize)
        {
            CloudResult cr = new CloudResult();
            if (!string.IsNullOrEmpty(accessToken))
            {
                long folderId = getCloudFloderId(cameraId);
                // 0 is the lookup's value for not found or failed. It is reported with code 0
                // rather than as an error.
                if (folderId == 0)
                {
                    cr.Code = 0;
                    cr.Message = "该时间段未搜索到云存储录像记录，请查询最近三天云存录像";
                }
                else
                {
                    // Only the day of startDate reaches the search, formatted as an eight-digit
                    // year, month and day string with no separators. The search gets no end date.
                    cr = getCloudSearchFloder(folderId, startDate.ToString("yyyyMMdd"), pageIndex, pageSize);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(strMsg))
                {
                    cr.Code = -1;
                    cr.Message = strMsg;
                }
                else
                {
                    cr.Code = -1;
                    cr.Message = "请确认是否开通天翼云存储，未开通，请先在手机上开通云存储功能!";
                }
            }
            return cr;

        }

        /// <summary>
        /// Lists one server page of files from folderId, newest lastOpTime first, then keeps only
        /// the files whose LastOpTime parses and falls inside startDate to endDate inclusive.
        /// Filtering happens after paging, so a page can hold fewer than pageSize files, and
        /// FileCount counts only the files kept from this page.
        /// </summary>
        public CloudResult getCloudFloderList(long folderId, string cameraId, DateTime startDate, DateTime endDate, int pageIndex, int pageSize)
        {
            CloudResult cr = new CloudResult();
            RestClient client = new RestClient("http://api.cloud.189.cn/listFiles.action");
            string dateStr = System.DateTime.Now.ToString("R");
            StringBuilder sb = new StringBuilder();
            sb.Append("AccessToken=" + accessToken);
            sb.Append("&Operate=POST");
            sb.Append("&RequestURI=/listFiles.action");
            sb.Append("&Date=" + dateStr);
            string sign = Unitily.HmacSha1(sb.ToString(), appSecret);
            RestRequest request = new RestRequest(Method.POST);
            request.AddHeader("AccessToken", accessToken);
            request.AddHeader("Signature", sign);
            request.AddHeader("Date", dateStr);
            request.AddParameter("folderId", folderId);
            request.AddParameter("fileType", 1);
            request.AddParameter("mediaType", 3);
            request.AddParameter("orderBy", "lastOpTime");
            request.AddParameter("descending", true);
            request.AddParameter("pageNum", pageIndex);
            request.AddParameter("pageSize", pageSize);
            IRestResponse response = client.Execute(request);

            if ((response != null) && !string.IsNullOrEmpty(response.Content))
            {
                ListFiles fileResult = (ListFiles)XmlUtil.Deserializer(response.Content, typeof(ListFiles));

                if ((fileResult != null) && (fileResult.FileList.File != null) && (fileResult.FileList.Count >= 0))
                {
                    List<File> flist = new List<File>();
                    for (int i = 0; i < fileResult.FileList.File.Count; i++)
                    {
                        DateTime ttime = DateTime.Now;
                        // Entries whose LastOpTime does not parse are dropped rather than kept.
                        if (DateTime.TryParse(fileResult.FileList.File[i].LastOpTime, out ttime))
                        {
                            // Both ends are inclusive. For a window from 08:00 to 09:00, a file at
                            // exactly 08:00 is kept and one at 09:00:01 is not.
                            if (ttime >= startDate && ttime <= endDate)
                            {
                                flist.Add(fileResult.FileList.File[i]);
                            }
                        }
                    }
                    cr.Code = 1;
                    cr.Message = "成功";
                    cr.FileList = flist;
                    cr.FileCount = flist.Count;

                }
                else
                {
                    cr.Code = -1;
                    cr.Message = "获取文件列表失败，请联系技术支持!";
                }
            }
            else
            {
                cr.Code = -1;
                cr.Message = "获取文件列表失败，请联系技术支持!";
            }
            return cr;

        }

        /// <summary>
        /// Searches folderId non-recursively for names matching searchName and returns the server's
        /// page as it is, with FileCount set to that page's length. A missing reply or a failed
        /// deserialization falls through to code -1.
        /// </summary>
        public CloudResult getCloudSearchFloder(long folderId, string searchName, int pageIndex, int pageSize)
        {
            CloudResult cr = new CloudResult();
            RestClient client = new RestClient("http://api.cloud.189.cn/searchFiles.action");
            string dateStr = System.DateTime.Now.ToString("R");
            StringBuilder sb = new StringBuilder();
            sb.Append("AccessToken=" + accessToken);
            sb.Append("&Operate=POST");
            sb.Append("&RequestURI=/searchFiles.action");
            sb.Append("&Date=" + dateStr);
            string sign = Unitily.HmacSha1(sb.ToString(), appSecret);
            RestRequest request = new RestRequest(Method.POST);
            request.AddHeader("AccessToken", accessToken);
            request.AddHeader("Signature", sign);
            request.AddHeader("Date", dateStr);
            request.AddParameter("folderId", folderId);
            request.AddParameter("filename", searchName);
            request.AddParameter("recursive", 0);
            request.AddParameter("fileType", 1);
            request.AddParameter("mediaType", 3);
            request.AddParameter("orderBy", "createDate");
            request.AddParameter("escending", false);
            request.AddParameter("pageNum", pageIndex);
            request.AddParameter("pageSize", pageSize);
            IRestResponse response = client.Execute(request);
            if ((response != null) && !string.IsNullOrEmpty(response.Content))
            {
                SearchFileList flist = (SearchFileList)XmlUtil.Deserializer(response.Content, typeof(SearchFileList));
                if (flist != null)
                {
                    if (flist.Count >= 0 && flist.Files.Count >= 0)
                    {
                        cr.Code = 1;
                        cr.Message = "成功";
                        cr.FileList = flist.Files;
                        cr.FileCount = flist.Files.Count;
                        return cr;
                    }
                }
            }
            cr.Code = -1;
            cr.Message = "获取文件列表失败，请联系技术支持!";
            return cr;
        }

        /// <summary>
        /// Searches by name with a fileType value different from the one the file searches send and
        /// a page size of 1, so only the first hit's Id is taken. Returns 0 when the reply is
        /// empty, does not deserialize or reports a count of 0.
        /// </summary>
        public long getCloudFloderId(string folderName)
        {
            long id = 0;
            RestClient client = new RestClient("http://api.cloud.189.cn/searchFiles.action");
            string dateStr = System.DateTime.Now.ToString("R");
            StringBuilder sb = new StringBuilder();
            sb.Append("AccessToken=" + accessToken);
            sb.Append("&Operate=POST");
            sb.Append("&RequestURI=/searchFiles.action");
            sb.Append("&Date=" + dateStr);

            string sign = Unitily.HmacSha1(sb.ToString(), appSecret);
            RestRequest request = new RestRequest(Method.POST);
            request.AddHeader("AccessToken", accessToken);
            request.AddHeader("Signature", sign);
            request.AddHeader("Date", dateStr);
            request.AddParameter("filename", folderName);
            request.AddParameter("recursive", 0);
            request.AddParameter("fileType", 2);
            request.AddParameter("pageNum", 1);
            request.AddParameter("pageSize", 1);
            IRestResponse response = client.Execute(request);
            if ((response != null) && !string.IsNullOrEmpty(response.Content))
            {
                SearchFileList result = (SearchFileList)XmlUtil.Deserializer(response.Content, typeof(SearchFileList));
                if ((result != null) && (result.Count > 0))
                {
                    id = result.Folder[0].Id;
                }
            }
            return id;

        }



        /// <summary>
        /// 查询云存储开通状态
        /// </summary>
        /// <param name="strUID">摄像头UID</param>
        /// <returns></returns>
        public bool getCouldState(string strUID)
        {
            // Repeats the constructor's state query and signature but reads no credentials and
            // changes no fields. Returns true only when Code is 0 and some order record has
            // OrderState 1, and false for any other reply or a failed request.
            RestClient SetClient = new RestClient("http://cloudservice.homca.com/api/getcloudstate");
            RestRequest iSetequest = new RestRequest(Method.POST);
            iSetequest.AddParameter("Type", 1);
            iSetequest.AddParameter("Data", strUID);
            iSetequest.AddParameter("SignMsg", Unitily.MD5Encrypt("1|" + strUID).ToLower());
            IRestResponse iSetResponse = SetClient.Execute(iSetequest);
            if (iSetResponse != null && !string.IsNullOrEmpty(iSetResponse.Content))
            {
                // This pattern also needs the Data key right after Message, which makes it
                // stricter than the constructor's pattern.
                Regex IRegex = new Regex("\"Code\":(.*?),\"Message\":\"(.*?)\",\"Data\"");
                if (IRegex.IsMatch(iSetResponse.Content))
                {
                    Match match = IRegex.Match(iSetResponse.Content);
                    if (match != null && match.Groups.Count == 3)
                    {
                        if (match.Groups[1].Value == ("0"))
                        {
                            if (!string.IsNullOrEmpty(iSetResponse.Content))
                            {
                                // Each record must list OrderState, CameraId, CameraStrategy and
                                // FreeCount in this order and end with a closing brace. Records
                                // laid out any other way are not matched.
                                Regex IRegex1 = new Regex("\"OrderState\":(.*?),\"CameraId\":\"(.*?)\",\"CameraStrategy\":(.*?),\"FreeCount\":(.*?)}");
                                if (IRegex1.IsMatch(iSetResponse.Content))
                                {
                                    MatchCollection matchs = IRegex1.Matches(iSetResponse.Content);
                                    if (matchs != null && matchs.Count > 0)
                                    {
                                        // Records are checked in turn, and the first one with
                                        // OrderState 1 ends the search.
                                        foreach (Match IMath in matchs)
                                        {
                                            if (IMath.Groups.Count == 5)
                                            {
                                                if (IMath.Groups[1].Value == "1")//已订购
                                                {
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
