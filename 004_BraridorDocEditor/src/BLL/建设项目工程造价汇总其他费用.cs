namespace Braridor.Doc.Editor.BLL {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class 建设项目工程造价汇总其他费用 {
        
        private string 费用名称Field;
        
        private decimal 金额Field;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string 费用名称 {
            get {
                return this.费用名称Field;
            }
            set {
                this.费用名称Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal 金额 {
            get {
                return this.金额Field;
            }
            set {
                this.金额Field = value;
            }
        }
    }
}
