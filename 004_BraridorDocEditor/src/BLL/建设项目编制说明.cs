namespace Braridor.Doc.Editor.BLL {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class 建设项目编制说明 {
        
        private string 内容Field;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 内容 {
            get {
                return this.内容Field;
            }
            set {
                this.内容Field = value;
            }
        }
    }
}
