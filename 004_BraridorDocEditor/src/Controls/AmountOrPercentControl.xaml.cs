/*
 * Edits a nullable amount together with a unit chosen by index in a combo box, and raises
 * ValueChanged when the user changes either one. RefreshInternal copies Amount and Unit into the
 * editors, and the editors' change handlers copy them back. The hasLoaded and IsSystemAction flags
 * keep those programmatic writes from being reported, and callers wrap bulk assignments in
 * BeginUpdate and EndUpdate. PercentConverter shows a number as a two-decimal percentage and
 * parses text back to a decimal.
 */
using Bid.Framework.Xpf;
using Bid.Library;
using DevExpress.Xpf.Editors;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Braridor.Doc.Editor.Controls
{
    public partial class AmountOrPercentControl : UserControlBase
    {
        /// <summary>
        /// A public delegate field, not an event, so outside code can also assign or invoke it
        /// directly; handlers receive null as the event args.
        /// </summary>
        public RoutedEventHandler ValueChanged;

        /// <summary>
        /// Setter only, and one way: true locks both editors, while false changes nothing, so this
        /// cannot unlock the control.
        /// </summary>
        public bool IsReadOnly
        {
            set
            {
                if (value)
                {
                    this.txtAmount.IsReadOnly = true;
                    this.cbxUnit.IsHitTestVisible = false;
                }
            }
        }
        private bool IsSystemAction = false;
        /// <summary>
        /// Setting Amount or Unit does not touch the editors; they show the new values only after a
        /// refresh.
        /// </summary>
        public decimal? Amount
        {
            get;
            set;
        }
        /// <summary>
        /// Positional: Unit is the combo box's selected index, so 0 means its first item.
        /// </summary>
        public int Unit
        {
            get;
            set;
        }

        public double AmountContentWidth
        {
            get
            {
                return this.lyAmount.Width;
            }
            set
            {
                this.lyAmount.Width = value;
            }
        }

        public AmountOrPercentControl()
        {
            InitializeComponent();
        }

        public void BeginUpdate()
        {
            IsSystemAction = true;
        }
        public void EndUpdate()
        {
            IsSystemAction = false;
            // The flag is cleared before the refresh, so editor writes made by RefreshInternal are
            // muted by hasLoaded, not by this flag.
            Refresh(true);
        }


        private bool hasLoaded = false;
        protected sealed override void RefreshInternal()
        {
            // While this is false, the editor handlers still update the properties but
            // FireValueChanged stays silent; nothing is reported before the first refresh
            // completes.
            hasLoaded = false;
            this.cbxUnit.SelectedIndex = this.Unit;
            this.txtAmount.EditValue = this.Amount;
            hasLoaded = true;
        }

        private void txtAmount_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (this.txtAmount.EditValue == null)
                this.Amount = null;
            else
                this.Amount = this.txtAmount.Value;

            FireValueChanged();
        }

        private void FireValueChanged()
        {
            // Only an edit by the user is reported, not the editors being written from the properties.
            if (ValueChanged != null && hasLoaded && !IsSystemAction)
                ValueChanged(this, null);
        }

        private void cbxUnit_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {

            // A negative index means nothing is selected (for example -1); Unit keeps its last
            // value and no change is reported.
            if (!(cbxUnit.SelectedIndex < 0))
            {
                this.Unit = cbxUnit.SelectedIndex;
                FireValueChanged();
            }
        }
    }

    public class PercentConverter : System.Windows.Data.IValueConverter
    {

        /// <summary>
        /// The input is parsed as text; 0.125 is shown as 12.50 with the current culture's percent
        /// sign, and the culture argument is not used.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            decimal rs;
            if (decimal.TryParse(value.ToString(), out rs))
            {
                return string.Format("{0:p2}", rs);
            }
            return rs;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            // Parses the text as a plain decimal with the current culture; text that does not
            // parse throws FormatException.
            return decimal.Parse(value.ToString());
        }
    }
}
