namespace Braridor.Doc.Editor.BLL {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class 建设项目综合单价计算程序文件计算程序表 {
        
        private string 序号Field;
        
        private string 行变量Field;
        
        private string 项目名称Field;
        
        private string 计算公式Field;
        
        private string 计算公式说明Field;
        
        private string 费用类别Field;
        
        private decimal 费率Field;
        
        private bool 费率FieldSpecified;
        
        private string 备注Field;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 序号 {
            get {
                return this.序号Field;
            }
            set {
                this.序号Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 行变量 {
            get {
                return this.行变量Field;
            }
            set {
                this.行变量Field = value;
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
        public string 计算公式 {
            get {
                return this.计算公式Field;
            }
            set {
                this.计算公式Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 计算公式说明 {
            get {
                return this.计算公式说明Field;
            }
            set {
                this.计算公式说明Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 费用类别 {
            get {
                return this.费用类别Field;
            }
            set {
                this.费用类别Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 费率 {
            get {
                return this.费率Field;
            }
            set {
                this.费率Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool 费率Specified {
            get {
                return this.费率FieldSpecified;
            }
            set {
                this.费率FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 备注 {
            get {
                return this.备注Field;
            }
            set {
                this.备注Field = value;
            }
        }
    }
}
