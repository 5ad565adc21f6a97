// A small stand-in for the C1.Win.C1Ribbon ribbon library, written for this program.
// The form base class only remembers its visual style; the ribbon draws with the WinForms defaults.
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public enum VisualStyle
    {
        Office2007Silver
    }

    public class C1RibbonForm : Form
    {
        public VisualStyle VisualStyle { get; set; }
    }
}
