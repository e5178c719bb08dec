using System;
using System.Windows.Forms;
using PrireRex.Model;

namespace EvriTo.WinControl
{

    public static class ControlExt
    {
        /// <summary>
        /// Off the UI thread the action is only posted, so this returns before it runs, and
        /// exceptions thrown later on the UI thread are not logged here.
        /// </summary>
        public static void UIThread(this Control control, Action code)
        {
            try
            {
                if (control.InvokeRequired)
                {
                    control.BeginInvoke(code);
                }
                else
                {
                    code.Invoke();
                }
            }
            catch(Exception e)
            {
                GlobalClass.log.Error("UIThread"+ e.ToString());
            }
        }
        /// <summary>
        /// Blocks until the action has run and lets its exceptions reach the caller.
        /// </summary>
        public static void UIThreadInvoke(this Control control, Action code)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(code);
            }
            else
                code.Invoke();
        }
    }
}
