// Stand-in for the product's push registration ClientPush.ashx (alarm.example): actionType=10 keeps
// the push id a user's client subscribes under (/channel/<pushId>) in Store.PushIds.
// actionType=11 raises an alarm for a user through the project's own push server (009).
using System;
using System.Web;
using System.Web.Script.Serialization;
using VALMEBEX.WebSync.Server;

namespace Cloud
{
    public class ClientPush : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            var query = context.Request.QueryString;
            string userId = query["userId"];
            object reply;
            lock (Store.Sync)
            {
                if (Store.FindUser(userId) == null)
                    reply = new { Code = "-1", Message = "用户不存在" };
                else
                    switch (query["actionType"])
                    {
                        case "10":
                            if (string.IsNullOrEmpty(query["pushId"]))
                            {
                                reply = new { Code = "-1", Message = "缺少pushId" };
                                break;
                            }
                            Store.PushIds[userId] = query["pushId"];
                            reply = new { Code = "1", Message = "注册成功" };
                            break;
                        case "11":
                            // Raises an alarm for the user: published through the project's own push
                            // server to the channel the user's client subscribes.
                            string pushId;
                            if (!Store.PushIds.TryGetValue(userId, out pushId))
                            {
                                reply = new { Code = "-1", Message = "未注册pushId" };
                                break;
                            }
                            RequestHandler.Publish("/channel/" + pushId, new
                            {
                                PayLoadData = new { DateTime = DateTime.Now, CameraId = query["cameraId"], Rea = query["rea"] ?? "1", Io = query["io"], ImageUrl = "" },
                                PayLoadType = 1
                            });
                            reply = new { Code = "1", Message = "报警已推送" };
                            break;
                        default:
                            reply = new { Code = "-1", Message = "未知的actionType" };
                            break;
                    }
            }
            context.Response.ContentType = "application/json";
            context.Response.Write(new JavaScriptSerializer().Serialize(reply));
        }
    }
}
