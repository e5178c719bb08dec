/*
 * Static helpers with no shared state, each called on its own: zip extraction, MD5, DES and
 * HMAC-SHA1 string transforms, appSettings XML editing, QR bitmaps, local IPv4 lookup, HTTP
 * GET/POST text fetches, a password rule, camera info read over HTTP, version files, duration
 * text, and group/GIS JSON plus small file I/O. A few chains exist: UnZipFile checks each entry
 * with IsInsideFolder, getHKDeviceInfo fetches through the credentialed getHttpWebRequest,
 * getGISGroup joins device lists through getGroupDevices before its text goes to WriteGISGroup,
 * and saveVersion writes the file that getVersion reads. Most failures come back as false, "" or
 * null rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Security;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Zip;
using System.Net;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Drawing;
using System.Xml;
using PrireRex.Model;

namespace PrireRex.Framework
{
    public class Unitily
    {
        /// <summary>
        /// 解压zip包
        /// </summary>
        /// <param name="zipFilePath">要解压的zip文件路径</param>
        /// <param name="unZipDir">解压到文件夹,默认放到当前目录下</param>
        /// <param name="strpassword">解压缩密码</param>
        /// <returns>返回成功true,不成功返回false</returns>
        public static bool UnZipFile(string zipFilePath, string unZipDir, string strpassword)
        {

            // A null path is not caught here, but File.Exists returns false for null, so it also
            // ends in false below.
            if (zipFilePath == string.Empty)
            {
                return false;
            }

            if (!System.IO.File.Exists(zipFilePath))
            {
                return false;
            }

            if (unZipDir == string.Empty)
            {
                // Default target is the archive path with its file name replaced by the name
                // without extension, e.g. "C:\data\pack.zip" becomes "C:\data\pack".
                unZipDir = zipFilePath.Replace(Path.GetFileName(zipFilePath), Path.GetFileNameWithoutExtension(zipFilePath));
            }
            // Entry names are later appended straight onto unZipDir, so it must end in a
            // separator.
            if (!unZipDir.EndsWith("//"))
                unZipDir += "//";
            if (!Directory.Exists(unZipDir))
            {
                Directory.CreateDirectory(unZipDir);
            }

            try
            {
                // Any failure while reading or writing ends in the catch below and returns false;
                // entries already written before the failure stay on disk.
                using (ZipInputStream s = new ZipInputStream(System.IO.File.OpenRead(zipFilePath)))
                {
                    ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        // Entries whose resolved path falls outside the target directory, e.g. a
                        // name like "../x.txt", are skipped rather than written.
                        if (!IsInsideFolder(unZipDir, unZipDir + theEntry.Name))
                        {
                            continue;
                        }
                        string directoryName = Path.GetDirectoryName(theEntry.Name);
                        string fileName = Path.GetFileName(theEntry.Name);
                        // Creates any nested folders named in the entry before the file is created
                        // inside them.
                        if (directoryName.Length > 0)
                        {
                            Directory.CreateDirectory(unZipDir + directoryName);
                        }
                        if (!directoryName.EndsWith("//"))
                            directoryName += "//";
                        // Directory-only entries (names ending in a slash) have an empty file
                        // name, so only their folder is created.
                        if (fileName != String.Empty)
                        {
                            using (FileStream streamWriter = System.IO.File.Create(unZipDir + theEntry.Name))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];
                                // Copies the current entry's data in 2048-byte chunks; Read
                                // returns 0 at the end of the entry, which ends the loop.
                                while (true)
                                {
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only if path, after full resolution, lies under baseDir; Path.GetFullPath
        /// collapses ".." segments before the comparison.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            string fullBase = Path.GetFullPath(baseDir);
            // The trailing separator stops a sibling such as "C:\out2\a" from matching base
            // "C:\out" by prefix alone.
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                fullBase += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            // Case-insensitive, matching path comparison on Windows file systems.
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }
        //用户密码的MD5加密
        public static string MD5Encrypt(string PasswordString)
        {
            // Returns the MD5 digest of the password as a hexadecimal string produced by the
            // ASP.NET forms authentication helper.
            string CiphertextB = FormsAuthentication.HashPasswordForStoringInConfigFile(PasswordString, "MD5");
            return CiphertextB;
        }

        #region DES 加密解密算法
        /// <summary>
        /// DES加密字符串
        /// </summary>
        /// <param name="strText">待加密字符串</param>
        /// <param name="strEncrKey">密钥</param>
        /// <returns>加密成功返回加密后的字符串，失败返回错误信息</returns>
        public static string DesEncrypt(string strText, string strEncrKey)
        {
            byte[] byKey = null;
            byte[] IV = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };

            try
            {
                // Only the first 8 characters of the key are used; a shorter key throws and yields
                // the "error:" string. Non-ASCII characters encode to more than 8 UTF-8 bytes,
                // which DES rejects.
                byKey = System.Text.Encoding.UTF8.GetBytes(strEncrKey.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] inputByteArray = Encoding.UTF8.GetBytes(strText);
                MemoryStream ms = new MemoryStream();
                // Uses the provider's default mode and padding with the fixed IV above; DesDecrypt
                // uses the same IV, so the two only round-trip with each other.
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(byKey, IV), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                // Success gives Base64 text; failure gives text starting with "error:", so callers
                // can tell them apart only by that prefix.
                return Convert.ToBase64String(ms.ToArray());
            }
            catch (System.Exception error)
            {
                return "error:" + error.Message + "\r";
            }
        }

        /// <summary>
        /// DES解密字符串
        /// </summary>
        /// <param name="strText">待解密字符串</param>
        /// <param name="sDecrKey">密钥,要求为8位</param>
        /// <returns>解密成功返回解密后的字符串，失败返回错误信息</returns>
        public static string DesDecrypt(string strText, string sDecrKey)
        {
            byte[] byKey = null;
            byte[] IV = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            // A null strText throws here, outside the try, so the exception reaches the caller
            // instead of becoming an "error:" string.
            byte[] inputByteArray = new byte[strText.Length];

            try
            {
                // Key rule matches DesEncrypt: the first 8 characters, UTF-8 encoded.
                byKey = System.Text.Encoding.UTF8.GetBytes(sDecrKey.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // Input must be the Base64 output of DesEncrypt; invalid Base64 or a wrong key
                // ends in the catch.
                inputByteArray = Convert.FromBase64String(strText);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(byKey, IV), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                System.Text.Encoding encoding = new UTF8Encoding();
                return encoding.GetString(ms.ToArray());
            }
            catch (System.Exception error)
            {
                return "error:" + error.Message + "\r";
            }
        }
        #endregion
        #region Hmac-Sha1 加密解密算法
        /// <summary>
        /// HmacSha1加密字符串
        /// </summary>
        /// <param name="input">待加密字符串</param>
        /// <param name="key">密钥</param>
        /// <returns>加密后的字符串</returns>
        public static string HmacSha1(string input, string key)
        {
            // Key and input are encoded with Encoding.Default, the system code page, so non-ASCII
            // input can hash differently on machines with different code pages.
            HMACSHA1 hmac_sha1 = new HMACSHA1(Encoding.Default.GetBytes(key));

            hmac_sha1.Initialize();
            MemoryStream stream1 = new MemoryStream(Encoding.Default.GetBytes(input));

            // Produces 40 lowercase hex characters, e.g. "3f2a..." with the dashes from
            // BitConverter removed.
            return BitConverter.ToString(hmac_sha1.ComputeHash(stream1)).Replace("-", "").ToLower();
        }
        #endregion
        /// <summary>获取当前UTC时间距1970-01-01的秒数
        /// 
        /// </summary>
        /// <returns>Unix时间戳(秒)</returns>
        public static long GetUnixTimeStamp()
        {
            DateTime UtcNow = System.DateTime.UtcNow;
            DateTime dt1970 = new DateTime(1970, 1, 1, 0, 0, 0);
            TimeSpan ts = UtcNow - dt1970;
            // Convert.ToInt64 rounds to the nearest whole second (ties to even), so 1.5 s elapsed
            // gives 2 rather than 2 being reached only after a full second.
            long times = Convert.ToInt64(ts.TotalSeconds);
            return times;
        }

        #region AppSettings操作

        /// <summary>
        /// 写入AppSettings数据
        /// </summary>
        /// <param name="configPath">配置文件路径</param>
        /// <param name="appKey">键</param>
        /// <param name="appValue">值</param>
        public static bool SetAppConfig(string configPath, string appKey, string appValue)
        {

            XmlDocument doc = new XmlDocument();
            // Load failures (missing file, bad XML) are not caught and propagate; only Save
            // failures return false.
            doc.Load(configPath);
            // Takes the first appSettings element anywhere in the document; if none exists one is
            // created under the root element.
            XmlNode xNode = doc.SelectSingleNode("//appSettings");

            XmlElement xElem1;
            XmlElement xElem2;
            if (xNode == null)
            {
                xElem1 = doc.CreateElement("appSettings");
                xNode = xElem1;
                doc.DocumentElement.AppendChild(xNode);
            }
            // The "//" XPath searches the whole document, so any add element with this key is
            // updated even outside the chosen appSettings node.
            xElem1 = (XmlElement)xNode.SelectSingleNode("//add[@key='" + appKey + "']");
            // Existing key: only its value is replaced; otherwise a new add element is appended
            // under appSettings.
            if (xElem1 != null) xElem1.SetAttribute("value", appValue);
            else
            {
                xElem2 = doc.CreateElement("add");
                xElem2.SetAttribute("key", appKey);
                xElem2.SetAttribute("value", appValue);
                xNode.AppendChild(xElem2);
            }

            try
            {
                doc.Save(configPath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <param name="configPath">程序路径(不含.config)</param>
        /// <param name="appKey">键</param>
        /// <returns></returns>
        public static string GetAppConfig(string configPath, string appKey)
        {

            XmlDocument doc = new XmlDocument();
            // Unlike SetAppConfig, the path is given without ".config" and the extension is added
            // here.
            doc.Load(configPath + ".config");
            XmlNode xNode = doc.SelectSingleNode("//appSettings");
            // If the file has no appSettings element, xNode is null and this line throws.
            XmlElement xElem1 = (XmlElement)xNode.SelectSingleNode("//add[@key='" + appKey + "']");
            if (xElem1 != null)
            {
                // An add element with the key but no value attribute throws here; a missing key
                // returns null.
                return xElem1.Attributes["value"].Value;
            }
            else
                return null;
        }
        #endregion


        /// <summary>
        /// 获取二维码图片
        /// </summary>
        /// <param name="writeStr"></param> 
        /// <returns></returns> 
        public static System.Drawing.Bitmap getcode(string writeStr)
        {
            // Encodes the text in byte mode with the lowest error-correction level; the scale sets
            // how many pixels each QR module is drawn with, so the bitmap grows with the amount of
            // text.
            ThoughtWorks.QRCode.Codec.QRCodeEncoder qrCodeEncoder = new ThoughtWorks.QRCode.Codec.QRCodeEncoder();
            qrCodeEncoder.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.BYTE;//编码模式(注:不能忘了加ThoughtWorks.QRCode.dll的引用)
            qrCodeEncoder.QRCodeScale = 60;//大小 
            qrCodeEncoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.L;
            qrCodeEncoder.QRCodeVersion = 0;
            Bitmap image;
            image = qrCodeEncoder.Encode(writeStr);
            return image;
        }

        #region 获取WebService返回的XML流

        /// <summary>
        /// 获取InternetManger网络模块的IP地址，以确保是访问到局域网的IP地址
        /// </summary>
        /// <returns></returns>
        public static System.Net.IPAddress getNetworkInterface()
        {
            // Returns the first IPv4 unicast address of the first Wi-Fi or Ethernet adapter whose
            // name contains "本地连接"; interfaces of other types or names, and adapters holding only
            // IPv6, are passed over, and null means none matched.
            NetworkInterface[] fNetWorks = NetworkInterface.GetAllNetworkInterfaces();
            if (fNetWorks != null && fNetWorks.Length > 0)
            {
                for (int i = 0; i < fNetWorks.Length; i++)
                {
                    NetworkInterface fNetWork = fNetWorks[i];
                    if (fNetWork.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || fNetWork.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        if (fNetWork.Name.Contains("本地连接"))
                        {
                            foreach (UnicastIPAddressInformation ip in fNetWork.GetIPProperties().UnicastAddresses)
                            {
                                if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    return ip.Address;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// GET with the given timeout in milliseconds, decoded with Encoding.Default.
        /// </summary>
        public static string getHttpWebRequest(string strUrl, int timeout)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(strUrl);
                webRequest.Timeout = timeout;
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)webRequest.GetResponse())
                using (StreamReader sr = new StreamReader(httpWebResponse.GetResponseStream(), System.Text.Encoding.Default))
                {
                    // Lines are appended without their line breaks, so the returned text is the
                    // body with all newlines removed.
                    while (-1 != sr.Peek())
                    {
                        builder.Append(sr.ReadLine());
                    }
                }
                return builder.ToString();
            }
            catch
            {
                // Any failure, including a non-success HTTP status (GetResponse throws for these),
                // returns "", which is indistinguishable from an empty body.
                return "";
            }
        }

        /// <summary>
        /// Http超时方法
        /// </summary>
        /// <param name="strUrl"></param>
        /// <returns></returns>
        public static string getHttpWebRequest(string strUrl, int timeout, string strEncode)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(strUrl);
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)webRequest.GetResponse())
                using (StreamReader sr = new StreamReader(httpWebResponse.GetResponseStream(), System.Text.Encoding.GetEncoding(strEncode)))
                {
                    while (-1 != sr.Peek())
                    {
                        builder.Append(sr.ReadLine());
                    }
                }
                return builder.ToString();
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// Sends strParm as a form-urlencoded POST body; the caller must supply it already
        /// URL-encoded. The same encoding encodes the body and decodes the reply.
        /// </summary>
        public static string postHttpWebRequest(string strUrl, int timeout, string strEncode, string strParm)
        {
            // Failures from here until GetResponse (bad encoding name, connection errors opening
            // the request stream) are not caught and reach the caller.
            Encoding encoding = Encoding.GetEncoding(strEncode);
            byte[] mybyte = encoding.GetBytes(strParm);
            var webRequest = (HttpWebRequest)WebRequest.Create(strUrl);
            webRequest.Method = "POST";
            webRequest.ContentType = "application/x-www-form-urlencoded";
            webRequest.ContentLength = mybyte.Length;
            System.IO.Stream stream = webRequest.GetRequestStream();
            stream.Write(mybyte, 0, mybyte.Length);
            stream.Close();

            WebResponse webResponse = null;
            try
            {
                // Only a failure to get the response is turned into "".
                webResponse = webRequest.GetResponse();
            }
            catch
            {
                return "";
            }

            Stream receiveStream = webResponse.GetResponseStream();

            StreamReader _read = new StreamReader(receiveStream, encoding);
            Char[] read = new Char[256];

            int count = _read.Read(read, 0, 256);

            // Starts as null, so an empty response body returns null rather than "".
            string str = null;
            while (count > 0)
            {
                // Reads the reply in 256-character chunks; Read returns 0 at the end of the
                // stream.
                str += new String(read, 0, count);
                count = _read.Read(read, 0, 256);
            }
            _read.Close();

            webResponse.Close();
            return str;
        }

        /// <summary>
        /// 获取民航项目中XML的返回流数据结果
        /// </summary>
        /// <param name="strUrl"></param>
        /// <returns></returns>
        public static string getHttpWebRequest(string strUrl, string username, string strpassword, int timeout)
        {
            // Same as the timeout overload but authenticates with the given user name and
            // password; getHKDeviceInfo calls it with a 1000 ms timeout.
            try
            {
                StringBuilder builder = new StringBuilder();
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(strUrl);
                webRequest.Timeout = timeout;
                NetworkCredential credential = new NetworkCredential(username, strpassword);
                webRequest.Credentials = credential;
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)webRequest.GetResponse())
                using (StreamReader sr = new StreamReader(httpWebResponse.GetResponseStream(), System.Text.Encoding.Default))
                {
                    while (-1 != sr.Peek())
                    {
                        builder.Append(sr.ReadLine());
                    }
                }
                return builder.ToString();
            }
            catch
            {
                return "";
            }
        }
        #endregion

        #region 判断密码强度
        /// <summary>
        ///密码强度判断 
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public static bool PasswordStrength(string password)
        {

            // A null password throws here; the empty-string check is already covered by the length
            // test, so anything shorter than 8 characters fails.
            if (password == "" || password.Length < 8)
            {


                return false;

            }

            int iNum = 0;
            int iLow = 0;
            int iSymbol = 0;
            // Upper- and lower-case ASCII letters both count toward iLow; anything else, including
            // non-ASCII letters and spaces, counts as a symbol.
            foreach (char c in password)
            {
                if (c >= '0' && c <= '9')
                {
                    iNum++;
                }
                else if (c >= 'a' && c <= 'z')
                {
                    iLow++;
                }
                else if (c >= 'A' && c <= 'Z')
                {
                    iLow++;
                }
                else iSymbol++;




            }

            // Rejects passwords made of a single class: only digits, only letters, or only
            // symbols. E.g. "abcdefgh" fails, "abcd1234" passes.
            if (iLow == 0 && iSymbol == 0)
            {
                return false;
            }
            else if (iNum == 0 && iLow == 0)
            {
                return false;
            }
            else if (iNum == 0 && iSymbol == 0)
            {
                return false;
            }
            // Every path from here returns true, so any password of 8 or more characters with at
            // least two of the three classes is accepted.
            if (iLow == 0)
            {
                return true;
            }
            if (iSymbol == 0)
            {
                return true;
            }
            if (iNum == 0)
            {
                return true;
            }
            return true;

        }

        #endregion

        #region 获取本地设备信息

        public static ItemLocalDevice getLocalDeviceInfo(localDevice lDevice)
        {
            // Only the DeviceTypeEnum.Hk search type is handled; any other type returns null.
            if (lDevice.SearchType == DeviceTypeEnum.Hk)//海康摄像机
            {
                return getHKDeviceInfo(lDevice);
            }
            return null;
        }

        /// <summary>
        /// HK摄像机获取信息
        /// </summary>
        /// <param name="lDevice"></param>
        /// <returns></returns>
        private static ItemLocalDevice getHKDeviceInfo(localDevice lDevice)
        {
            ItemLocalDevice eDevice = new ItemLocalDevice();
            string strUrl = "http://" + lDevice.Ip + "/ISAPI/MegaPlatform/PlatformAccess";
            // Fetches the platform access XML with fixed credentials and a one-second timeout; any
            // HTTP failure gives "" and the method returns null.
            string strxml = getHttpWebRequest(strUrl, "admin", "12345", 1000);
            if (string.IsNullOrEmpty(strxml))
                return null;
            // 加载XML
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while parsing;
            // malformed XML still throws from LoadXml and is not caught.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(strxml);
            XmlElement xmleLevel = xmldoc.DocumentElement;
            if (xmleLevel.HasChildNodes)
            {
                foreach (XmlNode xnlCustomList in xmleLevel.ChildNodes)
                {
                    if (xnlCustomList.Name == "customList")
                    {
                        if (xnlCustomList.HasChildNodes)
                        {
                            // The counter runs across all roContent elements under every roCustom
                            // in one customList, so their order in the reply decides which field
                            // each fills; from the fifth onward values are ignored.
                            int intIndex = 0;
                            foreach (XmlNode xnRoCustom in xnlCustomList.ChildNodes)
                            {
                                if (xnRoCustom.Name == "roCustom")
                                {
                                    if (xnRoCustom.HasChildNodes)
                                    {
                                        foreach (XmlNode xnRoContent in xnRoCustom.ChildNodes)
                                        {
                                            if (xnRoContent.Name == "roContent")
                                            {
                                                if (intIndex == 0)
                                                {
                                                    // Position 0 fills CameraServerUrl, 1 Port, 2
                                                    // CameraIn, 3 AlarmService.
                                                    eDevice.CameraServerUrl = xnRoContent.InnerText;
                                                }
                                                else if (intIndex == 1)
                                                {
                                                    int tempPort = 80;
                                                    // int.TryParse writes 0 into tempPort when parsing
                                                    // fails, so non-numeric text gives Port 0.
                                                    int.TryParse(xnRoContent.InnerText, out tempPort);
                                                    eDevice.Port = tempPort;
                                                }
                                                else if (intIndex == 2)
                                                {
                                                    eDevice.CameraIn = xnRoContent.InnerText;
                                                }
                                                else if (intIndex == 3)
                                                {
                                                    eDevice.AlarmService = xnRoContent.InnerText;
                                                }
                                                intIndex++;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (eDevice != null)
            {
                // The nickname defaults to the IP, and the stored equipment credentials are the
                // same fixed pair used for the request above.
                eDevice.CameraNickName = lDevice.Ip;
                eDevice.Ip = lDevice.Ip;
                eDevice.SearchType = lDevice.SearchType;

                eDevice.EquipAdmin = "admin";
                eDevice.EquipPass = "12345";

                return eDevice;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// 将字符串转换为日期类型，如果转换失败返回当前日期
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static DateTime convertDatetime(string strValue)
        {
            DateTime dtTemp = DateTime.Now;
            // Parsing uses the current culture; on failure the current local time is returned, so
            // callers cannot tell a bad string from "now".
            if (DateTime.TryParse(strValue, out dtTemp))
            {
                return dtTemp;
            }
            else
            {
                return DateTime.Now;
            }
        }


        public static string getVersion(string strpath)
        {
            FileInfo fileInfo = new FileInfo(strpath);
            if (fileInfo.Exists)
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(strpath);
                    XmlElement xmlElement = xmlDoc.DocumentElement;
                    // Returns the root element's mainVersion attribute; a missing file, missing
                    // attribute or unreadable XML all return "".
                    if (xmlElement.HasAttribute("mainVersion"))
                    {
                        return xmlElement.Attributes["mainVersion"].Value;
                    }
                }
                catch
                {
                    return "";
                }

            }
            return "";
        }

        /// <summary>
        /// 自动检测软件版本使用
        /// </summary>
        /// <param name="strVersion"></param>
        /// <returns></returns>
        public static bool saveVersion(string strVersion)
        {
            try
            {
                // The version is stored with a "V" prefix, e.g. "1.2" becomes mainVersion="V1.2",
                // which is what getVersion later returns. It is inserted into the XML text
                // unescaped, so a quote or "<" in it makes LoadXml throw and the method return
                // false.
                string strXml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><VersionInfo mainVersion=\"V" + strVersion + "\"></VersionInfo>";
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(strXml);
                // Saved relative to the process's current working directory, not a fixed path.
                xmlDoc.Save("VersionInfo.xml");
                return true;
            }
            catch
            {
                return false;
            }

        }


        /// <summary>
        /// 获取时间差时长
        /// </summary>
        /// <param name="dtstart"></param>
        /// <param name="dtend"></param>
        /// <returns></returns>
        public static string getTimeSpans(DateTime dtstart, DateTime dtend)
        {
            TimeSpan dtSpan = dtend - dtstart;
            // Total seconds are rounded to a whole number, then split into hours, minutes and
            // seconds.
            int intSecond = Convert.ToInt32(dtSpan.TotalSeconds);
            int intHour = intSecond / 3600;
            int intMinute = (intSecond - (intHour * 3600)) / 60;
            int intS = intSecond - (intHour * 3600) - (intMinute * 60);
            string strTime = "";
            // Zero parts are left out: 3725 s gives "1小时2分钟5秒", 3600 s gives "1小时". A zero or
            // negative span gives "" because every part is then zero or negative.
            if (intHour > 0)
            {
                strTime += intHour.ToString() + "小时";
            }
            if (intMinute > 0)
            {
                strTime += intMinute.ToString() + "分钟";
            }
            if (intS > 0)
            {
                strTime += intS.ToString() + "秒";
            }
            return strTime;
        }

        #region 手动打开服务器监控session 方法
        /// <summary>
        /// Builds a JSON object of the form {"GISMap":[...],"Group":[...]} by hand; null or empty
        /// lists give empty arrays. String values are inserted unescaped, so they must not contain
        /// quotes or backslashes for the JSON to stay valid.
        /// </summary>
        public static string getGISGroup(List<GroupDevice> dtDeviceGroup, List<GISMapItem> dtGisMap)
        {

            StringBuilder strGIS = new StringBuilder();
            strGIS.Append("{\"GISMap\":[");

            if (dtGisMap != null && dtGisMap.Count > 0)
            {
                int intIndex = 0;
                foreach (GISMapItem gis in dtGisMap)
                {
                    // The comma is placed before every item except the first, so no trailing comma
                    // is written.
                    if (intIndex > 0) strGIS.Append(",");
                    strGIS.Append("{");
                    strGIS.AppendFormat("\"CameraIn\":\"{0}\",\"lng\":{1},\"lat\":{2},\"address\":\"{3}\"",
                        gis.CameraIn, gis.lng, gis.lat, gis.address);
                    strGIS.Append("}");
                    intIndex++;
                }
            }

            strGIS.Append("],");

            strGIS.Append("\"Group\":[");
            if (dtDeviceGroup != null && dtDeviceGroup.Count > 0)
            {
                int intIndex = 0;
                foreach (GroupDevice groupD in dtDeviceGroup)
                {



                    // Leaves out the group with ID 1 named "监控中心(未分组)"; the counter only advances
                    // for emitted groups, so comma placement stays correct after the skip.
                    if (!(groupD.GroupID == 1 && groupD.GroupName == "监控中心(未分组)"))
                    {
                        if (intIndex > 0) strGIS.Append(",");
                        strGIS.Append("{");
                        strGIS.AppendFormat("\"groupId\":{0},\"pgroupid\":{1},\"groupname\":\"{2}\",\"devicelist\":\"{3}\"",
                            groupD.GroupID, groupD.ParentGroupID, groupD.GroupName, getGroupDevices(groupD.DeviceUIDList));
                        strGIS.Append("}");
                        intIndex++;
                    }
                }
            }
            strGIS.Append("]}");
            return strGIS.ToString();
        }


        /// <summary>
        /// Replaces the file: an existing one is deleted first, so the seek to the end still writes
        /// from position 0 and the text is followed by one line break.
        /// </summary>
        public static void WriteGISGroup(string strJson, string fileName)
        {
            FileInfo fileInfo = new FileInfo(fileName);//文件的路径
            if (fileInfo.Exists)
                fileInfo.Delete();
            using (FileStream manWriterFile = fileInfo.OpenWrite())
            {
                StreamWriter Writer = new StreamWriter(manWriterFile);
                Writer.BaseStream.Seek(0, SeekOrigin.End);
                Writer.WriteLine(strJson);
                Writer.Flush();
                Writer.Close();
            }
        }

        /// <summary>
        /// 设备分组和在线设备
        /// </summary>
        /// <param name="dList"></param>
        /// <returns></returns>
        private static string getGroupDevices(List<string> dList)
        {
            // Joins device IDs with "|", e.g. ["a","b","c"] gives "a|b|c"; a null or empty list
            // gives "".
            if (dList != null && dList.Count > 0)
            {
                string strDList = "";
                int intIndex = 0;
                foreach (string strD in dList)
                {
                    if (intIndex > 0) strDList += "|";
                    strDList += strD;
                    intIndex++;
                }
                return strDList;
            }
            else
            {
                return "";
            }

        }
        #endregion

        #region


        /// <summary>
        /// Returns the whole file as text; a missing file or any read error returns "".
        /// StreamReader picks the encoding from a byte-order mark and otherwise reads UTF-8.
        /// </summary>
        public static string ReadNoAlarmConfig(string strPath)
        {
            FileInfo fileInfo = new FileInfo(strPath);//文件的路径
            if (fileInfo.Exists)
            {
                try
                {
                    using (FileStream manWriterFile = fileInfo.OpenRead())
                    {
                        using (StreamReader Writer = new StreamReader(manWriterFile))
                        {
                            string strValue = Writer.ReadToEnd();
                            Writer.Close();
                            manWriterFile.Close();
                            manWriterFile.Dispose();
                            return strValue;
                        }
                    }
                }
                catch
                {
                    return "";
                }
            }
            return "";
        }

        #endregion
    }
}
