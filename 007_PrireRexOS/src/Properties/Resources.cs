using System.Drawing;

namespace PrireRexOS.Properties
{
    /// <summary>
    /// 主界面按钮图片(嵌入的 Resources\t1.png ~ t7.png)
    /// </summary>
    internal class Resources
    {
        internal static Bitmap t1 { get { return GetImage("t1"); } }
        internal static Bitmap t2 { get { return GetImage("t2"); } }
        internal static Bitmap t3 { get { return GetImage("t3"); } }
        internal static Bitmap t4 { get { return GetImage("t4"); } }
        internal static Bitmap t5 { get { return GetImage("t5"); } }
        internal static Bitmap t6 { get { return GetImage("t6"); } }
        internal static Bitmap t7 { get { return GetImage("t7"); } }

        private static Bitmap GetImage(string name)
        {
            // The stream stays open for the bitmap's lifetime, as GDI+ reads from it lazily.
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("PrireRexOS.Resources." + name + ".png"));
        }
    }
}
