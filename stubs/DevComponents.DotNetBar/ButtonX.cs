// Stand-in for DevComponents DotNetBar's ButtonX (a commercial control library no registry serves):
// only the members the program sets, over the WinForms Button.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eButtonColor { Flat }

    public enum eImagePosition { Top }

    public class ButtonX : Button
    {
        private eButtonColor colorTable;
        private eImagePosition imagePosition;

        /// <summary>Flat draws the button without a border over its parent's colour.</summary>
        public eButtonColor ColorTable
        {
            get { return colorTable; }
            set
            {
                colorTable = value;
                FlatStyle = FlatStyle.Flat;
                FlatAppearance.BorderSize = 0;
                BackColor = Color.Transparent;
            }
        }

        /// <summary>Top puts the image above the text.</summary>
        public eImagePosition ImagePosition
        {
            get { return imagePosition; }
            set
            {
                imagePosition = value;
                ImageAlign = ContentAlignment.TopCenter;
                TextAlign = ContentAlignment.BottomCenter;
                TextImageRelation = TextImageRelation.ImageAboveText;
            }
        }
    }
}
