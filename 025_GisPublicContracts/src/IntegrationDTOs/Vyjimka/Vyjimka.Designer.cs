namespace GisPublicContracts.IntegrationDTOs.Vyjimka
{
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dispatch-centre.example/XSD/Vyjimka.xsd", TypeName="Vyjimka")]
    public class Vyjimka : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.List<string> parametrField;
        
        private TypVyjimky typVyjimkyField;
        
        private string informaceField;
        
        [System.Xml.Serialization.XmlElementAttribute("parametr", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<string> Parametr {
            get {
                return this.parametrField;
            }
            set {
                this.parametrField = value;
                this.RaisePropertyChanged("Parametr");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="typVyjimky")]
        public TypVyjimky TypVyjimky {
            get {
                return this.typVyjimkyField;
            }
            set {
                this.typVyjimkyField = value;
                this.RaisePropertyChanged("TypVyjimky");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="informace")]
        public string Informace {
            get {
                return this.informaceField;
            }
            set {
                this.informaceField = value;
                this.RaisePropertyChanged("Informace");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dispatch-centre.example/XSD/Vyjimka.xsd", TypeName="ChyboveHlaseni")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dispatch-centre.example/XSD/Vyjimka.xsd", IsNullable=true, ElementName="ChyboveHlaseni")]
    public class ChyboveHlaseni : object, System.ComponentModel.INotifyPropertyChanged {

        private TypHlaseni typHlaseniField;

        private string textHlaseniField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="typHlaseni")]
        public TypHlaseni TypHlaseni {
            get {
                return this.typHlaseniField;
            }
            set {
                this.typHlaseniField = value;
                this.RaisePropertyChanged("TypHlaseni");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="textHlaseni")]
        public string TextHlaseni {
            get {
                return this.textHlaseniField;
            }
            set {
                this.textHlaseniField = value;
                this.RaisePropertyChanged("TextHlaseni");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
