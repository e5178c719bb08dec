namespace EvriTo.WinControl
{
    public class Enums
    {
        /// <summary>
        /// 视频右键菜单项的位置(GISVideo: 0关闭视频 1监听 2对讲 3截图 4录像)
        /// </summary>
        public enum PlayIndexEnum
        {
            LISTENMITEM = 1,
            TALKMITEM = 2,
            VIDEOMITEM = 4
        }
    }
}
