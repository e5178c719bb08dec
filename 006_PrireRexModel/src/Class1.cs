/*
 * Plain data holders with no behaviour: each class pairs private fields with public get/set
 * properties and adds no validation, conversion or defaults beyond what the language gives.
 * Several types nest others: DBGroupMap holds lists of GISMapItem and GroupItem, AlarmPush wraps
 * one AlarmPayLoad with an int tag, AlarmResult holds AlarmItem entries, CloudResult holds File
 * entries, RecordData holds RecordFile entries and Rotate holds ItemDevice entries. No field has
 * an initializer and no class declares a constructor, so every string, list, array and nested
 * object starts null, every number starts at 0 and every bool starts false. No class has static
 * state, and none needs calls in a set order. Count-like members such as FileCount, ResultCount
 * and Size are stored beside the collections they describe and are never derived from them.
 */
using System;

namespace PrireRex.Model
{
    /// <summary>
    /// 禁用帐户
    /// </summary>
    public class ItemDisAccount
    {
        /// <summary>
        /// None of these strings is checked or trimmed, so null, empty and whitespace values all
        /// pass through unchanged.
        /// </summary>
        private string _accessCode;
        public string AccessCode
        {
            get { return _accessCode; }
            set { _accessCode = value; }
        }
        /// <summary>
        /// ActiveDate and DeactiveDate are strings, not DateTime, so comparing them without parsing
        /// is a text comparison; for example "9" sorts after "10" as text.
        /// </summary>
        private string _activeDate;
        public string ActiveDate
        {
            get { return _activeDate; }
            set { _activeDate = value; }
        }

        /// <summary>
        /// A serializer that maps by property name reads and writes the exact spellings CaneraIn
        /// and CaneraNickName, so renaming either changes the name it expects.
        /// </summary>
        private string _caneraIn;
        public string CaneraIn
        {
            get { return _caneraIn; }
            set { _caneraIn = value; }
        }

        private string _caneraNickName;
        public string CaneraNickName
        {
            get { return _caneraNickName; }
            set { _caneraNickName = value; }
        }

        /// <summary>
        /// Status is free text; nothing limits it to a fixed set, so readers must match whatever
        /// values the producer writes.
        /// </summary>
        private string _status;
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        private string _userCelId;
        public string UserCelId
        {
            get { return _userCelId; }
            set { _userCelId = value; }
        }

        private string _deactiveDate;
        public string DeactiveDate
        {
            get { return _deactiveDate; }
            set { _deactiveDate = value; }
        }
    }

    /// <summary>
    /// One point on a map, keyed by CameraIn; the lower-case names lng, lat and address are what a
    /// name-based serializer sees.
    /// </summary>
    public class GISMapItem
    {
        private string _cameraIn;
        public string CameraIn
        {
            get { return _cameraIn; }
            set { _cameraIn = value; }
        }
        /// <summary>
        /// lng and lat are doubles that default to 0, so an item whose coordinates were never set
        /// reads as the point (0, 0), and nothing in this type can tell that apart from real
        /// coordinates.
        /// </summary>
        private double _lng;
        public double lng
        {
            get { return _lng; }
            set { _lng = value; }
        }
        private double _lat;
        public double lat
        {
            get { return _lat; }
            set { _lat = value; }
        }
        private string _address;
        public string address
        {
            get { return _address; }
            set { _address = value; }
        }
    }

    /// <summary>
    /// GroupItem keeps a group's devices as one string in devicelist, while GroupDevice keeps them
    /// as a List&lt;string&gt;; moving data between the two needs an explicit split or join.
    /// </summary>
    public class GroupItem
    {
        private int _groupId;
        public int groupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }
        /// <summary>
        /// pgroupid and groupId both default to 0, so a 0 cannot show by itself whether a value was
        /// ever assigned.
        /// </summary>
        private int _pgroupid;
        public int pgroupid
        {
            get { return _pgroupid; }
            set { _pgroupid = value; }
        }

        private string _groupname;
        public string groupname
        {
            get { return _groupname; }
            set { _groupname = value; }
        }
        private string _devicelist;
        public string devicelist
        {
            get { return _devicelist; }
            set { _devicelist = value; }
        }

    }

    public class GroupDevice
    {
        private int _groupId;
        public int GroupID
        {
            get { return _groupId; }
            set { _groupId = value; }
        }
        private string _groupName;
        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; }
        }
        private int _parentGroupID;
        public int ParentGroupID
        {
            get { return _parentGroupID; }
            set { _parentGroupID = value; }
        }

        /// <summary>
        /// _deviceList starts null, so calling Add on DeviceUIDList before a list is assigned
        /// throws NullReferenceException; assigning stores the reference, so later changes to that
        /// list show through this property.
        /// </summary>
        private System.Collections.Generic.List<string> _deviceList;
        public System.Collections.Generic.List<string> DeviceUIDList
        {
            get { return _deviceList; }
            set { _deviceList = value; }
        }
    }

    public class DBGroupMap
    {
        /// <summary>
        /// Nothing here links a GISMapItem to a GroupItem, and either list may be null, empty or
        /// hold duplicates, since no code checks them.
        /// </summary>
        private System.Collections.Generic.List<GISMapItem> _gisMap;
        public System.Collections.Generic.List<GISMapItem> gisMap
        {
            get { return _gisMap; }
            set { _gisMap = value; }
        }
        private System.Collections.Generic.List<GroupItem> _group;
        public System.Collections.Generic.List<GroupItem> group
        {
            get { return _group; }
            set { _group = value; }
        }
    }

    /// <summary>
    /// 结果类
    /// </summary>
    public class ResultItem
    {
        /// <summary>
        /// 结果 成功:1 失败: -1
        /// </summary>
        private string _result;
        /// <summary>
        /// Result is a string, so success checks compare text; "1" and "01" differ unless the value
        /// is parsed as a number first.
        /// </summary>
        public string Result
        {
            get { return _result; }
            set { _result = value; }
        }
        /// <summary>
        /// 结果信息
        /// </summary>
        private string _message;
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
    }

    /// <summary>
    /// 报警推送数据类
    /// </summary>
    public class AlarmPayLoad
    {
        /// <summary>
        /// 报警时间
        /// </summary>
        private DateTime _datetime;
        /// <summary>
        /// The property shares its name with the System.DateTime type; C# permits this because the
        /// member's type is that same type, so both uses compile inside the class. An unset value
        /// reads as DateTime.MinValue, and its Kind is whatever the assigner supplied.
        /// </summary>
        public DateTime DateTime
        {
            get { return _datetime; }
            set { _datetime = value; }
        }
        /// <summary>
        /// 设备CameraIn
        /// </summary>
        private string _cameraId;
        public string CameraId
        {
            get { return _cameraId; }
            set { _cameraId = value; }
        }
        /// <summary>
        /// REA报警类型
        /// </summary>
        private string _rea;
        public string Rea
        {
            get { return _rea; }
            set { _rea = value; }
        }
        /// <summary>
        /// 输入输出口
        /// </summary>
        private string _io;
        public string Io
        {
            get { return _io; }
            set { _io = value; }
        }
        /// <summary>
        /// ImageUrl is a single string with no format check, so a relative path, an empty string or
        /// null are all stored as given.
        /// </summary>
        private string _imageUrl;
        public string ImageUrl
        {
            get { return _imageUrl; }
            set { _imageUrl = value; }
        }
    }

    public class FacePayPush
    {
        ///<summary>
        ///人脸抓拍时间
        ///<para>ISO8601格式字符串，例如2017-12-28T16:43:53+0800</para>
        ///</summary>
        private DateTime _datetime;
        /// <summary>
        /// The value is held as a DateTime, which keeps no UTC offset, so the offset in the text
        /// form is not kept here; whatever fills this property decides how that offset maps onto
        /// the stored Kind.
        /// </summary>
        public DateTime DateTime
        {
            get { return _datetime; }
            set { _datetime = value; }
        }
        ///<summary>
        ///抓拍人脸摄像机的唯一标识
        ///<para>CameraId、Serial和Id参数共同校验指定设备，优先级以CameraId->Serial->Id</para>
        ///</summary>
        private string _cameraId;
        public string CameraId
        {
            get { return _cameraId; }
            set { _cameraId = value; }
        }
        ///<summary>
        ///抓拍人脸图片URL列表
        ///<para>FaceImgUrl包含人脸大图、小图和背景大图的url列表</para>
        ///<para>三个url链接分别请求，既可以获取到三张图片</para>
        ///</summary>
        private string _facImgUrl;
        /// <summary>
        /// FaceImgUrl is one string even though it is described as carrying several links;
        /// splitting it into separate URLs is left to the reader.
        /// </summary>
        public string FaceImgUrl
        {
            get { return _facImgUrl; }
            set { _facImgUrl = value; }
        }
        ///<summary>
        ///抓拍人脸类型
        ///<para>Black表示黑名单人脸;White表示白名单人脸;Stranger表示陌生人脸;STALK表示频繁经过人脸</para>
        ///</summary>
        private string _faceType;
        /// <summary>
        /// The listed face types are not enforced, and plain string equality is case-sensitive, so
        /// "STALK" and "Stalk" compare as different values.
        /// </summary>
        public string FaceType
        {
            get { return _faceType; }
            set { _faceType = value; }
        }
        ///<summary>
        ///保留字段，不关心
        ///</summary>
        private string _faceFileNames;
        public string FaceFileNames
        {
            get { return _faceFileNames; }
            set { _faceFileNames = value; }
        }

    }
    public class AlarmPush
    {
        /// <summary>
        /// PayLoadType is an int stored beside PayLoadData; nothing here ties a tag value to the
        /// payload's content, and PayLoadData stays null until assigned.
        /// </summary>
        private AlarmPayLoad _payLoadData;
        public AlarmPayLoad PayLoadData
        {
            get { return _payLoadData; }
            set { _payLoadData = value; }
        }
        private int _payLoadType;
        public int PayLoadType
        {
            get { return _payLoadType; }
            set { _payLoadType = value; }
        }
    }
    /// <summary>
    /// 查询报警类
    /// </summary>
    public class AlarmResult
    {
        /// <summary>
        /// 页面数量
        /// </summary>
        private int _pageCount;
        /// <summary>
        /// PageCount and ResultCount are set independently of Alarms; ResultCount can read 25 while
        /// Alarms holds only the 10 entries of one page, and neither is recomputed when the list
        /// changes.
        /// </summary>
        public int PageCount
        {
            get { return _pageCount; }
            set { _pageCount = value; }
        }
        /// <summary>
        /// 查询结果数量
        /// </summary>
        private int _resultCount;
        public int ResultCount
        {
            get { return _resultCount; }
            set { _resultCount = value; }
        }
        /// <summary>
        /// 报警结果
        /// </summary>
        private System.Collections.Generic.List<AlarmItem> _alarms;
        public System.Collections.Generic.List<AlarmItem> Alarms
        {
            get { return _alarms; }
            set { _alarms = value; }
        }
    }

    /// <summary>
    /// 报警信息项
    /// </summary>
    public class AlarmItem
    {
        /// <summary>
        /// 摄像机账户
        /// </summary>
        private string _userCelId;
        /// <summary>
        /// UserName and Password are plain strings carried with each alarm entry, so any copy or
        /// serialization of an AlarmItem includes them.
        /// </summary>
        public string UserCelId
        {
            get { return _userCelId; }
            set { _userCelId = value; }
        }
        /// <summary>
        /// uid
        /// </summary>
        private string _uid;
        public string Uid
        {
            get { return _uid; }
            set { _uid = value; }
        }
        /// <summary>
        /// 用户名
        /// </summary>
        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }
        /// <summary>
        /// 密码
        /// </summary>
        private string _password;
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        /// <summary>
        /// REA类型
        /// </summary>
        private string _rea;
        public string Rea
        {
            get { return _rea; }
            set { _rea = value; }
        }
        /// <summary>
        /// 输入输出
        /// </summary>
        private string _io;
        public string Io
        {
            get { return _io; }
            set { _io = value; }
        }
        /// <summary>
        /// 报警触发摄像机IP
        /// </summary>
        private string _senderIp;
        /// <summary>
        /// SenderIp is a string with no address parsing, so IPv4 and IPv6 text, host names and
        /// malformed values are stored alike.
        /// </summary>
        public string SenderIp
        {
            get { return _senderIp; }
            set { _senderIp = value; }
        }
        /// <summary>
        /// 报警时间
        /// </summary>
        private DateTime _sendTime;
        /// <summary>
        /// An unset SendTime reads as DateTime.MinValue, which callers may need to treat as missing
        /// before comparing times.
        /// </summary>
        public DateTime SendTime
        {
            get { return _sendTime; }
            set { _sendTime = value; }
        }
        /// <summary>
        /// 报警推送在线用户
        /// </summary>
        private bool _alertInSystem;
        /// <summary>
        /// Both flags default to false, so an item built without setting them reads as not pushed
        /// and not expired.
        /// </summary>
        public bool AlertInSystem
        {
            get { return _alertInSystem; }
            set { _alertInSystem = value; }
        }
        /// <summary>
        /// 报警是否过期
        /// </summary>
        private bool _isExpireAlarm;
        public bool IsExpireAlarm
        {
            get { return _isExpireAlarm; }
            set { _isExpireAlarm = value; }
        }
    }

    public class ResultJson
    {
        /// <summary>
        /// 返回代码
        /// </summary>
        private string _code;
        /// <summary>
        /// Code is text, not a number, and Content is a single string, so any structured payload
        /// inside Content has to be parsed separately by its reader.
        /// </summary>
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// 返回消息
        /// </summary>
        private string _message;
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
        /// <summary>
        /// 内容
        /// </summary>
        private string _content;
        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }
    }
    /// <summary>
    /// The lower-case name getTxbBindResult is used as it stands; Enabled defaults to false, so an
    /// instance with only CameraIn and DevSn filled reads as not enabled.
    /// </summary>
    public class getTxbBindResult
    {
        /// <summary>
        /// 摄像机识别码
        /// </summary>
        private string _cameraIn;
        public string CameraIn
        {
            get { return _cameraIn; }
            set { _cameraIn = value; }
        }

        /// <summary>
        /// 设备序列号
        /// </summary>
        private string _devSn;
        public string DevSn
        {
            get { return _devSn; }
            set { _devSn = value; }
        }

        /// <summary>
        /// 通知宝绑定情况
        /// </summary>
        private bool _enabled;
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
    }

    /// <summary>
    /// The attribute marks only DDNSJson for runtime serialization; DDNSJsonDevice does not carry
    /// it, and formatters that require it check each field's type on its own, so the Device field
    /// is checked separately.
    /// </summary>
    [Serializable]
    public class DDNSJson
    {
        /// <summary>
        /// 设备信息
        /// </summary>
        private DDNSJsonDevice _device;
        public DDNSJsonDevice Device
        {
            get { return _device; }
            set { _device = value; }
        }
        /// <summary>
        /// 内容
        /// </summary>
        private string _result;
        public string Result
        {
            get { return _result; }
            set { _result = value; }
        }
    }

    /// <summary>
    /// Every member here, including Available and Status, is a string, so values that look like
    /// flags or numbers must be compared as text or parsed first.
    /// </summary>
    public class DDNSJsonDevice
    {
        private string _available;
        public string Available
        {
            get { return _available; }
            set { _available = value; }
        }
        private string _ddns;
        public string Ddns
        {
            get { return _ddns; }
            set { _ddns = value; }
        }
        private string _deviceTypeId;
        public string DeviceTypeId
        {
            get { return _deviceTypeId; }
            set { _deviceTypeId = value; }
        }
        private string _factoryTypeId;
        public string FactoryTypeId
        {
            get { return _factoryTypeId; }
            set { _factoryTypeId = value; }
        }
        private string _linkInfo;
        public string LinkInfo
        {
            get { return _linkInfo; }
            set { _linkInfo = value; }
        }
        private string _linkTypeId;
        public string LinkTypeId
        {
            get { return _linkTypeId; }
            set { _linkTypeId = value; }
        }
        private string _passwd;
        public string Passwd
        {
            get { return _passwd; }
            set { _passwd = value; }
        }
        private string _status;
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }
    }

    /// <summary>
    /// ExpiresIn is a string, so arithmetic needs a parse first; int.Parse("7200") gives 7200, a
    /// non-numeric value makes int.Parse throw FormatException, and null makes it throw
    /// ArgumentNullException.
    /// </summary>
    public class AccessTokenJson
    {
        private string accessToken;
        public string AccessToken
        {
            get { return accessToken; }
            set { accessToken = value; }
        }
        private string expiresIn;
        public string ExpiresIn
        {
            get { return expiresIn; }
            set { expiresIn = value; }
        }
        private string refreshToken;
        public string RefreshToken
        {
            get { return refreshToken; }
            set { refreshToken = value; }
        }
    }

    public class CloudResult
    {
        /// <summary>
        /// 结果
        /// </summary>
        private int _code;
        public int Code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// 文件列表
        /// </summary>
        private System.Collections.Generic.List<global::PrireRex.Model.File> _fileList;
        /// <summary>
        /// The global:: prefix resolves File from the root namespace as PrireRex.Model.File, so the
        /// element type cannot be confused with another type named File, such as System.IO.File.
        /// </summary>
        public System.Collections.Generic.List<global::PrireRex.Model.File> FileList
        {
            get { return _fileList; }
            set { _fileList = value; }
        }
        /// <summary>
        /// 文件数量
        /// </summary>
        private int _fileCount;
        /// <summary>
        /// FileCount is stored apart from FileList, so it can read 0 while the list has entries, or
        /// be nonzero while FileList is null; code that walks the list should bound its loop on
        /// FileList.Count.
        /// </summary>
        public int FileCount
        {
            get { return _fileCount; }
            set { _fileCount = value; }
        }
        /// <summary>
        /// 返回信息
        /// </summary>
        private string _message;
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
    }

    /// <summary>
    /// Has the same Code, FileCount and Message members as CloudResult but a single URL string
    /// instead of a file list; the two types share no base class, so code handling both reads each
    /// separately.
    /// </summary>
    public class CloudResultURL
    {
        /// <summary>
        /// 结果
        /// </summary>
        private int _code;
        public int Code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _url;
        public string URL
        {
            get { return _url; }
            set { _url = value; }
        }
        /// <summary>
        /// 文件数量
        /// </summary>
        private int _fileCount;
        public int FileCount
        {
            get { return _fileCount; }
            set { _fileCount = value; }
        }
        /// <summary>
        /// 返回信息
        /// </summary>
        private string _message;
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
    }
    public class RecordData
    {
        private RecordFile[] _array;
        public RecordFile[] Array
        {
            get { return _array; }
            set { _array = value; }
        }
        /// <summary>
        /// Size is stored apart from Array; nothing keeps it equal to Array.Length, and Array may
        /// be null while Size is nonzero, so loops over the files should bound on Array.Length.
        /// </summary>
        private int _size;
        public int Size
        {
            get { return _size; }
            set { _size = value; }
        }
    }

    public class RecordFile
    {
        private string _path;
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }
        /// <summary>
        /// Size and Time are strings here, unlike the int Size on RecordData, so summing file sizes
        /// needs each value parsed first.
        /// </summary>
        private string _size;
        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }
        private string _time;
        public string Time
        {
            get { return _time; }
            set { _time = value; }
        }
        private string _desc;
        public string Desc
        {
            get { return _desc; }
            set { _desc = value; }
        }
    }

    /// <summary>
    /// 组定义
    /// </summary>
    public class Rotate
    {
        /// <summary>
        /// 组名
        /// </summary>
        private string _rotateName;
        public string RotateName
        {
            get { return _rotateName; }
            set { _rotateName = value; }
        }
        /// <summary>
        /// RotateDevices starts null, so a list must be assigned before devices are added to it.
        /// </summary>
        private System.Collections.Generic.List<ItemDevice> _rotateDevices;
        public System.Collections.Generic.List<ItemDevice> RotateDevices
        {
            get { return _rotateDevices; }
            set { _rotateDevices = value; }
        }
    }

    /// <summary>
    /// localDevice设备信息类
    /// </summary>
    public class localDevice
    {
        private string _appSoftware;
        public string AppSoftware
        {
            get { return _appSoftware; }
            set { _appSoftware = value; }
        }
        private string _dns;
        public string Dns
        {
            get { return _dns; }
            set { _dns = value; }
        }
        /// <summary>
        /// EnableDhcp defaults to false and Port to 0, so a device object that was never filled
        /// reads as DHCP off on port 0.
        /// </summary>
        private bool _enableDhcp;
        public bool EnableDhcp
        {
            get { return _enableDhcp; }
            set { _enableDhcp = value; }
        }
        private string _getaway;
        public string Getaway
        {
            get { return _getaway; }
            set { _getaway = value; }
        }
        private string _id;
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _ip;
        public string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }
        private string _mask;
        public string Mask
        {
            get { return _mask; }
            set { _mask = value; }
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private int _port;
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }
        /// <summary>
        /// An unset SearchType holds the enum value whose underlying number is 0, whether or not
        /// the enum declares a member for it.
        /// </summary>
        private DeviceTypeEnum _searchType;
        public DeviceTypeEnum SearchType
        {
            get { return _searchType; }
            set { _searchType = value; }
        }
        private string _sysSoftware;
        public string SysSoftware
        {
            get { return _sysSoftware; }
            set { _sysSoftware = value; }
        }
    }
    /// <summary>
    /// Repeats Ip, Port and SearchType from localDevice and adds account and server fields; the two
    /// classes share no base type, so converting one into the other means copying field by field.
    /// </summary>
    public class ItemLocalDevice
    {
        /// <summary>
        /// AccessType is a plain int, so an unset value reads as 0 and any range of valid values is
        /// left to the code that reads it.
        /// </summary>
        private int _accessType;
        public int AccessType
        {
            get { return _accessType; }
            set { _accessType = value; }
        }
        private string _cameraIn;
        public string CameraIn
        {
            get { return _cameraIn; }
            set { _cameraIn = value; }
        }
        private string _cameraNickName;
        public string CameraNickName
        {
            get { return _cameraNickName; }
            set { _cameraNickName = value; }
        }
        private string _cameraServerUrl;
        public string CameraServerUrl
        {
            get { return _cameraServerUrl; }
            set { _cameraServerUrl = value; }
        }
        private string _cameraType;
        public string CameraType
        {
            get { return _cameraType; }
            set { _cameraType = value; }
        }
        private string _equipAdmin;
        public string EquipAdmin
        {
            get { return _equipAdmin; }
            set { _equipAdmin = value; }
        }
        private string _equipPass;
        public string EquipPass
        {
            get { return _equipPass; }
            set { _equipPass = value; }
        }
        private DeviceTypeEnum _searchType;
        public DeviceTypeEnum SearchType
        {
            get { return _searchType; }
            set { _searchType = value; }
        }
        private string _ip;
        public string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }
        private int _port;
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }
        private string _alarmService;
        public string AlarmService
        {
            get { return _alarmService; }
            set { _alarmService = value; }
        }
    }

    /// <summary>
    /// Declares no members, so an instance carries no data and instances differ only by reference
    /// identity.
    /// </summary>
    public class SqliteInfo
    {

    }
    /// <summary>
    /// Unlike the other classes, these members are public fields rather than properties, so code
    /// that lists only properties, such as Type.GetProperties, does not see them.
    /// </summary>
    public class UserInfoDB
    {
        /// <summary>
        /// UserID has no summary and, like every field in this class, starts null until assigned.
        /// </summary>
        public string UserID;
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName;
        /// <summary>
        /// 地址
        /// </summary>
        public string UAddress;
        /// <summary>
        /// 联系人
        /// </summary>
        public string UName1;
        /// <summary>
        /// 联系电话
        /// </summary>
        public string UTel1;
        /// <summary>
        /// 机构类型
        /// </summary>
        public string UserType;
        /// <summary>
        /// 所在的区域
        /// </summary>
        public string AreaName;
        /// <summary>
        /// 区域的负责人
        /// </summary>
        public string AreaFZR;
        /// <summary>
        /// 区域电话
        /// </summary>
        public string AreaTEL;
    }
   
}
