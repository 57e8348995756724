/*
 * Edits one row of the open-bid list. The constructor takes the row object, creating a shown,
 * non-system text row when given null, plus the package type, and the controls are filled from the
 * row on Loaded. The field type decides which content editor is visible, and SetFildType
 * re-applies this whenever a type button handler runs. TBID packages show and save a content
 * value, a plain TBID file also locks the name, the type and the show option, and
 * production-control packages become read-only. OK validates the input, writes it back into the
 * same row object and sets DialogResult.
 */
using Bid.Framework.Xpf;
using Bid.Framework.Xpf.Controls;
using Bid.Library;
using Braridor.Doc.Model;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// 开标一览表数据编辑窗口
    /// </summary>
    public partial class OpenListDataEditWnd
    {
        #region 字段和属性

        /// <summary>
        /// The row being edited. When the caller passes a row, edits land directly on that object,
        /// and Data returns it after the dialog closes.
        /// </summary>
        private OpenListItemViewInfo _data;

        /// <summary>
        /// 数据
        /// </summary>
        public OpenListItemViewInfo Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Fixed at construction; decides which content editor appears and which controls are
        /// locked.
        /// </summary>
        private PakcageDataType _pakcageDataType;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public OpenListDataEditWnd(OpenListItemViewInfo data, PakcageDataType pakcageDataType)
        {
            Title = "开标一览表数据";
            this.InitializeComponent();
            if (data == null)
                data = new OpenListItemViewInfo() { FiledType = (int)OpenListFieldDataType.文本, IsShow = true, IsSystemFiled = false };
            _data = data;
            _pakcageDataType = pakcageDataType;
            Loaded += OpenListDataEditWnd_Loaded;

        }

        #endregion

        #region 方法

        private void OpenListDataEditWnd_Loaded(object sender, RoutedEventArgs e)
        {
            initeData();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        void initeData()
        {
            if (_data != null)
            {
                txtName.Text = _data.Name;
                cbxIsShow.IsChecked = _data.IsShow;
                // Any FiledType other than amount, text or rate, including the date type, selects
                // the date button.
                if (_data.FiledType == (int)OpenListFieldDataType.金额)
                {

                    rbtnNumber.IsChecked = true;
                }
                else if (_data.FiledType == (int)OpenListFieldDataType.文本)
                {

                    rbtnWord.IsChecked = true;
                }
                else if (_data.FiledType == (int)OpenListFieldDataType.费率)
                {

                    rbtnPercent.IsChecked = true;
                }
                else
                    rbtnDatetime.IsChecked = true;

                // Content is loaded here only for the two TBID package types; ZBID rows show only
                // the name, the type and the show flag.
                if (_pakcageDataType == PakcageDataType.TBIDFile || _pakcageDataType == PakcageDataType.TBIDProductionControlFile)
                {
                    if (_data.FiledType == (int)OpenListFieldDataType.金额)
                    {
                        txtNumberContent.EditValue = string.IsNullOrEmpty(_data.Content) ? 0M : decimal.Parse(_data.Content);
                    }
                    else if (_data.FiledType == (int)OpenListFieldDataType.文本)
                    {
                        txtContent.Text = _data.Content;
                    }
                    else if (_data.FiledType == (int)OpenListFieldDataType.费率)
                    {
                        // Rates are stored as fractions and shown as percentages, so a stored
                        // "0.05" displays as 5. An empty Content shows 0, and a non-numeric one
                        // makes decimal.Parse throw.
                        txtPercentContent.EditValue = string.IsNullOrEmpty(_data.Content) ? 0M : decimal.Parse(_data.Content) * 100;

                    }
                    else
                    {
                        txtDate.Text = _data.Content;
                    }
                }
                // SetFildType loads the same content value again while it picks which editor row
                // to show.
                SetFildType();

            }
        }

        /// <summary>
        /// For TBID types, shows exactly one content row for the current FiledType and enlarges the
        /// window by 30 for amount or rate and by 80 for text; the date row adds no height. Locking
        /// rules based on the package type are applied afterwards.
        /// </summary>
        private void SetFildType()
        {
            if (_pakcageDataType == PakcageDataType.TBIDFile || _pakcageDataType == PakcageDataType.TBIDProductionControlFile)
            {
                if (_data.FiledType == (int)OpenListFieldDataType.金额)
                {
                    txtNumberContent.EditValue = string.IsNullOrEmpty(_data.Content) ? 0M : decimal.Parse(_data.Content);
                    lcContentNumber.Visibility = System.Windows.Visibility.Visible;
                    lcContent.Visibility = System.Windows.Visibility.Collapsed;
                    lcContentPercent.Visibility = System.Windows.Visibility.Collapsed;
                    lcDate.Visibility = System.Windows.Visibility.Collapsed;
                    Height += 30;

                }
                else if (_data.FiledType == (int)OpenListFieldDataType.文本)
                {
                    txtContent.Text = _data.Content;
                    lcContentNumber.Visibility = System.Windows.Visibility.Collapsed;
                    lcContent.Visibility = System.Windows.Visibility.Visible;
                    lcContentPercent.Visibility = System.Windows.Visibility.Collapsed;
                    lcDate.Visibility = System.Windows.Visibility.Collapsed;
                    Height += 80;
                }
                else if (_data.FiledType == (int)OpenListFieldDataType.费率)
                {
                    txtPercentContent.EditValue = string.IsNullOrEmpty(_data.Content) ? 0M : decimal.Parse(_data.Content) * 100;


                    lcContentNumber.Visibility = System.Windows.Visibility.Collapsed;
                    lcContent.Visibility = System.Windows.Visibility.Collapsed;
                    lcContentPercent.Visibility = System.Windows.Visibility.Visible;
                    lcDate.Visibility = System.Windows.Visibility.Collapsed;
                    Height += 30;
                }
                else
                {
                    txtDate.Text = _data.Content;

                    lcContentNumber.Visibility = System.Windows.Visibility.Collapsed;
                    lcContent.Visibility = System.Windows.Visibility.Collapsed;
                    lcContentPercent.Visibility = System.Windows.Visibility.Collapsed;
                    lcDate.Visibility = System.Windows.Visibility.Visible;

                }
                // A plain TBID file keeps the content editable but fixes the name and type and
                // hides the show-in-hall option.
                if (_pakcageDataType == PakcageDataType.TBIDFile)
                {
                    txtName.IsReadOnly = true;
                    rbtnNumber.IsHitTestVisible = false;
                    rbtnWord.IsHitTestVisible = false;
                    rbtnPercent.IsHitTestVisible = false;
                    rbtnDatetime.IsHitTestVisible = false;
                    lcIsShow.Visibility = System.Windows.Visibility.Collapsed;
                }

            }
            // Production-control packages of both kinds lock the name and type, then
            // ResourceHelper.SetReadOnlyResource is applied to the whole window.
            if (_pakcageDataType == PakcageDataType.ZBIDProductionControlFile || _pakcageDataType == PakcageDataType.TBIDProductionControlFile)
            {
                txtName.IsReadOnly = true;
                rbtnNumber.IsHitTestVisible = false;
                rbtnWord.IsHitTestVisible = false;
                rbtnPercent.IsHitTestVisible = false;
                rbtnDatetime.IsHitTestVisible = false;
                ResourceHelper.SetReadOnlyResource(this);
            }
        }
        #endregion

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {

            // Each failed check shows a warning and returns without setting DialogResult, so the
            // window stays open.
            if (string.IsNullOrEmpty(txtName.Text))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "名称必填项", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (cbxIsShow.IsChecked == false)
            {
                AppClient.ShowMsg(Window.GetWindow(this), "开标大厅显示必须勾选", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            _data.Name = txtName.Text;
            _data.IsShow = (bool)cbxIsShow.IsChecked;
            // System fields keep their FiledId. Other rows derive it from the name with
            // StringHelper.GetSpellCode, so renaming them changes the id.
            if (!_data.IsSystemFiled)
                _data.FiledId = Bid.Library.StringHelper.GetSpellCode(_data.Name);
            // Only a plain TBID file writes Content back; production-control packages keep the
            // value that was loaded.
            if (_pakcageDataType == PakcageDataType.TBIDFile)
            {
                if ((bool)rbtnWord.IsChecked)
                    _data.Content = txtContent.Text;
                // Amounts are saved with two decimals, for example 12.5 as "12.50".
                if ((bool)rbtnNumber.IsChecked)
                    _data.Content = txtNumberContent.Value.ToString("f2");
                // Converts the percentage back to the stored fraction, reversing the ×100 done on
                // load: 5 becomes 0.05.
                if ((bool)rbtnPercent.IsChecked)
                    _data.Content = (txtPercentContent.Value / 100).ToString();
                // Dates are saved as yyyy-MM-dd HH:mm:ss; an empty date leaves Content unchanged.
                if ((bool)rbtnDatetime.IsChecked)
                    if (txtDate.EditValue != null)
                        _data.Content = Convert.ToDateTime(txtDate.EditValue).ToString("yyyy-MM-dd HH:mm:ss");
            }
            this.DialogResult = true;

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void rbtnWord_Checked(object sender, RoutedEventArgs e)
        {
            // FiledType is written to the row as soon as a type is picked, before OK is pressed,
            // so it stays changed on the caller's object even if Cancel follows.
            _data.FiledType = (int)OpenListFieldDataType.文本;
            SetFildType();

        }

        private void rbtnNumber_Checked(object sender, RoutedEventArgs e)
        {
            _data.FiledType = (int)OpenListFieldDataType.金额;
            SetFildType();
        }

        private void rbtnPercent_Checked(object sender, RoutedEventArgs e)
        {
            _data.FiledType = (int)OpenListFieldDataType.费率;
            SetFildType();
        }

        private void rbtnDatetime_Checked(object sender, RoutedEventArgs e)
        {
            // 时间 is the date type, the only type for which SetFildType adds no height.
            _data.FiledType = (int)OpenListFieldDataType.时间;
            SetFildType();
        }
    }
}
