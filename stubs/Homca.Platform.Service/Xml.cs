// Stand-in for the reply types of the vendor's Homca.Platform.Service library (not served by any
// registry): the head and bodies of the ObtaRa service's XML replies, with the fields PrireRex.Core reads.
using System.Collections.Generic;

namespace Homca.Platform.Service.Xml.ResponseHead
{
    public class BaseHead
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}

namespace Homca.Platform.Service.Xml.ResponseBody
{
    /// <summary>
    /// The login body carries the same fields as the project's LoginUserInfo.
    /// </summary>
    public class Login : PrireRex.Model.LoginUserInfo
    {
    }

    public class GetDeviceList
    {
        public List<DeviceItem> Items { get; set; } = new List<DeviceItem>();
    }

    /// <summary>
    /// A device row carries the same fields as the project's ItemDevice.
    /// </summary>
    public class DeviceItem : PrireRex.Model.ItemDevice
    {
    }
}
