// Stand-in for the DDNS reply type of the vendor's Homca.Platform.Service library (not served by any
// registry): the JSON answer of Device!toGetDevice.action, its Device read into PrireRex.Model.Device.
namespace Homca.Platform.Service.Json
{
    public class Ddns
    {
        public string Result { get; set; }
        public PrireRex.Model.Device Device { get; set; }
    }
}
