/*
 * Tab control that, outside design mode, answers message 0x1328 itself with result 1 instead of
 * passing it to the base control.
 */
using System;
using System.Windows.Forms;

namespace ParameterTool
{
    public class CustomTabControl : TabControl
    {
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x1328 && !DesignMode)
            {
                m.Result = (IntPtr)1;
            }
            else
            {
                base.WndProc(ref m);
            }

        }
    }
}
