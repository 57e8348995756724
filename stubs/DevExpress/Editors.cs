// Stand-in for the DevExpress WPF editors (DevExpress.Xpf.Editors: TextEdit, ButtonEdit, SpinEdit, ComboBoxEdit,
// ListBoxEdit, EditValueChangedEventArgs), written from their callers. Built on WPF's TextBox, ComboBox and ListBox:
// an editor's EditValue follows its text and raises EditValueChanged.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/editors", "dxe")]

namespace DevExpress.Xpf.Editors
{
    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    /// <summary>Data of EditValueChanged.</summary>
    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        internal EditValueChangedEventArgs() : base(TextEdit.EditValueChangedEvent) { }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((EditValueChangedEventHandler)genericHandler)(genericTarget, this);
        }
    }

    /// <summary>A text editor whose EditValue is its text.</summary>
    public class TextEdit : TextBox
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register("EditValue",
            typeof(object), typeof(TextEdit), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((TextEdit)d).OnEditValueChanged(e.NewValue)));
        public static readonly RoutedEvent EditValueChangedEvent = EventManager.RegisterRoutedEvent("EditValueChanged",
            RoutingStrategy.Bubble, typeof(EditValueChangedEventHandler), typeof(TextEdit));

        bool syncing;

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public event EditValueChangedEventHandler EditValueChanged
        {
            add { AddHandler(EditValueChangedEvent, value); }
            remove { RemoveHandler(EditValueChangedEvent, value); }
        }

        /// <summary>The value the text stands for; a text editor keeps the text itself.</summary>
        internal virtual object ParseText(string text) { return text; }

        /// <summary>The text shown for a value.</summary>
        internal virtual string FormatValue(object value) { return value == null ? "" : Convert.ToString(value, CultureInfo.CurrentCulture); }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (syncing) return;
            syncing = true;
            try { EditValue = ParseText(Text); }
            finally { syncing = false; }
        }

        void OnEditValueChanged(object newValue)
        {
            if (!syncing)
            {
                syncing = true;
                try { Text = FormatValue(newValue); }
                finally { syncing = false; }
            }
            RaiseEvent(new EditValueChangedEventArgs());
        }

        internal static ControlTemplate MakeTemplate(string buttons)
        {
            return (ControlTemplate)XamlReader.Parse(
                "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='TextBox'>" +
                "<Border BorderBrush='{TemplateBinding BorderBrush}' BorderThickness='{TemplateBinding BorderThickness}' Background='{TemplateBinding Background}'>" +
                "<DockPanel>" + buttons + "<ScrollViewer x:Name='PART_ContentHost' VerticalAlignment='Center'/></DockPanel></Border></ControlTemplate>");
        }
    }

    /// <summary>A text editor with a button at its right; the button raises DefaultButtonClick.</summary>
    public class ButtonEdit : TextEdit
    {
        public static readonly DependencyProperty IsTextEditableProperty = DependencyProperty.Register("IsTextEditable",
            typeof(bool), typeof(ButtonEdit), new FrameworkPropertyMetadata(true, (d, e) => ((ButtonEdit)d).IsReadOnly = !(bool)e.NewValue));
        public static readonly RoutedEvent DefaultButtonClickEvent = EventManager.RegisterRoutedEvent("DefaultButtonClick",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ButtonEdit));

        static readonly ControlTemplate ButtonTemplate = MakeTemplate(
            "<Button x:Name='PART_DefaultButton' DockPanel.Dock='Right' Content='…' MinWidth='22' Focusable='False'/>");

        public ButtonEdit()
        {
            Template = ButtonTemplate;
        }

        /// <summary>False: the text can't be typed, only set by code (through the button).</summary>
        public bool IsTextEditable
        {
            get { return (bool)GetValue(IsTextEditableProperty); }
            set { SetValue(IsTextEditableProperty, value); }
        }

        public event RoutedEventHandler DefaultButtonClick
        {
            add { AddHandler(DefaultButtonClickEvent, value); }
            remove { RemoveHandler(DefaultButtonClickEvent, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var button = GetTemplateChild("PART_DefaultButton") as Button;
            if (button != null)
                button.Click += (s, e) => RaiseEvent(new RoutedEventArgs(DefaultButtonClickEvent, this));
        }
    }

    /// <summary>A number editor: EditValue is a decimal (null while empty), changed by typing, the arrows or the Up/Down keys.</summary>
    public class SpinEdit : TextEdit
    {
        static readonly ControlTemplate SpinTemplate = MakeTemplate(
            "<UniformGrid DockPanel.Dock='Right' Columns='1' Width='16'>" +
            "<RepeatButton x:Name='PART_Up' Content='▴' Padding='0' FontSize='9' Focusable='False'/>" +
            "<RepeatButton x:Name='PART_Down' Content='▾' Padding='0' FontSize='9' Focusable='False'/></UniformGrid>");

        public SpinEdit()
        {
            Template = SpinTemplate;
        }

        /// <summary>The number shown (0 while empty).</summary>
        public decimal Value
        {
            get { return EditValue == null ? 0M : Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture); }
        }

        internal override object ParseText(string text)
        {
            decimal value;
            if (string.IsNullOrWhiteSpace(text)) return null;
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? (object)value : EditValue;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var up = GetTemplateChild("PART_Up") as RepeatButton;
            var down = GetTemplateChild("PART_Down") as RepeatButton;
            if (up != null) up.Click += (s, e) => Spin(1);
            if (down != null) down.Click += (s, e) => Spin(-1);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                Spin(e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        void Spin(decimal step)
        {
            if (!IsReadOnly && IsEnabled)
                EditValue = Value + step;
        }
    }

    /// <summary>A drop-down list; raises SelectedIndexChanged when the selection moves.</summary>
    public class ComboBoxEdit : ComboBox
    {
        public static readonly DependencyProperty IsTextEditableProperty = DependencyProperty.Register("IsTextEditable",
            typeof(bool), typeof(ComboBoxEdit), new FrameworkPropertyMetadata(true, (d, e) => ((ComboBoxEdit)d).IsEditable = (bool)e.NewValue));
        public static readonly RoutedEvent SelectedIndexChangedEvent = EventManager.RegisterRoutedEvent("SelectedIndexChanged",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ComboBoxEdit));

        public ComboBoxEdit()
        {
            IsEditable = true;
            ReportSelection(this, SelectedIndexChangedEvent);
        }

        /// <summary>Reports the selection of a list by SelectedIndexChanged; the list's own SelectionChanged stops here,
        /// so that it doesn't reach a Selector (a TabControl) around the editor.</summary>
        internal static void ReportSelection(Selector list, RoutedEvent selectedIndexChanged)
        {
            list.SelectionChanged += (s, e) =>
            {
                if (e.OriginalSource != list) return;
                e.Handled = true;
                list.RaiseEvent(new RoutedEventArgs(selectedIndexChanged, list));
            };
        }

        /// <summary>False: only an item of the list can be chosen.</summary>
        public bool IsTextEditable
        {
            get { return (bool)GetValue(IsTextEditableProperty); }
            set { SetValue(IsTextEditableProperty, value); }
        }

        public event RoutedEventHandler SelectedIndexChanged
        {
            add { AddHandler(SelectedIndexChangedEvent, value); }
            remove { RemoveHandler(SelectedIndexChangedEvent, value); }
        }
    }

    /// <summary>A list; raises SelectedIndexChanged when the selection moves.</summary>
    public class ListBoxEdit : ListBox
    {
        public static readonly RoutedEvent SelectedIndexChangedEvent = EventManager.RegisterRoutedEvent("SelectedIndexChanged",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListBoxEdit));

        public ListBoxEdit()
        {
            ComboBoxEdit.ReportSelection(this, SelectedIndexChangedEvent);
        }

        public event RoutedEventHandler SelectedIndexChanged
        {
            add { AddHandler(SelectedIndexChangedEvent, value); }
            remove { RemoveHandler(SelectedIndexChangedEvent, value); }
        }
    }
}

namespace DevExpress.Xpf.Editors.Internal
{
    // The program imports this namespace (EvalMethodDetailInfoSetting) but calls nothing in it.
    internal static class NamespaceMarker { }
}

namespace DevExpress.Xpf.Editors.Settings
{
    // The program imports this namespace (EvalMethodDetailInfoSetting, EvalMethodInfoSetting) but calls nothing in it.
    internal static class NamespaceMarker { }
}

namespace DevExpress.Xpf.Editors.Validation
{
    // The program imports this namespace (CreateTbidFileWnd) but calls nothing in it.
    internal static class NamespaceMarker { }
}
