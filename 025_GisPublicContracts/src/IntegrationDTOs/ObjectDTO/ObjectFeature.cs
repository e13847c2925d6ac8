namespace GisPublicContracts.IntegrationDTOs.ObjectDTO {
    using System.Xml.Serialization;
    using GisPublicContracts.IntegrationDTOs.GeneralDTO;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.contracts.example/XSD/Gis/ObjectDTO.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.contracts.example/XSD/Gis/ObjectDTO.xsd", IsNullable=true)]
    public class ObjectFeature : DynamicFeature {
        
        private string nameField;
        
        private string addressField;
        
        private long dzpField;
        
        private bool dzpFieldSpecified;
        
        private string groupIdField;
        
        private string documentField;
        
        private bool spojarField;
        
        private bool spojarFieldSpecified;
        
        private string aliasField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Name")]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Address")]
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
                this.RaisePropertyChanged("Address");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Dzp")]
        public long Dzp {
            get {
                return this.dzpField;
            }
            set {
                this.dzpField = value;
                this.RaisePropertyChanged("Dzp");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DzpSpecified {
            get {
                return this.dzpFieldSpecified;
            }
            set {
                this.dzpFieldSpecified = value;
                this.RaisePropertyChanged("DzpSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="GroupId")]
        public string GroupId {
            get {
                return this.groupIdField;
            }
            set {
                this.groupIdField = value;
                this.RaisePropertyChanged("GroupId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Document")]
        public string Document {
            get {
                return this.documentField;
            }
            set {
                this.documentField = value;
                this.RaisePropertyChanged("Document");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Spojar")]
        public bool Spojar {
            get {
                return this.spojarField;
            }
            set {
                this.spojarField = value;
                this.RaisePropertyChanged("Spojar");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SpojarSpecified {
            get {
                return this.spojarFieldSpecified;
            }
            set {
                this.spojarFieldSpecified = value;
                this.RaisePropertyChanged("SpojarSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Alias")]
        public string Alias {
            get {
                return this.aliasField;
            }
            set {
                this.aliasField = value;
                this.RaisePropertyChanged("Alias");
            }
        }
    }
}
