/*
 * Builds a camera entry from raw device-list values and tracks its session flags. The constructor
 * splits an optional channel suffix off the UID and trims the server address through getServerURL.
 * It then sets the status flags to a known starting state. Every property has a public setter, so
 * the flags and values can be changed after construction.
 */
using System;

namespace PrireRex.Model
{
    public class CameraItemInfo
    {
        public string UID { get; set; }
        public string CameraName { get; set; }
        public string ServerURL { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int ChannelIndex { get; set; }
        public int CameraType { get; set; }
        public int DecoderType { get; set; }
        public int codeStream { get; set; }

        public int Flip { get; set; }
        public bool CanListen { get; set; }
        public bool CanTalk { get; set; }
        public bool IsInit { get; set; }
        public bool IsOpening { get; set; }
        public bool IsConnected { get; set; }
        public bool IsPlaying { get; set; }
        public bool IsListening { get; set; }
        public bool IsTalking { get; set; }
        public bool IsRecording { get; set; }
        public bool IsRecordPlaybacking { get; set; }
        public bool IsRecordDownloading { get; set; }
        public double UnPercent { get; set; }

        public bool CanDownVideo { get; set; }
        public bool IsClosing { get; set; }

        public CameraItemInfo(
            string _UID,
            string _CameraName,
            string _ServerURL,
            string _UserName,
            string _Password,
            int _decoderType = 3,
            int _codeStream = 1,
            int CameraType = 1)
        {
            // A UID such as "ABC:2" gives UID "ABC" and ChannelIndex 1, because the suffix counts
            // from one and is shifted to a zero-based index. With no colon, more than one colon,
            // or a suffix that is not a number, ChannelIndex stays 0. A null UID throws here.
            var uids = _UID.Split(':');
            int _ChannelIndex = 0;
            if (uids.Length == 2)
            {
                if (int.TryParse(uids[1], out _ChannelIndex))
                {
                    _ChannelIndex--;
                }
            }
            // Only the text before the first colon is kept, even when the split gives three or
            // more parts.
            this.UID = uids[0];
            this.CameraName = _CameraName;
            this.ServerURL = getServerURL(_ServerURL);
            this.UserName = _UserName;
            this.Password = _Password;
            this.ChannelIndex = _ChannelIndex;
            this.DecoderType = _decoderType;
            this.codeStream = _codeStream;

            this.Flip = 0;
            this.CanListen = false;
            this.CanTalk = false;
            this.IsInit = false;
            this.IsOpening = false;
            this.IsConnected = false;
            this.IsPlaying = false;
            this.IsListening = false;
            this.IsTalking = false;
            this.IsRecording = false;
            this.IsRecordPlaybacking = false;
            this.IsRecordDownloading = false;
            this.CameraType = CameraType;
            // CanDownVideo is the only flag that starts true. IsClosing is not assigned, so it
            // keeps its default of false.
            this.CanDownVideo = true;
            this.UnPercent = 0.0;
        }

        private string getServerURL(string strUrl)
        {
            if (strUrl.StartsWith("http://"))
            {
                strUrl = strUrl.Substring(7);
            }
            if (strUrl.EndsWith("/"))
            {
                strUrl = strUrl.Substring(0, strUrl.Length - 1);
            }
            return strUrl;
        }
        
    }
}
