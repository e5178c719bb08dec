// The host application's part of the push server's proxy (009 Proxy.Invoke): proxy.ashx forwards a
// client's request to this app's own request.ashx, on the address and port the request came in on.
using System.Web;
using VALMEBEX.WebSync.Core;

namespace Cloud
{
    public class PushProxy : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            var server = context.Request.ServerVariables;
            Proxy.Invoke(new ProxyInvokeArgs
            {
                RequestUrl = "http://" + server["LOCAL_ADDR"] + ":" + server["SERVER_PORT"] + context.Request.ApplicationPath.TrimEnd('/') + "/request.ashx"
            });
        }
    }
}
