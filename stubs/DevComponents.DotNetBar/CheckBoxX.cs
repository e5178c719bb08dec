// Stand-in for DevComponents DotNetBar's CheckBoxX (a commercial control library no registry
// serves): the WinForms CheckBox under the name the program uses.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class CheckBoxX : CheckBox
    {
    }
}
