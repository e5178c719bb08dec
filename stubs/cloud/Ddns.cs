// Stand-in for the product's DDNS server ({CameraServerUrl}/ddns/Device!toGetDevice.action):
// the state of one device, as the JSON ServiceLogin.getDeviceState reads into DDNSJson.
using System.Web;
using System.Web.Script.Serialization;

namespace Cloud
{
    public class Ddns : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            string ddns = context.Request.QueryString["bean.ddns"];
            object reply;
            lock (Store.Sync)
            {
                // A multi-channel device is one DDNS entry: its rows share the part before ':'.
                DeviceRecord d = Store.Devices.Find(x => x.CameraIn.Split(':')[0] == ddns);
                reply = d == null
                    ? (object)new { Result = "0" }
                    : new
                    {
                        Result = "1",
                        Device = new
                        {
                            Available = "1",
                            Ddns = ddns,
                            DeviceTypeId = d.DeviceTypeId.ToString(),
                            FactoryTypeId = d.FactoryTypeId.ToString(),
                            LinkInfo = d.LinkInfo,
                            LinkTypeId = d.LinkTypeId.ToString(),
                            Passwd = d.EquipPass,
                            Status = d.Online.ToString()
                        }
                    };
            }
            context.Response.ContentType = "application/json";
            context.Response.Write(new JavaScriptSerializer().Serialize(reply));
        }
    }
}
