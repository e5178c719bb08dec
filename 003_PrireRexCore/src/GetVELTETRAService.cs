/*
 * Wraps an HTTP handler that stores a user's device groups and GIS map placements, and also reads
 * a group map from a local JSON file and checks for updates. Each remote call builds a query
 * string from the handler address set in the constructor, a method and type pair and usually the
 * user id. It sends the request through Unitily with the arguments 1000 and UTF-8, then
 * deserializes the reply, returning null when the reply is empty. Write calls post a single form
 * field named Contract that holds a JSON object built by hand. getDeviceGroup makes no request: it
 * merges the list from getGroupInfo with a device table and gathers leftover devices into an extra
 * ungrouped group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrireRex.Model;
using System.Xml;
using PrireRex.Framework;
using Newtonsoft.Json;
using System.IO;

namespace PrireRex.Core
{
    public class GetVELTETRAService
    {
        /// <summary>
        /// Handler address used by every request; getAutoUpdaterXML also derives its fallback
        /// update URL from it.
        /// </summary>
        string webService = "";
        public GetVELTETRAService()
        {
            webService = "http://www.surveillance-portal.example/CaldeZaHandler.ashx";
        }

        public DBGroupMap getDeviceGroupMap(string UserCelId)
        {
            string urlstr = webService + "?method=GISMapAddLn&type=Get&UserID=" + UserCelId;
            // An empty or null reply yields null. A non-empty reply that is not valid JSON for
            // DBGroupMap makes JsonConvert throw, and nothing here catches it.
            string htmlstr = Unitily.getHttpWebRequest(urlstr, 1000, "UTF-8");
            if (string.IsNullOrEmpty(htmlstr)) return null;
            return JsonConvert.DeserializeObject<DBGroupMap>(htmlstr);
        }
        public DBGroupMap getConfigGroupMap(string strfilename)
        {
            // A missing file and content that fails to deserialize both give null, so callers
            // cannot tell them apart. Errors while opening or reading the file lie outside the try
            // block and reach the caller.
            FileInfo fi = new FileInfo(strfilename);
            if (fi.Exists)
            {
                using (FileStream fs = fi.OpenRead())
                using (StreamReader sr = new StreamReader(fs))
                {
                    string stmp = sr.ReadToEnd();
                    try
                    {
                        return JsonConvert.DeserializeObject<DBGroupMap>(stmp);
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
            return null;
        }
        public List<GroupItem> getGroupInfo(string UserCelId)
        {
            // Each returned item carries a pipe-separated devicelist string, which getDeviceGroup
            // splits and matches against its device table.
            string urlstr = webService + "?method=CaldeZa_DeviceGroup&type=GetList&UserID=" + UserCelId;
            string htmlstr = Unitily.getHttpWebRequest(urlstr, 1000, "UTF-8");
            if (string.IsNullOrEmpty(htmlstr)) return null;
            return JsonConvert.DeserializeObject<List<GroupItem>>(htmlstr);
        }
        public List<GISMapItem> getGISMap(string UserCelId)
        {
            string urlstr = webService + "?method=CaldeZa_DeviceGISMap&type=GetList&UserID=" + UserCelId;
            string htmlstr = Unitily.getHttpWebRequest(urlstr, 1000, "UTF-8");
            if (string.IsNullOrEmpty(htmlstr)) return null;
            return JsonConvert.DeserializeObject<List<GISMapItem>>(htmlstr);
        }
        #region 用户分组列表
        /// <summary>
        /// hstDeviceList must be non-null, since the second pass reads it even when datagroup is
        /// null or empty. Example: one group with devicelist "A|B|X" and a table keyed A, B, C
        /// gives that group [A, B], drops X and puts C in the ungrouped group.
        /// </summary>
        public List<GroupDevice> getDeviceGroup(List<GroupItem> datagroup, Hashtable hstDeviceList)
        {
            // Records every device id placed in some group so that the second pass can find the
            // devices left over.
            Hashtable hstTempCamerins = new Hashtable();
            List<GroupDevice> newdatagroup = new List<GroupDevice>();
            if (datagroup != null && datagroup.Count > 0)
            {
                foreach (GroupItem item in datagroup)
                {
                    GroupDevice newot = new GroupDevice();
                    newot.GroupID = item.groupId;
                    newot.GroupName = item.groupname;
                    newot.ParentGroupID = item.pgroupid;

                    List<string> lstDeviceUid = new List<string>();
                    if (!string.IsNullOrEmpty(item.devicelist))
                    {
                        string[] arr = item.devicelist.Split('|');
                        if (arr.Length > 0)
                        {
                            foreach (string str in arr)
                            {

                                // Ids missing from the device table are dropped. Nothing removes
                                // an id once it is used, so the same device can appear in several
                                // groups.
                                if (hstDeviceList.ContainsKey(str))
                                {
                                    lstDeviceUid.Add(str);
                                    hstTempCamerins[str] = str;
                                }
                            }
                        }
                    }
                    newot.DeviceUIDList = lstDeviceUid;
                    newdatagroup.Add(newot);
                }
            }


            GroupDevice newotherGroup = new GroupDevice();
            List<string> lstOtherDeviceUid = new List<string>();
            // Compares each device's CameraIn value with the ids collected above, so a device
            // lands in the ungrouped list only if no group listed it.
            foreach (ItemDevice dd in hstDeviceList.Values)
            {
                if (!hstTempCamerins.ContainsKey(dd.CameraIn))
                {
                    lstOtherDeviceUid.Add(dd.CameraIn);
                }
            }
            // The ungrouped group is added last and only when at least one device is left over.
            // Its fixed GroupID 1 and ParentGroupID -1 place it at the root.
            if (lstOtherDeviceUid != null && lstOtherDeviceUid.Count > 0)
            {
                newotherGroup.GroupID = 1;
                newotherGroup.GroupName = "监控中心(未分组)";
                newotherGroup.ParentGroupID = -1;
                newotherGroup.DeviceUIDList = lstOtherDeviceUid;
                newdatagroup.Add(newotherGroup);
            }
            return newdatagroup;
        }
        #endregion
        public ResultItem SaveGISMapAddLn(string UserCelId, string CameraIn, string CameraNickName, double lng, double lat, string address)
        {
            // The rnd parameter is the current time to the second, so the URL changes from one
            // second to the next.
            string urlstr = webService + "?method=GISMapAddLn&type=Save&UserID=" + UserCelId + "&rnd=" + DateTime.Now.ToString("yyyyMMddHHmmss");
            // The JSON is built by concatenation: lng and lat go in unquoted as numbers, while the
            // text values go between quotes exactly as given.
            string Contract = "Contract={\"CameraIn\":\"" + CameraIn + "\",\"CameraNickName\":\"" + CameraNickName + "\",\"lng\":" + lng + ",\"lat\":" + lat + ",\"address\":\"" + address + "\"}";
            string htmlstr = Unitily.postHttpWebRequest(urlstr, 1000, "UTF-8", Contract);
            if (!string.IsNullOrEmpty(htmlstr))
            {
                return JsonConvert.DeserializeObject<ResultItem>(htmlstr);
            }
            return null;
        }
        public ResultItem SaveAddNewGroup(string UserCelId, int pgroupid, string groupname, string CameraIns)
        {
            string urlstr = webService + "?method=BetchGroupAddDevice&type=Save&UserID=" + UserCelId;
            // pgroupid is sent as a quoted string, and CameraIns is passed through as one string
            // value rather than a JSON array.
            string Contract = "Contract={\"pgroupid\":\"" + pgroupid + "\",\"groupname\":\"" + groupname + "\",\"CameraIns\":\"" + CameraIns + "\"}";
            string htmlstr = Unitily.postHttpWebRequest(urlstr, 1000, "UTF-8", Contract);
            if (!string.IsNullOrEmpty(htmlstr))
            {
                return JsonConvert.DeserializeObject<ResultItem>(htmlstr);
            }
            return null;
        }
        public ResultItem SaveRenameGroup(string UserCelId, int groupid, string groupname)
        {
            string urlstr = webService + "?method=RenameGroup&type=Save&UserID=" + UserCelId;
            // groupId is quoted here as well, matching the other Save methods that send numeric
            // ids as strings.
            string Contract = "Contract={\"groupId\":\"" + groupid + "\",\"groupname\":\"" + groupname + "\"}";
            string htmlstr = Unitily.postHttpWebRequest(urlstr, 1000, "UTF-8", Contract);
            if (!string.IsNullOrEmpty(htmlstr))
            {
                return JsonConvert.DeserializeObject<ResultItem>(htmlstr);
            }
            return null;
        }
        public ResultItem SaveDelGroup(string UserCelId, int groupId)
        {
            string urlstr = webService + "?method=DelGroup&type=Save&UserID=" + UserCelId;
            string Contract = "Contract={\"groupId\":\"" + groupId + "\"}";
            string htmlstr = Unitily.postHttpWebRequest(urlstr, 1000, "UTF-8", Contract);
            if (!string.IsNullOrEmpty(htmlstr))
            {
                return JsonConvert.DeserializeObject<ResultItem>(htmlstr);
            }
            return null;
        }
        public ResultItem BetchDeviceGroup(string UserCelId, string CameraIns, int groupId)
        {
            string urlstr = webService + "?method=BetchDeviceGroup&type=Save&UserID=" + UserCelId;
            // This posts a list of devices with a target group id to the BetchDeviceGroup method.
            string Contract = "Contract={\"CameraIns\":\"" + CameraIns + "\",\"GroupId\":\"" + groupId + "\"}";
            string htmlstr = Unitily.postHttpWebRequest(urlstr, 1000, "UTF-8", Contract);
            if (!string.IsNullOrEmpty(htmlstr))
            {
                return JsonConvert.DeserializeObject<ResultItem>(htmlstr);
            }
            return null;
        }
        /// <summary>
        /// 检查自动更新
        /// </summary>
        /// <returns></returns>
        public AutoUpdater getAutoUpdater() {
            // Unlike the other requests, this one sends no user id.
            string urlstr = webService + "?method=AutoUpdater&type=AutoUpdater";
            string htmlstr = Unitily.getHttpWebRequest(urlstr, 1000, "UTF-8");
            if (string.IsNullOrEmpty(htmlstr))
            {
                return null;
            }
            else
            {
                // Parse errors raised by getAutoUpdaterXML are not caught here and reach the
                // caller.
                return getAutoUpdaterXML(htmlstr);
            }
        }
        public AutoUpdater getAutoUpdaterXML(string strXML)
        {
            XmlDocument xmld = new XmlDocument();
            // With the resolver set to null, LoadXml does not fetch external resources that the
            // document refers to.
            xmld.XmlResolver = null;
            xmld.LoadXml(strXML);
            XmlNode xmlns = xmld.DocumentElement;
            AutoUpdater ret = new AutoUpdater();
            // If the root element has no children, the result keeps its default values and gets no
            // fallback UpdateUrl.
            if (xmlns.HasChildNodes)
            {
                foreach (XmlNode xnn in xmlns.ChildNodes)
                {
                    // Only Updater children are read. If there are several, later ones overwrite
                    // earlier values field by field.
                    if (xnn.Name == "Updater")
                    {
                        if (xnn.HasChildNodes)
                        {
                            foreach (XmlNode xn in xnn.ChildNodes)
                            {
                                if (xn.Name == "UpdateUrl")
                                {
                                    ret.UpdateUrl = xn.InnerText;
                                }
                                else if (xn.Name == "MainVersion")
                                {
                                    ret.MainVersion = xn.InnerText;
                                }
                                else if (xn.Name == "LastUpdateTime")
                                {
                                    // The text is converted by Unitily.convertDatetime; its
                                    // handling of bad input is not visible here.
                                    ret.LastUpdateTime = Unitily.convertDatetime(xn.InnerText);
                                }
                                else if (xn.Name == "UpdateDescription")
                                {
                                    ret.UpdateDescription = xn.InnerText;
                                }
                            }
                        }
                    }
                    // This check runs after every root child, not once at the end. If a
                    // non-Updater child comes first, the fallback is set, then a later Updater's
                    // UpdateUrl replaces it. Example: a handler path ending in /a/b/h.ashx gives
                    // /a/b/AutoUpdater.
                    if (string.IsNullOrEmpty(ret.UpdateUrl))
                    {
                        ret.UpdateUrl = webService.Substring(0, webService.LastIndexOf('/')) + "/AutoUpdater";
                    }
                }
            }
            return ret;
        }
    }
}
