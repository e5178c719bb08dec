// Stand-in for the cloud-recording servers GetCloudSevice calls: cloudservice.homca.com
// (api/getcloudstate), cloudauth.homca.com (open/oauth2/accessToken.action) and api.cloud.189.cn
// (listFiles, searchFiles, getFileDownloadUrl, and the download itself), over the recordings the
// Store holds per camera. Each call checks the signature the client sends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace Cloud
{
    public class CloudStorage : IHttpHandler
    {
        private const long FolderIdBase = 5000000;

        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            HttpRequest request = context.Request;
            string action = request.Path.Substring(request.Path.LastIndexOf('/') + 1);
            lock (Store.Sync)
            {
                switch (action)
                {
                    case "getcloudstate":
                        CloudState(context);
                        return;
                    case "accessToken.action":
                        AccessToken(context);
                        return;
                    case "downloadFile.action":
                        Download(context);
                        return;
                }
                CloudAccount account;
                if (!Store.Tokens.TryGetValue(request.Headers["AccessToken"] ?? "", out account)
                    || request.Headers["Signature"] != HmacSha1("AccessToken=" + request.Headers["AccessToken"] + "&Operate=" + request.HttpMethod
                        + "&RequestURI=" + request.Path + "&Date=" + request.Headers["Date"], account.AppSecret))
                {
                    Error(context, 403, "InvalidSignature", "签名或令牌无效");
                    return;
                }
                var form = request.Form;
                int pageNum = Math.Max(1, int.Parse(form["pageNum"] ?? "1"));
                int pageSize = int.Parse(form["pageSize"] ?? "100");
                List<DeviceRecord> cameras = Store.Devices.Where(d => d.CloudAccount == account.UserId && d.OrderState == 1).ToList();
                XElement reply;
                if (action == "getFileDownloadUrl.action")
                {
                    CloudFile file = Files(cameras).FirstOrDefault(f => f.Id.ToString() == form["fileId"]);
                    if (file == null)
                    {
                        Error(context, 404, "FileNotFound", "文件不存在");
                        return;
                    }
                    reply = new XElement("fileDownloadUrl", "http://download.cloud.189.cn/downloadFile.action?fileId=" + file.Id);
                }
                else if (action == "searchFiles.action" && form["fileType"] == "2")
                {
                    // Each camera's recordings lie in one folder named after the camera.
                    var folders = cameras.Where(d => d.CameraIn.Contains(form["filename"] ?? "")).ToList();
                    reply = new XElement("searchFileList", new XElement("count", folders.Count),
                        folders.Skip((pageNum - 1) * pageSize).Take(pageSize).Select(d => new XElement("folder",
                            new XElement("id", FolderIdBase + Store.Devices.IndexOf(d)),
                            new XElement("name", d.CameraIn),
                            new XElement("fileCount", Store.CloudFiles.Count(f => f.CameraIn == d.CameraIn)),
                            new XElement("parentId", 0))));
                }
                else
                {
                    long folderId = long.Parse(form["folderId"] ?? "0");
                    var inFolder = cameras.Where(d => FolderIdBase + Store.Devices.IndexOf(d) == folderId);
                    if (action == "searchFiles.action")
                    {
                        var found = Files(inFolder).Where(f => f.Name.Contains(form["filename"] ?? "")).OrderBy(f => f.StartTime).ToList();
                        reply = new XElement("searchFileList", new XElement("count", found.Count),
                            found.Skip((pageNum - 1) * pageSize).Take(pageSize).Select(FileElement));
                    }
                    else
                    {
                        var listed = Files(inFolder).OrderByDescending(f => f.EndTime).ToList();
                        reply = new XElement("listFiles",
                            new XElement("fileList", new XElement("count", listed.Count),
                                listed.Skip((pageNum - 1) * pageSize).Take(pageSize).Select(FileElement)),
                            new XElement("lastRev", listed.Count == 0 ? 0 : listed.Max(f => f.Id)));
                    }
                }
                context.Response.ContentType = "text/xml";
                context.Response.Write(reply.ToString(SaveOptions.DisableFormatting));
            }
        }

        private static IEnumerable<CloudFile> Files(IEnumerable<DeviceRecord> cameras)
        {
            return Store.CloudFiles.Where(f => cameras.Any(d => d.CameraIn == f.CameraIn));
        }

        private static XElement FileElement(CloudFile f)
        {
            return new XElement("file",
                new XElement("id", f.Id),
                new XElement("name", f.Name),
                new XElement("size", f.Size),
                new XElement("md5", Md5(new byte[f.Size])),
                new XElement("createDate", f.StartTime.ToString("yyyy-MM-dd HH:mm:ss")),
                new XElement("lastOpTime", f.EndTime.ToString("yyyy-MM-dd HH:mm:ss")),
                new XElement("rev", f.Id),
                new XElement("mediaType", 3));
        }

        /// <summary>Whether a camera has a cloud order, and the account its recordings are kept under.</summary>
        private static void CloudState(HttpContext context)
        {
            var form = context.Request.Form;
            string cameraId = form["Data"];
            string reply;
            DeviceRecord device = Store.FindDevice(cameraId);
            if (form["SignMsg"] != Md5(Encoding.UTF8.GetBytes(form["Type"] + "|" + cameraId)))
                reply = "{\"Code\":1,\"Message\":\"签名错误\",\"Data\":null}";
            else if (device == null)
                reply = "{\"Code\":2,\"Message\":\"设备不存在\",\"Data\":null}";
            else
            {
                CloudAccount account = Store.CloudAccounts.FirstOrDefault(a => a.UserId == device.CloudAccount);
                string owner = device.OrderState == 1 && account != null
                    ? "\"UserId\":\"" + account.UserId + "\",\"AppKey\":\"" + account.AppKey + "\",\"AppSecret\":\"" + account.AppSecret + "\","
                    : "";
                reply = "{\"Code\":0,\"Message\":\"成功\",\"Data\":{" + owner + "\"OrderState\":" + device.OrderState
                    + ",\"CameraId\":\"" + device.CameraIn + "\",\"CameraStrategy\":1,\"FreeCount\":0}}";
            }
            context.Response.ContentType = "application/json";
            context.Response.Write(reply);
        }

        private static void AccessToken(HttpContext context)
        {
            var query = context.Request.QueryString;
            CloudAccount account = Store.CloudAccounts.FirstOrDefault(a => a.AppKey == query["appKey"]);
            if (account == null || query["account"] != account.UserId + "@189.cn"
                || query["appSignature"] != HmacSha1("appKey=" + account.AppKey + "&timestamp=" + query["timestamp"], account.AppSecret))
            {
                context.Response.StatusCode = 403;
                context.Response.ContentType = "application/json";
                context.Response.Write("{\"res_code\":\"InvalidSignature\",\"res_message\":\"签名无效\"}");
                return;
            }
            string token = Guid.NewGuid().ToString("N");
            Store.Tokens[token] = account;
            context.Response.ContentType = "application/json";
            context.Response.Write("{\"accessToken\":\"" + token + "\",\"expiresIn\":\"2592000\",\"refreshToken\":\"" + Guid.NewGuid().ToString("N") + "\"}");
        }

        /// <summary>A recording's content is a blank placeholder of its size.</summary>
        private static void Download(HttpContext context)
        {
            CloudFile file = Store.CloudFiles.FirstOrDefault(f => f.Id.ToString() == context.Request.QueryString["fileId"]);
            if (file == null)
            {
                Error(context, 404, "FileNotFound", "文件不存在");
                return;
            }
            context.Response.ContentType = "video/mp4";
            context.Response.BinaryWrite(new byte[file.Size]);
        }

        private static void Error(HttpContext context, int status, string code, string message)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml";
            context.Response.Write(new XElement("error", new XElement("code", code), new XElement("message", message)).ToString(SaveOptions.DisableFormatting));
        }

        private static string Md5(byte[] data)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "").ToLower();
        }

        private static string HmacSha1(string input, string key)
        {
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLower();
        }
    }
}
