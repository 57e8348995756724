namespace Braridor.Doc.Editor {
using System.Xml.Serialization;


[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class 系统文件 : object, System.ComponentModel.INotifyPropertyChanged {
    
    private 系统文件系统帮助 系统帮助Field;
    
    private System.Collections.Generic.List<文件信息> 法律法规Field;
    
    public 系统文件() {
        this.法律法规Field = new System.Collections.Generic.List<文件信息>();
        this.系统帮助Field = new 系统文件系统帮助();
        
    }
    public 系统文件系统帮助 系统帮助 {
        get {
            return this.系统帮助Field;
        }
        set {
            if ((this.系统帮助Field == null) || (this.系统帮助Field.Equals(value) != true)) {
                this.系统帮助Field = value;
                this.OnPropertyChanged("系统帮助");
            }
        }
    }
    
    [System.Xml.Serialization.XmlArrayItemAttribute("文件信息", IsNullable=false)]
    public System.Collections.Generic.List<文件信息> 法律法规 {
        get {
            return this.法律法规Field;
        }
        set {
            if ((this.法律法规Field == null) || (this.法律法规Field.Equals(value) != true)) {
                this.法律法规Field = value;
                this.OnPropertyChanged("法律法规");
            }
        }
    }
    
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
    public virtual void OnPropertyChanged(string propertyName) {
        System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
        if ((handler != null)) {
            handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class 系统文件系统帮助 : object, System.ComponentModel.INotifyPropertyChanged {
    
    private 文件信息 文件信息Field;
    
    public 系统文件系统帮助() {
        this.文件信息Field = new 文件信息();
    }
    
    public 文件信息 文件信息 {
        get {
            return this.文件信息Field;
        }
        set {
            if ((this.文件信息Field == null) || (this.文件信息Field.Equals(value) != true)) {
                this.文件信息Field = value;
                this.OnPropertyChanged("文件信息");
            }
        }
    }
    
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
    public virtual void OnPropertyChanged(string propertyName) {
        System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
        if ((handler != null)) {
            handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class 文件信息 : object, System.ComponentModel.INotifyPropertyChanged {
    
    private string 文件名称Field;
    
    private string 文件路径Field;
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 文件名称 {
        get {
            return this.文件名称Field;
        }
        set {
            if ((this.文件名称Field == null) || (this.文件名称Field.Equals(value) != true)) {
                this.文件名称Field = value;
                this.OnPropertyChanged("文件名称");
            }
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string 文件路径 {
        get {
            return this.文件路径Field;
        }
        set {
            if ((this.文件路径Field == null) || (this.文件路径Field.Equals(value) != true)) {
                this.文件路径Field = value;
                this.OnPropertyChanged("文件路径");
            }
        }
    }
    
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
    public virtual void OnPropertyChanged(string propertyName) {
        System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
        if ((handler != null)) {
            handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
}
