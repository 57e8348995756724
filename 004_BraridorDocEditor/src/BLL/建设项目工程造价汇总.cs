namespace Braridor.Doc.Editor.BLL {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class 建设项目工程造价汇总 {
        
        private 建设项目工程造价汇总其他费用[] 其他费用Field;
        
        private decimal 工程费合计Field;
        
        private decimal 分部分项清单合计Field;
        
        private decimal 单价措施项目合计Field;
        
        private decimal 总价措施项目合计Field;
        
        private decimal 其中安全文明施工费合计Field;
        
        private decimal 其他项目清单合计Field;
        
        private decimal 其中暂列金额合计Field;
        
        private bool 其中暂列金额合计FieldSpecified;
        
        private decimal 其中专业工程暂估价合计Field;
        
        private bool 其中专业工程暂估价合计FieldSpecified;
        
        private decimal 其中计日工合计Field;
        
        private bool 其中计日工合计FieldSpecified;
        
        private decimal 其中总承包服务费合计Field;
        
        private bool 其中总承包服务费合计FieldSpecified;
        
        private decimal 规费合计Field;
        
        private decimal 税金合计Field;
        
        private decimal 创优质工程奖补偿奖励费Field;
        
        private bool 创优质工程奖补偿奖励费FieldSpecified;
        
        private decimal 评标价Field;
        
        private bool 评标价FieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute("其他费用")]
        public 建设项目工程造价汇总其他费用[] 其他费用 {
            get {
                return this.其他费用Field;
            }
            set {
                this.其他费用Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 工程费合计 {
            get {
                return this.工程费合计Field;
            }
            set {
                this.工程费合计Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 分部分项清单合计 {
            get {
                return this.分部分项清单合计Field;
            }
            set {
                this.分部分项清单合计Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 单价措施项目合计 {
            get {
                return this.单价措施项目合计Field;
            }
            set {
                this.单价措施项目合计Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 总价措施项目合计 {
            get {
                return this.总价措施项目合计Field;
            }
            set {
                this.总价措施项目合计Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 其中安全文明施工费合计 {
            get {
                return this.其中安全文明施工费合计Field;
            }
            set {
                this.其中安全文明施工费合计Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 其他项目清单合计 {
            get {
                return this.其他项目清单合计Field;
            }
            set {
                this.其他项目清单合计Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 其中暂列金额合计 {
            get {
                return this.其中暂列金额合计Field;
            }
            set {
                this.其中暂列金额合计Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool 其中暂列金额合计Specified {
            get {
                return this.其中暂列金额合计FieldSpecified;
            }
            set {
                this.其中暂列金额合计FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 其中专业工程暂估价合计 {
            get {
                return this.其中专业工程暂估价合计Field;
            }
            set {
                this.其中专业工程暂估价合计Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool 其中专业工程暂估价合计Specified {
            get {
                return this.其中专业工程暂估价合计FieldSpecified;
            }
            set {
                this.其中专业工程暂估价合计FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 其中计日工合计 {
            get {
                return this.其中计日工合计Field;
            }
            set {
                this.其中计日工合计Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool 其中计日工合计Specified {
            get {
                return this.其中计日工合计FieldSpecified;
            }
            set {
                this.其中计日工合计FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 其中总承包服务费合计 {
            get {
                return this.其中总承包服务费合计Field;
            }
            set {
                this.其中总承包服务费合计Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool 其中总承包服务费合计Specified {
            get {
                return this.其中总承包服务费合计FieldSpecified;
            }
            set {
                this.其中总承包服务费合计FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 规费合计 {
            get {
                return this.规费合计Field;
            }
            set {
                this.规费合计Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 税金合计 {
            get {
                return this.税金合计Field;
            }
            set {
                this.税金合计Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 创优质工程奖补偿奖励费 {
            get {
                return this.创优质工程奖补偿奖励费Field;
            }
            set {
                this.创优质工程奖补偿奖励费Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool 创优质工程奖补偿奖励费Specified {
            get {
                return this.创优质工程奖补偿奖励费FieldSpecified;
            }
            set {
                this.创优质工程奖补偿奖励费FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 评标价 {
            get {
                return this.评标价Field;
            }
            set {
                this.评标价Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool 评标价Specified {
            get {
                return this.评标价FieldSpecified;
            }
            set {
                this.评标价FieldSpecified = value;
            }
        }
    }
}
