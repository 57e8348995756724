using System.Xml.Serialization;

namespace Braridor.Doc.Editor.BLL
{
/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class 建设项目工程总信息
{
    #region Primitive properties
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 企业组织机构代码{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 造价咨询人{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 造价咨询人法定代表人或其授权人{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 编制人{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 复核人{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 审核人{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
    public System.DateTime 编制日期{ get; set; }
    #endregion

    #region Complex
    /// <remarks/>
    public 建设项目工程总信息招标信息 招标信息 { get; set; }

    /// <remarks/>
    public 建设项目工程总信息投标信息 投标信息 { get; set; }

    /// <remarks/>
    public 建设项目工程总信息结算信息 结算信息 { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayItemAttribute("其他信息项", IsNullable = false)]
    public 其他信息其他信息项[]
        其他信息 { get; set; }
    #endregion
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class 其他信息其他信息项
{
    #region Primitive properties
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 名称{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 内容{ get; set; }
    #endregion
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class 建设项目工程总信息结算信息
{
    #region Primitive properties
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 发包人{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 发包人法定代表人或其授权人{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 承包人{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 承包人法定代表人或其授权人{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 合同总价{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 结算总价{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 招标控制价{ get; set; }
    #endregion
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class 建设项目工程总信息投标信息
{
    #region Primitive properties
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 投标人{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 投标人法定代表人或其授权人{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 投标工期{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 投标报价{ get; set; }
    #endregion
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class 建设项目工程总信息招标信息
{
    #region Primitive properties
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 招标人{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 招标人法定代表人或其授权人{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 招标代理机构{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 招标工期{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 招标控制价{ get; set; }
    #endregion

    #region Complex
    /// <remarks/>
    public 建设项目工程总信息招标信息招标参数 招标参数 { get; set; }
    #endregion
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class 建设项目工程总信息招标信息招标参数
{
    #region Primitive properties
    [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
    public string 评标办法{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 单价遗漏项总价最高百分比{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal A类分部分项为不平衡报价百分比{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal B类分部分项为不平衡报价百分比{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 措施项目为不平衡报价百分比{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 不平衡报价总价最高百分比{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
    public string 总承包服务费计取方式{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
    public string 规费计取方式{ get; set; }
    #endregion

    #region Complex
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("其他参数")]
    public 建设项目工程总信息招标信息招标参数其他参数[]
        其他参数 { get; set; }

    /// <remarks/>
    public 建设项目工程总信息招标信息招标参数规费费率 规费费率 { get; set; }
    #endregion
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class 建设项目工程总信息招标信息招标参数其他参数
{
    #region Primitive properties
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 内容{ get; set; }
    #endregion
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class 单位工程
{
    #region Primitive properties
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 名称{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 文件名称{ get; set; }

    #endregion
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class 单项工程
{
    #region Primitive properties
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 名称{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 文件名称{ get; set; }

    #endregion

    #region Complex
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("单位工程", typeof(单位工程))]
    [System.Xml.Serialization.XmlElementAttribute("单项工程", typeof(单项工程))]
    public object[] Items { get; set; }
    #endregion
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class 建设项目工程总信息招标信息招标参数规费费率
{
    #region Primitive properties
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 养老保险费{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 失业保险费{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 医疗保险费{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 工伤保险费{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 生育保险费{ get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal 住房公积金{ get; set; }
    #endregion
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class 建设项目系统信息
{
    #region Complex
    /// <remarks/>
    public 建设项目系统信息硬件信息 硬件信息 { get; set; }

    /// <remarks/>
    public 建设项目系统信息软件信息 软件信息 { get; set; }
    #endregion
}
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class 建设项目 {

        private 建设项目工程总信息 工程总信息Field;

        private 建设项目系统信息 系统信息Field;

        private 建设项目编制说明 编制说明Field;

        private 建设项目综合单价计算程序文件[] 定额综合单价计算程序Field;

        private 建设项目工程造价汇总 工程造价汇总Field;

        private 建设项目需评审的材料及设备明细[] 需评审的材料及设备汇总Field;

        private object[] 工程数据结构Field;

        private 建设项目附加文件[] 工程附加文件索引Field;

        private string 项目编号Field;

        private string 项目名称Field;

        private string 标段名称Field;

        private string 建设单位Field;

        private string 工程地点Field;

        private string 工程规模Field;

        private string 标准名称Field;

        private string 版本号Field;

        private string 计价方式Field;

        private string 数据类型Field;

        private string 清单计价规则Field;

        private string 定额计价规则Field;
        /// <remarks/>
        public 建设项目() {
           
            this.标准名称Field = "四川省建设工程造价电子数据标准";
            this.版本号Field = "1.0";
            this.计价方式Field = "清单计价";
           
        }

        public 建设项目工程总信息 工程总信息 {
            get {
                return this.工程总信息Field;
            }
            set {
                this.工程总信息Field = value;
            }
        }

        public 建设项目系统信息 系统信息 {
            get {
                return this.系统信息Field;
            }
            set {
                this.系统信息Field = value;
            }
        }

        public 建设项目编制说明 编制说明 {
            get {
                return this.编制说明Field;
            }
            set {
                this.编制说明Field = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("综合单价计算程序文件", IsNullable=false)]
        public 建设项目综合单价计算程序文件[] 定额综合单价计算程序 {
            get {
                return this.定额综合单价计算程序Field;
            }
            set {
                this.定额综合单价计算程序Field = value;
            }
        }

        public 建设项目工程造价汇总 工程造价汇总 {
            get {
                return this.工程造价汇总Field;
            }
            set {
                this.工程造价汇总Field = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("需评审的材料及设备明细", IsNullable=false)]
        public 建设项目需评审的材料及设备明细[] 需评审的材料及设备汇总 {
            get {
                return this.需评审的材料及设备汇总Field;
            }
            set {
                this.需评审的材料及设备汇总Field = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("单位工程", typeof(单位工程), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("单项工程", typeof(单项工程), IsNullable=false)]
        public object[] 工程数据结构 {
            get {
                return this.工程数据结构Field;
            }
            set {
                this.工程数据结构Field = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("附加文件", IsNullable=false)]
        public 建设项目附加文件[] 工程附加文件索引 {
            get {
                return this.工程附加文件索引Field;
            }
            set {
                this.工程附加文件索引Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 项目编号 {
            get {
                return this.项目编号Field;
            }
            set {
                this.项目编号Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 项目名称 {
            get {
                return this.项目名称Field;
            }
            set {
                this.项目名称Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 标段名称 {
            get {
                return this.标段名称Field;
            }
            set {
                this.标段名称Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 建设单位 {
            get {
                return this.建设单位Field;
            }
            set {
                this.建设单位Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 工程地点 {
            get {
                return this.工程地点Field;
            }
            set {
                this.工程地点Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 工程规模 {
            get {
                return this.工程规模Field;
            }
            set {
                this.工程规模Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 标准名称 {
            get {
                return this.标准名称Field;
            }
            set {
                this.标准名称Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 版本号 {
            get {
                return this.版本号Field;
            }
            set {
                this.版本号Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 计价方式 {
            get {
                return this.计价方式Field;
            }
            set {
                this.计价方式Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string 数据类型 {
            get {
                return this.数据类型Field;
            }
            set {
                this.数据类型Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 清单计价规则 {
            get {
                return this.清单计价规则Field;
            }
            set {
                this.清单计价规则Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 定额计价规则 {
            get {
                return this.定额计价规则Field;
            }
            set {
                this.定额计价规则Field = value;
            }
        }
    }
}
