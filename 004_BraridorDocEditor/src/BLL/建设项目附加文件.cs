namespace Braridor.Doc.Editor.BLL {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class 建设项目附加文件 {
        
        private string 文件名称Field;
        
        private string 标识Field;
        
        private string 关联工程名称Field;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 文件名称 {
            get {
                return this.文件名称Field;
            }
            set {
                this.文件名称Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 标识 {
            get {
                return this.标识Field;
            }
            set {
                this.标识Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 关联工程名称 {
            get {
                return this.关联工程名称Field;
            }
            set {
                this.关联工程名称Field = value;
            }
        }
    }
}
