/*
 * Logs a user in and fetches device lists through a shared SOAP client, turning the XML text
 * replies into model objects, and asks each device's camera server for its state over HTTP. Each
 * SOAP method builds an XML query string, calls QueryWebService with a fixed first argument, the
 * serial-number field and an operation code, and makes up to five more attempts under its own
 * retry rule. A non-empty reply goes to a private parser that reads a root whose head child holds
 * code and message, and whose body is read only for the expected code. The session id returned in
 * LoginInService's result is what the list methods send, and getDeviceStateList then updates items
 * from those lists through getDeviceState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrireRex.Model;
using System.Xml;
using PrireRex.ObtaRa.HomcaLoginService;
using System.Web.Script.Serialization;
using PrireRex.Framework;
namespace PrireRex.ObtaRa
{
    /// <summary>
    /// Keeps only the serial-number field and one SOAP client between calls, so every SOAP query on
    /// an instance goes through the same client object.
    /// </summary>
    public class ServiceLogin
    {
        /// <summary>
        /// Passed as the second argument of every QueryWebService call in this class.
        /// </summary>
        private readonly string SerialNo = "YOUR_SERIAL_NO";
        /// <summary>
        /// Created once in the constructor and shared by LoginInService, getShareDeviceList and
        /// both getDeviceList overloads.
        /// </summary>
        HomcaLoginService.ObtaRaSoapClient loginClient;
        public ServiceLogin()
        {
            // The parameterless generated client takes its endpoint and binding from the
            // application configuration.
            loginClient = new HomcaLoginService.ObtaRaSoapClient();
        }
        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="strUser">用户名</param>
        /// <param name="strPass">密码</param>
        /// <returns></returns>
        public PrireRex.Model.LoginUserInfo LoginInService(string strUser, string strPass)
        {


            // User and password go through SecurityElement.Escape, so characters such as & or <
            // become entities and keep the query well formed, e.g. "a&b" is sent as "a&amp;b";
            // logintype is a fixed value.
            string queryCondition = "<?xml version=\"1.0\" encoding=\"GBK\"?><root><queryCondition><logintype>6</logintype><usercelid>"
                                       + System.Security.SecurityElement.Escape(strUser) + "</usercelid><password>" + System.Security.SecurityElement.Escape(strPass) + "</password></queryCondition></root>";
            string strMsg = "";
            // Retries happen only when this first call throws; an empty reply returned without an
            // exception goes straight to the null check below.
            try
            {
                strMsg = loginClient.QueryWebService("01", SerialNo, "01R08", queryCondition);
            }
            catch
            {
                // On the first pass strMsg is still empty, so the break cannot fire and at least
                // one retry is made; later passes stop as soon as a reply has text, giving at most
                // six calls in total.
                for (int i = 0; i < 5; i++)
                {
                    if (!string.IsNullOrEmpty(strMsg))
                    {
                        break;
                    }
                    strMsg = loginClient.QueryWebService("01", SerialNo, "01R08", queryCondition);
                }
            }
            // A null or empty reply after all attempts makes the method return null, so callers
            // must check for null before reading the result.
            if (!string.IsNullOrEmpty(strMsg))
            {
                // The reply must be well-formed XML, because LoadXml inside the parser throws
                // XmlException otherwise and that exception leaves this method.
                PrireRex.Model.LoginUserInfo loginInfo = getXmlLoginUserInfo(strMsg);
                // Only when the head code is 106 does the parser fill the body fields, and only
                // then are the entered user id and password copied onto the result; for any other
                // code the object carries just what head supplied.
                if (loginInfo.Code == 106)
                {
                    loginInfo.UserCelId = strUser;
                    loginInfo.UserPassword = strPass;
                }
                return loginInfo;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        ///  获取分享列表
        /// </summary>
        /// <param name="strSessionID"></param>
        /// <returns></returns>
        public Hashtable getShareDeviceList(string strSessionID, string UserCelId)
        {
            // Sends only the session id. Unlike the login query, this value is placed into the XML
            // as given.
            string queryCondition = "<?xml version=\"1.0\" encoding=\"GBK\"?><root><queryCondition><sessionid>" + strSessionID + "</sessionid></queryCondition></root>";
            string strMsg = "";

            // The exception from the first call is swallowed, so an empty strMsg is the only
            // failure signal used below.
            try
            {
                strMsg = loginClient.QueryWebService("01", SerialNo, "01R27", queryCondition);
            }
            catch
            {
            }

            if (string.IsNullOrEmpty(strMsg))
            {
                // Up to five more attempts, each also swallowing exceptions, so the method returns
                // null rather than throwing when all six calls fail or return empty text.
                for (int i = 0; i < 5; i++)
                {
                    if (!string.IsNullOrEmpty(strMsg))
                    {
                        break;
                    }
                    try
                    {
                        strMsg = loginClient.QueryWebService("01", SerialNo, "01R27", queryCondition);
                    }
                    catch
                    {
                    }
                }
            }
            // Shared devices go through the same parser as getDeviceList, so they come back as a
            // Hashtable keyed by CameraIn, holding ItemDevice values.
            if (!string.IsNullOrEmpty(strMsg))
                return getXmlDeviceList(strMsg, UserCelId);
            return null;
        }
        #region 获取设备列表

        /// <summary>
        /// Paged query: pageIndex is written into cp and pageSize into pi, e.g. pageSize 20 and
        /// pageIndex 2 give &lt;cp&gt;2&lt;/cp&gt;&lt;pi&gt;20&lt;/pi&gt;; note that the argument
        /// order is the reverse of the element order.
        /// </summary>
        public Hashtable getDeviceList(string strSessionID, string UserCelId, int pageSize, int pageIndex)
        {

            string queryCondition = "<?xml version=\"1.0\" encoding=\"GBK\"?><root><queryCondition><sessionid>" + strSessionID + "</sessionid><cp>"
                                      + pageIndex + "</cp><pi>" + pageSize + "</pi></queryCondition></root>";
            string strMsg = "";

            // Uses the same six-attempt scheme as getShareDeviceList: the first exception is
            // swallowed, then retries run only while the reply is empty.
            try
            {
                strMsg = loginClient.QueryWebService("01", SerialNo, "01R11", queryCondition);
            }
            catch
            {
            }

            if (string.IsNullOrEmpty(strMsg))
            {
                for (int i = 0; i < 5; i++)
                {
                    if (!string.IsNullOrEmpty(strMsg))
                    {
                        break;
                    }
                    try
                    {
                        strMsg = loginClient.QueryWebService("01", SerialNo, "01R11", queryCondition);
                    }
                    catch
                    {
                    }
                }
            }
            // Null means no attempt produced text. An empty Hashtable means a reply arrived but
            // its head code was not "1" or it held no usable rows.
            if (!string.IsNullOrEmpty(strMsg))
                return getXmlDeviceList(strMsg, UserCelId);
            return null;
        }
        /// <summary>
        /// Unpaged overload. It sends the same operation code as the paged version but only the
        /// session id, with no cp or pi elements.
        /// </summary>
        public Hashtable getDeviceList(string strSessionID, string UserCelId)
        {

            string queryCondition = "<?xml version=\"1.0\" encoding=\"GBK\"?><root><queryCondition><sessionid>" + strSessionID + "</sessionid></queryCondition></root>";
            string strMsg = "";

            try
            {
                strMsg = loginClient.QueryWebService("01", SerialNo, "01R11", queryCondition);
            }
            catch
            {
            }

            // Same retry loop as the paged overload. Exceptions in each attempt are swallowed, and
            // the loop stops at the first non-empty reply.
            if (string.IsNullOrEmpty(strMsg))
            {
                for (int i = 0; i < 5; i++)
                {
                    if (!string.IsNullOrEmpty(strMsg))
                    {
                        break;
                    }
                    try
                    {
                        strMsg = loginClient.QueryWebService("01", SerialNo, "01R11", queryCondition);
                    }
                    catch
                    {
                    }
                }
            }
            if (!string.IsNullOrEmpty(strMsg))
                return getXmlDeviceList(strMsg, UserCelId);
            return null;
        }
        #endregion
        #region 从xml获取设备列表
        /// <summary>
        /// 分离xml设备列表为设备列表
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private Hashtable getXmlDeviceList(string strXml, string UserCelId)
        {
            // Builds a table from CameraIn to ItemDevice. With XmlResolver set to null, the
            // document does not resolve external resources such as DTDs while loading.
            XmlDocument docDevice = new XmlDocument();
            docDevice.XmlResolver = null;
            docDevice.LoadXml(strXml);
            XmlNode root = docDevice.DocumentElement;
            // strCode starts at "0", so a reply with no code element, or whose body comes before
            // its head, yields an empty table.
            string strCode = "0";
            string strMessage = "";
            Hashtable hash = new Hashtable();
            if (root.HasChildNodes)
            {
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.Name == "head")
                    {
                        if (node.HasChildNodes)
                        {
                            foreach (XmlNode nodeHead in node.ChildNodes)
                            {
                                if (nodeHead.Name == "code")
                                {
                                    strCode = nodeHead.InnerText;
                                }
                                else if (nodeHead.Name == "message")
                                {
                                    // The message is URL-decoded, e.g. "a+b%21" becomes "a b!";
                                    // only the code decides whether rows are read.
                                    strMessage =System.Web.HttpUtility.UrlDecode (nodeHead.InnerText);
                                }
                            }
                        }

                    }
                    else if (node.Name == "body")
                    {
                        // The break leaves the loop over the root's children, so no later element
                        // of the reply is read either.
                        if (strCode != "1") break;
                        if (node.HasChildNodes)
                        {
                            foreach (XmlNode nodeBody in node.ChildNodes)
                            {

                                if (nodeBody.Name == "row")
                                {
                                    if (nodeBody.HasChildNodes)
                                    {
                                        // One new item for each row element that has children; row
                                        // elements without children and elements with other names
                                        // add nothing.
                                        ItemDevice itemInfo = new ItemDevice();
                                        foreach (XmlNode nodeBinfo in nodeBody.ChildNodes)
                                        {
                                            if (nodeBinfo.Name == "cameraserverurl")
                                            {
                                                itemInfo.CameraServerUrl = nodeBinfo.InnerText;
                                            }
                                            else if (nodeBinfo.Name == "camerain")
                                            {
                                                itemInfo.CameraIn = nodeBinfo.InnerText;
                                            }
                                            else if (nodeBinfo.Name == "camera_type")
                                            {
                                                itemInfo.CameraType = nodeBinfo.InnerText;
                                            }
                                            else if (nodeBinfo.Name == "cameranickname")
                                            {
                                                //手机自身摄像头
                                                if (nodeBinfo.InnerText == UserCelId + "_A")
                                                {
                                                    // A nickname equal to the user id plus "_A" is shown
                                                    // with a fixed label instead, e.g. user "u1" and
                                                    // nickname "u1_A"; any other nickname is copied as
                                                    // is.
                                                    itemInfo.CameraNickName = "手机摄像头(变身)";
                                                }
                                                else
                                                {
                                                    itemInfo.CameraNickName = nodeBinfo.InnerText;
                                                }





                                            }
                                            else if (nodeBinfo.Name == "linkedtype")
                                            {
                                                // int.Parse throws FormatException on empty or
                                                // non-numeric text, as do the Parse calls for
                                                // status, access_type and the two dates. Such an
                                                // exception is not caught here or in the public
                                                // callers.
                                                itemInfo.LinkedType = int.Parse(nodeBinfo.InnerText);
                                            }
                                            else if (nodeBinfo.Name == "supportservice")
                                            {
                                                itemInfo.SupportService = nodeBinfo.InnerText;
                                            }
                                            else if (nodeBinfo.Name == "equipadmin")
                                            {
                                                itemInfo.EquipAdmin = nodeBinfo.InnerText;
                                            }
                                            else if (nodeBinfo.Name == "equippass")
                                            {
                                                itemInfo.EquipPass = nodeBinfo.InnerText;
                                            }
                                            else if (nodeBinfo.Name == "status")
                                            {
                                                itemInfo.Status = int.Parse(nodeBinfo.InnerText);
                                            }
                                            else if (nodeBinfo.Name == "activedate")
                                            {
                                                // DateTime.Parse reads the text under the current
                                                // thread culture, so the same date string can parse
                                                // differently or fail on machines with other
                                                // regional settings.
                                                itemInfo.ActiveDate = DateTime.Parse(nodeBinfo.InnerText);
                                            }
                                            else if (nodeBinfo.Name == "deactivedate")
                                            {
                                                itemInfo.DeactiveDate = DateTime.Parse(nodeBinfo.InnerText);
                                            }
                                            else if (nodeBinfo.Name == "wanip")
                                            {
                                                itemInfo.WanIp = nodeBinfo.InnerText;
                                            }
                                            else if (nodeBinfo.Name == "access_type")
                                            {
                                                itemInfo.AccessType = int.Parse(nodeBinfo.InnerText);
                                            }
                                            else if (nodeBinfo.Name == "isForward")
                                            {
                                                itemInfo.IsForward = nodeBinfo.InnerText;
                                            }
                                            else if (nodeBinfo.Name == "camerabelongto")
                                            {
                                                itemInfo.CameraBelongTo = nodeBinfo.InnerText;
                                            }
                                            else if (nodeBinfo.Name == "devicetype")
                                            {
                                                itemInfo.DeviceType = nodeBinfo.InnerText;
                                            }
                                            else if (nodeBinfo.Name == "saccescode")
                                            {
                                                itemInfo.SAccesCode = nodeBinfo.InnerText;
                                            }


                                        }
                                        // Every parsed row is marked online (1) whatever its
                                        // status element says. getDeviceStateList can later lower
                                        // it to 0.
                                        itemInfo.OnlineStatus = 1;
                                        // If two rows share a CameraIn value, the first one kept
                                        // wins and later rows are dropped.
                                        if (!hash.ContainsKey(itemInfo.CameraIn))
                                        {
                                            hash.Add(itemInfo.CameraIn, itemInfo);
                                        }

                                    }

                                }
                            }
                        }
                    }
                }
            }

            return hash;
        }
        #endregion





        #region 从xml获取登录信息

        private LoginUserInfo getXmlLoginUserInfo(string strXml)
        {
            // Parses the login reply with the same head/body layout and resolver setting as the
            // device parser. It returns a new LoginUserInfo for any well-formed reply, filled only
            // as far as the elements allow.
            XmlDocument docDevice = new XmlDocument();
            docDevice.XmlResolver = null;
            docDevice.LoadXml(strXml);
            XmlNode root = docDevice.DocumentElement;
            LoginUserInfo loginInfo = new LoginUserInfo();
            if (root.HasChildNodes)
            {
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.Name == "head")
                    {
                        if (node.HasChildNodes)
                        {
                            foreach (XmlNode nodeHead in node.ChildNodes)
                            {
                                if (nodeHead.Name == "code")
                                {
                                    // The code text must be an integer; int.Parse throws
                                    // otherwise, and the exception reaches the LoginInService
                                    // caller.
                                    loginInfo.Code = int.Parse(nodeHead.InnerText);
                                }
                                else if (nodeHead.Name == "message")
                                {
                                    loginInfo.Message = System.Web.HttpUtility.UrlDecode(nodeHead.InnerText);
                                }
                            }
                        }

                    }
                    else if (node.Name == "body")
                    {
                        // The body is read only if a head element with code 106 came before it;
                        // otherwise the loop stops and the body fields are left as constructed.
                        if (loginInfo.Code != 106) break;
                        if (node.HasChildNodes)
                        {
                            foreach (XmlNode nodeBody in node.ChildNodes)
                            {

                                // Elements are matched by name in document order, so if a name
                                // repeats, the last occurrence sets the field.
                                if (nodeBody.Name == "sessionid")
                                {
                                    loginInfo.SessionId = nodeBody.InnerText;
                                }
                                else if (nodeBody.Name == "agentid")
                                {
                                    loginInfo.AgentId = nodeBody.InnerText;
                                }
                                else if (nodeBody.Name == "servicetype")
                                {
                                    loginInfo.ServiceType = nodeBody.InnerText;
                                }
                                else if (nodeBody.Name == "agenturl")
                                {
                                    loginInfo.AgentUrl = nodeBody.InnerText;
                                }
                                else if (nodeBody.Name == "location")
                                {
                                    loginInfo.Location = nodeBody.InnerText;
                                }
                                else if (nodeBody.Name == "logintype")
                                {
                                    loginInfo.LoginType = nodeBody.InnerText;
                                }
                                else if (nodeBody.Name == "servicetype")
                                {
                                    loginInfo.ServiceType = nodeBody.InnerText;
                                }
                            }
                        }
                    }
                }
            }
            return loginInfo;
        }

        #endregion
        #region 获取设备状态列表
        /// <summary>
        /// 获取设备状态列表
        /// </summary>
        /// <param name="deviceList"></param>
        /// <returns></returns>
        public Hashtable getDeviceStateList(List<ItemDevice> deviceList)
        {
            // A null or empty list gives an empty table. Items whose CameraIn is already in the
            // table are skipped without another request, so the first item per key is kept.
            Hashtable hash = new Hashtable();
            if (deviceList != null && deviceList.Count > 0)
            {
                foreach (var item in deviceList)
                {
                    if (!hash.ContainsKey(item.CameraIn))
                    {

                        // One HTTP request per distinct device, made one after another, so the
                        // total time grows with the number of devices.
                        DDNSJsonDevice deviceState = getDeviceState(item);
                        if (deviceState != null)
                        {
                            // Status "1" maps to 1 and any other value to 0. The item is changed
                            // in place, so the objects in the caller's list change too; when the
                            // lookup gives null, OnlineStatus and LinkInfo stay as they were.
                            item.OnlineStatus = deviceState.Status == "1" ? 1 : 0;
                            item.LinkInfo = deviceState.LinkInfo;
                        }
                        hash.Add(item.CameraIn, item);
                    }
                }

            }
            return hash;
        }
        #endregion

        #region 获取设备状态
        /// <summary>
        /// 获取设备状态
        /// </summary>
        /// <param name="dItem"></param>
        /// <returns></returns>
        public PrireRex.Model.DDNSJsonDevice getDeviceState(ItemDevice dItem)
        {
            // The query uses the part of CameraIn before the first colon, e.g. "abc:8000" gives
            // bean.ddns=abc; a value without a colon is used whole, and the request goes to the
            // device's own CameraServerUrl.
            string ddnscode = dItem.CameraServerUrl + "/ddns/Device!toGetDevice.action?bean.ddns="
                              + dItem.CameraIn.Split(':')[0]
                              + "&bean.userId=2";
            // 15000 is passed to the helper as its timeout argument. A null or empty result skips
            // parsing and returns null.
            string strMsg = Unitily.getHttpWebRequest(ddnscode, 15000);
            if (!string.IsNullOrEmpty(strMsg))
            {
                try
                {
                    // A deserialization exception is swallowed, so malformed JSON, a reply without
                    // a Device object and an empty reply all give null.
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    var jsonDevice = js.Deserialize<DDNSJson>(strMsg);
                    if (jsonDevice != null && jsonDevice.Device != null)
                    {
                        return jsonDevice.Device;
                    }
                }
                catch
                {
                }
            }
            return null;
        }

        #endregion
    }
}
