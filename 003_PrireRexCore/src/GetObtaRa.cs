using System;
using System.Collections.Generic;
using PrireRex.Model;
using Homca.Platform.Service;
using Homca.Platform.Service.Xml;
using Homca.Platform.Service.Json;


namespace PrireRex.Core
{
    public class GetObtaRa
    {
        /// <summary>
        /// Service client shared by every call in this class. Its SerialNo is set once in the
        /// constructor and then travels with each request made through it.
        /// </summary>
        Homca.Platform.Service.Service obtaRa;
        /// <summary>
        /// Endpoint for login, session checks and the owned-device list. The shared-device list is
        /// the only call that uses webShareService instead.
        /// </summary>
        string webService;
        string webShareService;

        /// <summary>
        /// Sets the client, both endpoints and the serial number to built-in defaults.
        /// </summary>
        public GetObtaRa()
        {
            obtaRa = new Service();
            webService = "http://service5000.homca.com:8011/ObtaRa.asmx";
            webShareService = "http://share5000.homca.com:8011/ShareCamera.asmx";
            obtaRa.SerialNo = "YOUR_SERIAL_NO";
            
        }
        /// <summary>
        /// A null or empty argument falls back to the same default as the parameterless
        /// constructor. For example, ("", null, "X") keeps both default endpoints and sets only the
        /// serial number to "X".
        /// </summary>
        public GetObtaRa(string _webService, string _webShareService, string _serialNo)
        {
            obtaRa = new Service();
            webService = string.IsNullOrEmpty(_webService) ? "http://service5000.homca.com:8011/ObtaRa.asmx" : _webService;
            webShareService = string.IsNullOrEmpty(_webShareService) ? "http://share5000.homca.com:8011/ShareCamera.asmx" : _webShareService;
            obtaRa.SerialNo = string.IsNullOrEmpty(_serialNo) ? "YOUR_SERIAL_NO" : _serialNo;
        }

        /// <summary>
        /// Always returns a LoginUserInfo, never null. When the service returns no response, the
        /// object keeps its default values, so callers must inspect Code rather than test for null.
        /// </summary>
        public LoginUserInfo HomcaLogin(string userName, string password)
        {
            LoginUserInfo userInfo = new LoginUserInfo();
            TypeResponse<Homca.Platform.Service.Xml.ResponseBody.Login> result = obtaRa.Login(userName, password, webService);
            if (result != null)
            {
                Homca.Platform.Service.Xml.ResponseHead.BaseHead head = result.Head;
                Homca.Platform.Service.Xml.ResponseBody.Login body = result.Body;
                if (head != null)
                {
                    userInfo.Code = head.Code;
                    userInfo.Message = head.Message;
                }
                // Session and agent details are copied only when the head code equals 103. Any
                // other code, or a missing head that leaves Code at its default, yields an object
                // carrying just the code and message.
                if (body != null && userInfo.Code == 103)
                {
                    userInfo.AgentId = body.AgentId;
                    userInfo.AgentUrl = body.AgentUrl;
                    userInfo.Location = body.Location;
                    userInfo.LoginType = body.LoginType;
                    userInfo.ServiceType = body.ServiceType;
                    userInfo.SessionId = body.SessionId;
                    userInfo.UserCelId = body.UserCelId;
                    // Stores the password the caller supplied, since the response body does not
                    // carry one.
                    userInfo.UserPassword = password;
                }
            }
            return userInfo;
        }


        /// <summary>
        /// Passes the session id straight to the client against the main endpoint and returns its
        /// answer unchanged.
        /// </summary>
        public bool HomcaCheckSessionId(string sessionId)
        {

            return obtaRa.CheckSessionId(sessionId, webService);
        }

        /// <summary>
        /// Maps each returned item to one ItemDevice and returns an empty list when the response,
        /// body or item list is null or empty. Each item triggers its own state lookup, so a page
        /// of N devices costs N+1 service calls.
        /// </summary>
        public List<ItemDevice> HomcaDeviceList(string sessionId, int pageSize, int pageIndex)
        {
            List<ItemDevice> list = new List<ItemDevice>();
            TypeResponse<Homca.Platform.Service.Xml.ResponseBody.GetDeviceList> result = obtaRa.GetDeviceList(sessionId, pageSize, pageIndex, webService);
            if (result != null)
            {
                Homca.Platform.Service.Xml.ResponseHead.BaseHead head = result.Head;
                Homca.Platform.Service.Xml.ResponseBody.GetDeviceList body = result.Body;
                if (body != null && body.Items != null && body.Items.Count > 0)
                {
                    foreach (Homca.Platform.Service.Xml.ResponseBody.DeviceItem item in body.Items)
                    {
                        ItemDevice deviceItem = new ItemDevice();
                        deviceItem.AccessType = item.AccessType;
                        deviceItem.ActiveDate = item.ActiveDate;
                        deviceItem.CameraBelongTo = item.CameraBelongTo;
                        deviceItem.CameraIn = item.CameraIn;
                        deviceItem.CameraNickName = item.CameraNickName;
                        deviceItem.CameraServerUrl = item.CameraServerUrl;
                        deviceItem.CameraType = item.CameraType;
                        deviceItem.DeactiveDate = item.DeactiveDate;
                        deviceItem.EquipAdmin = item.EquipAdmin;
                        deviceItem.EquipPass = item.EquipPass;
                        deviceItem.InPassword = item.InPassword;
                        deviceItem.IsForward = item.IsForward;
                        deviceItem.LinkedType = item.LinkedType;
                        deviceItem.SAccesCode = item.SAccesCode;
                        deviceItem.Status = item.Status;
                        deviceItem.SupportService = item.SupportService;
                        deviceItem.WanIp = item.WanIp;
                        // If the state lookup gives null, OnlineStatus, DeviceType and LinkType
                        // keep their default values on this item.
                        Device IsOnline = HomcaIsOnlineDevice(item.CameraServerUrl, item.CameraIn);
                        if (IsOnline != null)
                        {
                            deviceItem.OnlineStatus = IsOnline.Status;
                            deviceItem.DeviceType = getDeviceType(IsOnline.DeviceTypeId);
                            deviceItem.LinkType = getLinkType(IsOnline.LinkTypeId);
                        }
                        list.Add(deviceItem);
                    }
                }
            }
            return list;
        }


        /// <summary>
        /// Uses the same mapping as HomcaDeviceList but queries the share endpoint for distributed
        /// devices. A change to the field mapping has to be made in both loops to keep the two
        /// lists consistent.
        /// </summary>
        public List<ItemDevice> HomcaShareDeviceList(string sessionId, int pageSize, int pageIndex)
        {
            List<ItemDevice> slist = new List<ItemDevice>();
            TypeResponse<Homca.Platform.Service.Xml.ResponseBody.GetDeviceList> result = obtaRa.GetDistributeDeviceList(sessionId, pageSize, pageIndex, webShareService);
            if (result != null)
            {
                Homca.Platform.Service.Xml.ResponseHead.BaseHead head = result.Head;
                Homca.Platform.Service.Xml.ResponseBody.GetDeviceList body = result.Body;
                if (body != null && body.Items != null && body.Items.Count > 0)
                {
                    foreach (Homca.Platform.Service.Xml.ResponseBody.DeviceItem item in body.Items)
                    {
                        ItemDevice deviceItem = new ItemDevice();
                        deviceItem.AccessType = item.AccessType;
                        deviceItem.ActiveDate = item.ActiveDate;
                        deviceItem.CameraBelongTo = item.CameraBelongTo;
                        deviceItem.CameraIn = item.CameraIn;
                        deviceItem.CameraNickName = item.CameraNickName;
                        deviceItem.CameraServerUrl = item.CameraServerUrl;
                        deviceItem.CameraType = item.CameraType;
                        deviceItem.DeactiveDate = item.DeactiveDate;
                        deviceItem.EquipAdmin = item.EquipAdmin;
                        deviceItem.EquipPass = item.EquipPass;
                        deviceItem.InPassword = item.InPassword;
                        deviceItem.IsForward = item.IsForward;
                        deviceItem.LinkedType = item.LinkedType;
                        deviceItem.SAccesCode = item.SAccesCode;
                        deviceItem.Status = item.Status;
                        deviceItem.SupportService = item.SupportService;
                        deviceItem.WanIp = item.WanIp;
                        // The online lookup goes through the same client state query as owned
                        // devices, not through the share endpoint.
                        Device IsOnline = HomcaIsOnlineDevice(item.CameraServerUrl, item.CameraIn);
                        if (IsOnline != null)
                        {
                            deviceItem.OnlineStatus = IsOnline.Status;
                            deviceItem.DeviceType = getDeviceType(IsOnline.DeviceTypeId);
                            deviceItem.LinkType = getLinkType(IsOnline.LinkTypeId);
                        }
                        slist.Add(deviceItem);
                    }
                }
            }
            return slist;
        }

        /// <summary>
        /// Turns a type id into a display label. Ids 1 and 2 get numbered labels, and every other
        /// id, including 0 and negative values, gets the fallback label.
        /// </summary>
        public string getDeviceType(int deviceTypeId)
        {
            switch (deviceTypeId)
            {
                case 1:
                    return "1:IPCamera";
                case 2:
                    return "2: 智能家居";
            }
            return "其他";
        }
        /// <summary>
        /// Ids 1 through 5 map to numbered labels. Any other id returns the fallback string, which
        /// is the same text that getLinkType uses.
        /// </summary>
        public string getFactoryType(int FactoryTypeId)
        {
            switch (FactoryTypeId)
            {
                case 1:
                    return "1:HOMCA";
                case 2:
                    return "2: B_UPNP";
                case 3:
                    return "3:PARC";
                case 4:
                    return "4:E";
                case 5:
                    return "5:B_H";
            }
            return "未识别";
        }

        /// <summary>
        /// Ids 1 through 3 map to numbered link labels. The results are stored on
        /// ItemDevice.LinkType by both list methods.
        /// </summary>
        public string getLinkType(int LinkTypeId)
        {
            switch (LinkTypeId)
            {
                case 1:
                    return "1:TCP (UPNP)";
                case 2:
                    return "2:  P2P (HOMCA)";
                case 3:
                    return "3:P2P (OJT)";
            }
            return "未识别";
        }

        public Device HomcaIsOnlineDevice(string CameraServerUrl, string cameraIn)
        {
            cameraIn = cameraIn.Split(':')[0];
            CameraServerUrl = CameraServerUrl.Replace("http://", "").Replace("/", "");
            Ddns Ddns = obtaRa.GetDeviceState(CameraServerUrl, cameraIn);
            // A null Ddns gives null. A non-null Ddns whose Device is null also leads to null,
            // which the list methods treat the same way as a failed lookup.
            if (Ddns != null)
            {
                Device device = Ddns.Device;
                return device;
            }
            return null;
        }

    }
}
