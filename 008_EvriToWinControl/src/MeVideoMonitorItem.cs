/*
 * Holds four on/off flags for one video monitor item: mirror, listen, talk and recording. Each
 * flag is a plain property over a private field, with no checks, events or links between them.
 * Mirror starts true and the other three start false, so a new item is mirrored and idle until a
 * caller sets the flags.
 */
namespace EvriTo.WinControl
{
    public class MeVideoMonitorItem
    {

        public bool BMirror
        {
            get
            {
                return this.bMirror;
            }
            set
            {
                this.bMirror = value;
            }
        }

        private bool bMirror = true;

        public bool IsListen
        {
            get
            {
                return this.isListen;
            }
            set
            {
                this.isListen = value;
            }
        }


        private bool isListen = false;

        public bool IsTalk
        {
            get
            {
                return this.isTalk;
            }
            set
            {
                this.isTalk = value;
            }
        }


        private bool isTalk = false;

        public bool IsRecording
        {
            get
            {
                return this.isRecording;
            }
            set
            {
                this.isRecording = value;
            }
        }


        private bool isRecording = false;
    }
}
