using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Bid.Controls.Xpf
{
    /// <summary>The program's text editor.</summary>
    public class BidTextEdit : TextEdit
    {
    }

    /// <summary>The program's editor with a button (e.g. a path chooser).</summary>
    public class BidButtonEdit : ButtonEdit
    {
    }

    /// <summary>The program's number editor.</summary>
    public class BidSpinEdit : SpinEdit
    {
    }

    /// <summary>The program's drop-down list editor.</summary>
    public class BidComboBoxEdit : ComboBoxEdit
    {
    }

    /// <summary>The program's data grid.</summary>
    public class BidGridControl : GridControl
    {
    }
}
