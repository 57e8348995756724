/*
 * Holds one settings entry for data binding in a WPF view. Name, Visibility, IsExpland and
 * IsSelected keep their value in a backing field and raise PropertyChanged through
 * myPropertyChanged only when the new value differs. Index, Id, ParentId, IsFixed, Setting and
 * Data are plain auto-properties that raise nothing, so a bound view is not told when those
 * change.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// 设置项
    /// </summary>
    public class SettingInfo : INotifyPropertyChanged
    {
        private string m_Name;
        /// <summary>
        /// 设置项名称
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                // Comparing first means assigning the same name again sends no notification, which
                // avoids needless refreshes of bound controls.
                if (m_Name != value)
                {
                    m_Name = value;
                    myPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Starts as Visible, so a new entry shows until Visibility is set otherwise.
        /// </summary>
        private Visibility m_Visibility = Visibility.Visible;

        /// <summary>
        /// 是否可见
        /// </summary>
        public Visibility Visibility 
        {
            get { return m_Visibility; }
            set
            {
                if (m_Visibility != value)
                {
                    m_Visibility = value;
                    myPropertyChanged("Visibility");
                }
            }
        }

        /// <summary>
        /// 模块ID
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// 父级模块ID
        /// </summary>
        public Guid ParentId { get; set; }

        /// <summary>
        /// 是否混包
        /// </summary>
        public bool IsFixed { get; set; } = false;

        /// <summary>
        /// 设置项类型
        /// </summary>
        public SettingType Setting { get; set; }

        /// <summary>
        /// 项绑定数据
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// Both this flag and IsSelected start false, so the first set to true raises exactly one
        /// notification.
        /// </summary>
        private bool m_IsExpland = false;
        /// <summary>
        /// 是否展开
        /// </summary>
        public bool IsExpland
        {
            get { return m_IsExpland; }
            set
            {
                if (m_IsExpland != value)
                {
                    m_IsExpland = value;
                    myPropertyChanged("IsExpland");
                }
            }
        }

        private bool m_IsSelected = false;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    myPropertyChanged("IsSelected");
                }
            }
        }
        

        /// <summary>
        /// Raises PropertyChanged with the given name, which must match the property name exactly
        /// or bound controls will not update. With no handler attached, nothing happens.
        /// </summary>
        public void myPropertyChanged(string filedName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(filedName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
