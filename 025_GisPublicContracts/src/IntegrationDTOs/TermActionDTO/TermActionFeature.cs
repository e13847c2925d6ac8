namespace GisPublicContracts.IntegrationDTOs.TermActionDTO {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gis-dispatch.example/XSD/Gis/TermActionDTO.xsd", TypeName="TermActionFeature")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.gis-dispatch.example/XSD/Gis/TermActionDTO.xsd", IsNullable=true, ElementName="TermActionFeature")]
    public class TermActionFeature : GisPublicContracts.IntegrationDTOs.GeneralDTO.DynamicFeature {
        
        private string nameField;
        
        private long typeIdField;
        
        private string noteField;
        
        private long genTypeIdField;
        
        private bool genTypeIdFieldSpecified;
        
        private string subTypeNameField;
        
        private System.Nullable<System.DateTime> startTimeField;
        
        private System.Nullable<System.DateTime> endTimeField;
        
        private long sourceTypeField;
        
        private bool sourceTypeFieldSpecified;
        
        private string responsiblePersonField;
        
        private string responsibleLegalEntityField;
        
        private string ensureField;
        
        private string contactField;
        
        private string secondContactField;
        
        private string emailField;
        
        private string addressField;
        
        private bool passageField;
        
        private bool passageFieldSpecified;
        
        private long adultCountField;
        
        private bool adultCountFieldSpecified;
        
        private long childrenCountField;
        
        private bool childrenCountFieldSpecified;
        
        private string documentField;
        
        private string stelField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="TypeId")]
        public long TypeId {
            get {
                return this.typeIdField;
            }
            set {
                this.typeIdField = value;
                this.RaisePropertyChanged("TypeId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Note")]
        public string Note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
                this.RaisePropertyChanged("Note");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="GenTypeId")]
        public long GenTypeId {
            get {
                return this.genTypeIdField;
            }
            set {
                this.genTypeIdField = value;
                this.RaisePropertyChanged("GenTypeId");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GenTypeIdSpecified {
            get {
                return this.genTypeIdFieldSpecified;
            }
            set {
                this.genTypeIdFieldSpecified = value;
                this.RaisePropertyChanged("GenTypeIdSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="SubTypeName")]
        public string SubTypeName {
            get {
                return this.subTypeNameField;
            }
            set {
                this.subTypeNameField = value;
                this.RaisePropertyChanged("SubTypeName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="StartTime")]
        public System.Nullable<System.DateTime> StartTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
                this.RaisePropertyChanged("StartTime");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartTimeSpecified {
            get {
                return this.StartTime.HasValue;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="EndTime")]
        public System.Nullable<System.DateTime> EndTime {
            get {
                return this.endTimeField;
            }
            set {
                this.endTimeField = value;
                this.RaisePropertyChanged("EndTime");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EndTimeSpecified {
            get {
                return this.EndTime.HasValue;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="SourceType")]
        public long SourceType {
            get {
                return this.sourceTypeField;
            }
            set {
                this.sourceTypeField = value;
                this.RaisePropertyChanged("SourceType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SourceTypeSpecified {
            get {
                return this.sourceTypeFieldSpecified;
            }
            set {
                this.sourceTypeFieldSpecified = value;
                this.RaisePropertyChanged("SourceTypeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="ResponsiblePerson")]
        public string ResponsiblePerson {
            get {
                return this.responsiblePersonField;
            }
            set {
                this.responsiblePersonField = value;
                this.RaisePropertyChanged("ResponsiblePerson");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="ResponsibleLegalEntity")]
        public string ResponsibleLegalEntity {
            get {
                return this.responsibleLegalEntityField;
            }
            set {
                this.responsibleLegalEntityField = value;
                this.RaisePropertyChanged("ResponsibleLegalEntity");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Ensure")]
        public string Ensure {
            get {
                return this.ensureField;
            }
            set {
                this.ensureField = value;
                this.RaisePropertyChanged("Ensure");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Contact")]
        public string Contact {
            get {
                return this.contactField;
            }
            set {
                this.contactField = value;
                this.RaisePropertyChanged("Contact");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="SecondContact")]
        public string SecondContact {
            get {
                return this.secondContactField;
            }
            set {
                this.secondContactField = value;
                this.RaisePropertyChanged("SecondContact");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Email")]
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
                this.RaisePropertyChanged("Email");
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Passage")]
        public bool Passage {
            get {
                return this.passageField;
            }
            set {
                this.passageField = value;
                this.RaisePropertyChanged("Passage");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PassageSpecified {
            get {
                return this.passageFieldSpecified;
            }
            set {
                this.passageFieldSpecified = value;
                this.RaisePropertyChanged("PassageSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="AdultCount")]
        public long AdultCount {
            get {
                return this.adultCountField;
            }
            set {
                this.adultCountField = value;
                this.RaisePropertyChanged("AdultCount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AdultCountSpecified {
            get {
                return this.adultCountFieldSpecified;
            }
            set {
                this.adultCountFieldSpecified = value;
                this.RaisePropertyChanged("AdultCountSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="ChildrenCount")]
        public long ChildrenCount {
            get {
                return this.childrenCountField;
            }
            set {
                this.childrenCountField = value;
                this.RaisePropertyChanged("ChildrenCount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChildrenCountSpecified {
            get {
                return this.childrenCountFieldSpecified;
            }
            set {
                this.childrenCountFieldSpecified = value;
                this.RaisePropertyChanged("ChildrenCountSpecified");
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Stel")]
        public string Stel {
            get {
                return this.stelField;
            }
            set {
                this.stelField = value;
                this.RaisePropertyChanged("Stel");
            }
        }
    }
}
