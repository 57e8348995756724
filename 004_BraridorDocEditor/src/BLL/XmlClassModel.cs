namespace Braridor.Doc.Editor.BLL {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class 其他信息 {

        private 其他信息其他信息项[] 其他信息项Field;

        [System.Xml.Serialization.XmlElementAttribute("其他信息项")]
        public 其他信息其他信息项[] 其他信息项 {
            get {
                return this.其他信息项Field;
            }
            set {
                this.其他信息项Field = value;
            }
        }
    }
}
