namespace Braridor.Doc.Editor.BLL {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class 建设项目系统信息软件信息 {
        
        private string 软件名称Field;
        
        private string 软件版本Field;
        
        private System.DateTime 创建时间Field;
        
        private string 软件编号Field;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 软件名称 {
            get {
                return this.软件名称Field;
            }
            set {
                this.软件名称Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 软件版本 {
            get {
                return this.软件版本Field;
            }
            set {
                this.软件版本Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime 创建时间 {
            get {
                return this.创建时间Field;
            }
            set {
                this.创建时间Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 软件编号 {
            get {
                return this.软件编号Field;
            }
            set {
                this.软件编号Field = value;
            }
        }
    }
}
