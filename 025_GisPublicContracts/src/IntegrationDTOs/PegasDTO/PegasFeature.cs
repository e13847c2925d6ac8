namespace GisPublicContracts.IntegrationDTOs.PegasDTO {
    using System.Xml.Serialization;
    using GisPublicContracts.IntegrationDTOs.GeneralDTO;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.contracts.example/XSD/Gis/PegasDTO.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.contracts.example/XSD/Gis/PegasDTO.xsd", IsNullable=true)]
    public class PegasFeature : DynamicFeature {
        
        private int kSpField;
        
        private string nSpField;
        
        private int bsmRnField;
        
        private int bsmSwitchField;
        
        private int bsmCellField;
        
        private int bsmOsField;
        
        private string sWgsXField;
        
        private string sWgsYField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="KSp")]
        public int KSp {
            get {
                return this.kSpField;
            }
            set {
                this.kSpField = value;
                this.RaisePropertyChanged("KSp");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="NSp")]
        public string NSp {
            get {
                return this.nSpField;
            }
            set {
                this.nSpField = value;
                this.RaisePropertyChanged("NSp");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="BsmRn")]
        public int BsmRn {
            get {
                return this.bsmRnField;
            }
            set {
                this.bsmRnField = value;
                this.RaisePropertyChanged("BsmRn");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="BsmSwitch")]
        public int BsmSwitch {
            get {
                return this.bsmSwitchField;
            }
            set {
                this.bsmSwitchField = value;
                this.RaisePropertyChanged("BsmSwitch");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="BsmCell")]
        public int BsmCell {
            get {
                return this.bsmCellField;
            }
            set {
                this.bsmCellField = value;
                this.RaisePropertyChanged("BsmCell");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="BsmOs")]
        public int BsmOs {
            get {
                return this.bsmOsField;
            }
            set {
                this.bsmOsField = value;
                this.RaisePropertyChanged("BsmOs");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="SWgsX")]
        public string SWgsX {
            get {
                return this.sWgsXField;
            }
            set {
                this.sWgsXField = value;
                this.RaisePropertyChanged("SWgsX");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="SWgsY")]
        public string SWgsY {
            get {
                return this.sWgsYField;
            }
            set {
                this.sWgsYField = value;
                this.RaisePropertyChanged("SWgsY");
            }
        }
    }
}
