/*
 * Wraps a 开标一览表明细 record as a bindable row: one constructor copies the record's fields into
 * properties, edits raise PropertyChanged, and GetData copies the current values back into a new
 * record. ShowContent is derived from Content and FiledType, so changing Content also announces
 * ShowContent. No other shared state exists.
 */
using System;
using Braridor.Doc.Model;
using System.ComponentModel;

namespace Braridor.Doc.Editor
{
    public class OpenListItemViewInfo : INotifyPropertyChanged
    {        
        public OpenListItemViewInfo()
        { 
        }
        public OpenListItemViewInfo(开标一览表明细 data)
        {
            // A null record leaves every property at its default value instead of throwing.
            if (data == null)
                return;
            Index = data.序号;
            // The record's 显示名称 is written to the backing field directly, so no Name change event
            // is raised here.
            name = data.显示名称;            
            IsShow = data.是否显示;
            FiledType = data.数据类型;
            IsSystemFiled = data.系统内置字段;
            FiledId = data.字段名;            
            Content = data.内容;
        }
        /// <summary>
        /// Index, IsSystemFiled and FiledId are plain auto-properties and raise no change
        /// notification when set.
        /// </summary>
        public int Index { get; set; }
        string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Raising the event only on a real change avoids redundant refreshes of bound
                // views.
                if (name != value)
                {
                    name = value;
                    myPropertyChanged("Name");
                }
            }
        }
        bool isShow;
        public bool IsShow
        {
            get
            {
                return isShow;
            }
            set
            {
                if (isShow != value)
                {
                    isShow = value;
                    myPropertyChanged("IsShow");
                }
            }
        }
        int filedType;
        public int FiledType
        {
            get
            {
                return filedType;
            }
            set
            {
                if (filedType != value)
                {
                    filedType = value;
                    myPropertyChanged("FiledType");
                }
            }
        }
        public bool IsSystemFiled { get; set; }
        public string FiledId { get; set; }
        string content;
        /// <summary>
        /// ShowContent has no setter and is computed from Content, so both names are announced to
        /// keep displayed values current.
        /// </summary>
        public string Content { get { return content; } set { if (content != value) { content = value; myPropertyChanged("Content"); myPropertyChanged("ShowContent"); } } }

        


        public 开标一览表明细 GetData()
        {
            // Every call builds a fresh record from the current property values, so later edits to
            // this row do not reach a record that was already returned.
            开标一览表明细 data = new 开标一览表明细
            {
                内容 = content,
                字段名 = FiledId,
                序号 = Index,
                数据类型 = FiledType,
                是否显示 = IsShow,
                显示名称 = Name,
                系统内置字段 = IsSystemFiled,
            };
            return data;
        }
        public string ShowContent
        {
            get
            {
                // FiledType is cast to OpenListFieldDataType without a range check; an undefined
                // number falls to the default case.
                OpenListFieldDataType type = (OpenListFieldDataType)FiledType;
                string sc = "";
                switch (type)
                {
                    case OpenListFieldDataType.费率:
                        if (!string.IsNullOrEmpty(Content))
                        {
                            // decimal.Parse uses the current culture and throws on non-numeric
                            // text; "0.05" shows as 5.00 with a percent sign.
                            sc = decimal.Parse(Content).ToString("p2");                       
                        }
                        break;
                    case OpenListFieldDataType.文本:
                        sc = Content;
                        break;
                    case OpenListFieldDataType.金额:
                        if (!string.IsNullOrEmpty(Content))
                        {
                            // "1234.5" shows as "1234.50"; empty content stays an empty string.
                            sc = decimal.Parse(Content).ToString("f2");                            
                        }
                        break;
                    case OpenListFieldDataType.时间:
                        sc = Content;
                        break;
                    // Unknown types display an empty string.
                    default:
                        break;
                }
                return sc;
            }
        }

        #region INotifyPropertyChanged interface
        public event PropertyChangedEventHandler PropertyChanged;
        public void myPropertyChanged(string filed)
        {
            // The null check skips raising when there are no subscribers.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(filed));
            }
        }
        #endregion
    }




    
}
