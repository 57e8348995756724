namespace Braridor.Doc.Editor.BLL {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class 建设项目系统信息硬件信息 {
        
        private string 机器码Field;
        
        private string iP地址Field;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 机器码 {
            get {
                return this.机器码Field;
            }
            set {
                this.机器码Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IP地址 {
            get {
                return this.iP地址Field;
            }
            set {
                this.iP地址Field = value;
            }
        }
    }
}
