using System;
using System.Drawing;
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

        /// <summary>
        /// Adds a caption at the left and the named control at column left on row top, then
        /// moves top to the next row. Used by the forms that lay out their fields in code.
        /// </summary>
        internal static T AddRow<T>(this Control parent, string name, string text, T control, int left, ref int top) where T : Control
        {
            parent.Controls.Add(new Label { Text = text, Location = new Point(20, top + 4), AutoSize = true });
            control.Location = new Point(left, top);
            control.Name = name;
            parent.Controls.Add(control);
            top += 36;
            return control;
        }
    }
}
