/*
 * Holds one camera's connection values taken from a device list entry; the constructor copies its
 * six arguments into the matching properties unchanged, and picHanele stays IntPtr.Zero until some
 * caller sets it.
 */
using System;

namespace PrireRex.Model
{
    /// <summary>
    /// 用于从设备列表里取UID时存放的类
    /// </summary>
    public class CamerUIDInfo
    {
        public string UID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ServerURL { get; set; }
        public string CamName { get; set; }
        public int ChannelIndex { get; set; } 
        public IntPtr picHanele { get; set; }

        public CamerUIDInfo(string UID,string UserName,string Password,string ServerURL,string CamName,int ChannelIndex)
        {
            this.UID = UID;
            this.UserName = UserName;
            this.Password = Password;
            this.ServerURL = ServerURL;
            this.CamName = CamName;
            this.ChannelIndex = ChannelIndex;
        }

    }
}
