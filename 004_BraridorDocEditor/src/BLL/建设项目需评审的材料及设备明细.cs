namespace Braridor.Doc.Editor.BLL {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class 建设项目需评审的材料及设备明细 {
        
        private string 序号Field;
        
        private string 招标编码Field;
        
        private string 关联材料代码Field;
        
        private string 材料名称Field;
        
        private string 规格型号Field;
        
        private string 单位Field;
        
        private decimal 材料单价Field;
        
        private bool 材料单价FieldSpecified;
        
        private string 产地Field;
        
        private string 厂家Field;
        
        private string 品种Field;
        
        private string 质量档次Field;
        
        private string 备注Field;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string 序号 {
            get {
                return this.序号Field;
            }
            set {
                this.序号Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 招标编码 {
            get {
                return this.招标编码Field;
            }
            set {
                this.招标编码Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 关联材料代码 {
            get {
                return this.关联材料代码Field;
            }
            set {
                this.关联材料代码Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 材料名称 {
            get {
                return this.材料名称Field;
            }
            set {
                this.材料名称Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 规格型号 {
            get {
                return this.规格型号Field;
            }
            set {
                this.规格型号Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 单位 {
            get {
                return this.单位Field;
            }
            set {
                this.单位Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 材料单价 {
            get {
                return this.材料单价Field;
            }
            set {
                this.材料单价Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool 材料单价Specified {
            get {
                return this.材料单价FieldSpecified;
            }
            set {
                this.材料单价FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 产地 {
            get {
                return this.产地Field;
            }
            set {
                this.产地Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 厂家 {
            get {
                return this.厂家Field;
            }
            set {
                this.厂家Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 品种 {
            get {
                return this.品种Field;
            }
            set {
                this.品种Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 质量档次 {
            get {
                return this.质量档次Field;
            }
            set {
                this.质量档次Field = value;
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
