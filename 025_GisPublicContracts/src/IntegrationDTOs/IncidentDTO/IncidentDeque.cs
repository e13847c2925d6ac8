using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace GisPublicContracts.IntegrationDTOs.IncidentDTO
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.RenraLia.net/XSD/Gis/IncidentDTO.xsd", TypeName = "Incident")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.RenraLia.net/XSD/Gis/IncidentDTO.xsd", IsNullable = true, ElementName = "Incident")]
    [XmlInclude(typeof(IncidentDeque))]
    [XmlInclude(typeof(IncidentHZS))]
    [XmlInclude(typeof(IncidentZZS))]
    [JsonDerivedType(typeof(Incident), "Incident")]
    [JsonDerivedType(typeof(IncidentDeque), "IncidentDeque")]
    [JsonDerivedType(typeof(IncidentHZS), "IncidentHZS")]
    [JsonDerivedType(typeof(IncidentZZS), "IncidentZZS")]
    public class Incident : DynamicFeature
    {

        private long extentField;

        private bool extentFieldSpecified;

        private string extentNameField;

        private string classificationField;

        private long stateField;

        private string stateNameField;

        private string addressField;

        private System.Collections.Generic.List<Caller> callerCollectionField;

        private System.Collections.Generic.List<Information> additionalInfoField;

        private System.Collections.ObjectModel.ObservableCollection<FeatureInfo> nearFeatureInfoField;

        private string nisUuidField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Extent")]
        public long Extent
        {
            get
            {
                return this.extentField;
            }
            set
            {
                this.extentField = value;
                this.RaisePropertyChanged("Extent");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExtentSpecified
        {
            get
            {
                return this.extentFieldSpecified;
            }
            set
            {
                this.extentFieldSpecified = value;
                this.RaisePropertyChanged("ExtentSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "ExtentName")]
        public string ExtentName
        {
            get
            {
                return this.extentNameField;
            }
            set
            {
                this.extentNameField = value;
                this.RaisePropertyChanged("ExtentName");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Classification")]
        public string Classification
        {
            get
            {
                return this.classificationField;
            }
            set
            {
                this.classificationField = value;
                this.RaisePropertyChanged("Classification");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "State")]
        public long State
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
                this.RaisePropertyChanged("State");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "StateName")]
        public string StateName
        {
            get
            {
                return this.stateNameField;
            }
            set
            {
                this.stateNameField = value;
                this.RaisePropertyChanged("StateName");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Address")]
        public string Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
                this.RaisePropertyChanged("Address");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CallerCollection", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<Caller> CallerCollection
        {
            get
            {
                return this.callerCollectionField;
            }
            set
            {
                this.callerCollectionField = value;
                this.RaisePropertyChanged("CallerCollection");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("AdditionalInfo", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<Information> AdditionalInfo
        {
            get
            {
                return this.additionalInfoField;
            }
            set
            {
                this.additionalInfoField = value;
                this.RaisePropertyChanged("AdditionalInfo");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("NearFeatureInfo", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.ObjectModel.ObservableCollection<FeatureInfo> NearFeatureInfo
        {
            get
            {
                return this.nearFeatureInfoField;
            }
            set
            {
                this.nearFeatureInfoField = value;
                this.RaisePropertyChanged("NearFeatureInfo");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "NisUuid")]
        public string NisUuid
        {
            get
            {
                return this.nisUuidField;
            }
            set
            {
                this.nisUuidField = value;
                this.RaisePropertyChanged("NisUuid");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.RenraLia.net/XSD/Gis/IncidentDTO.xsd", TypeName = "Caller")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.RenraLia.net/XSD/Gis/IncidentDTO.xsd", IsNullable = true, ElementName = "Caller")]
    public class Caller : DynamicFeature
    {

        private string fullNameField;

        private string numberField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "FullName")]
        public string FullName
        {
            get
            {
                return this.fullNameField;
            }
            set
            {
                this.fullNameField = value;
                this.RaisePropertyChanged("FullName");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Number")]
        public string Number
        {
            get
            {
                return this.numberField;
            }
            set
            {
                this.numberField = value;
                this.RaisePropertyChanged("Number");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.RenraLia.net/XSD/Gis/IncidentDTO.xsd", TypeName = "IncidentDeque")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.RenraLia.net/XSD/Gis/IncidentDTO.xsd", IsNullable = true, ElementName = "IncidentDeque")]
    public class IncidentDeque : Incident
    {

        private IncidentDequeIncidentOrigin incidentOriginField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "incidentOrigin")]
        public IncidentDequeIncidentOrigin IncidentOrigin
        {
            get
            {
                return this.incidentOriginField;
            }
            set
            {
                this.incidentOriginField = value;
                this.RaisePropertyChanged("IncidentOrigin");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.RenraLia.net/XSD/Gis/IncidentDTO.xsd", TypeName = "IncidentHZS")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.RenraLia.net/XSD/Gis/IncidentDTO.xsd", IsNullable = true, ElementName = "IncidentHZS")]
    public class IncidentHZS : Incident
    {

        private long classificationIdField;

        private bool classificationIdFieldSpecified;

        private long fireUnitCountField;

        private long technicCountField;

        private bool isPreciseField;

        private int durationField;

        private long ownerField;

        private bool ownerFieldSpecified;

        private System.Collections.Generic.List<Ride> rideCollectionField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "ClassificationId")]
        public long ClassificationId
        {
            get
            {
                return this.classificationIdField;
            }
            set
            {
                this.classificationIdField = value;
                this.RaisePropertyChanged("ClassificationId");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClassificationIdSpecified
        {
            get
            {
                return this.classificationIdFieldSpecified;
            }
            set
            {
                this.classificationIdFieldSpecified = value;
                this.RaisePropertyChanged("ClassificationIdSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "FireUnitCount")]
        public long FireUnitCount
        {
            get
            {
                return this.fireUnitCountField;
            }
            set
            {
                this.fireUnitCountField = value;
                this.RaisePropertyChanged("FireUnitCount");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "TechnicCount")]
        public long TechnicCount
        {
            get
            {
                return this.technicCountField;
            }
            set
            {
                this.technicCountField = value;
                this.RaisePropertyChanged("TechnicCount");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "IsPrecise")]
        public bool IsPrecise
        {
            get
            {
                return this.isPreciseField;
            }
            set
            {
                this.isPreciseField = value;
                this.RaisePropertyChanged("IsPrecise");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Duration")]
        public int Duration
        {
            get
            {
                return this.durationField;
            }
            set
            {
                this.durationField = value;
                this.RaisePropertyChanged("Duration");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Owner")]
        public long Owner
        {
            get
            {
                return this.ownerField;
            }
            set
            {
                this.ownerField = value;
                this.RaisePropertyChanged("Owner");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OwnerSpecified
        {
            get
            {
                return this.ownerFieldSpecified;
            }
            set
            {
                this.ownerFieldSpecified = value;
                this.RaisePropertyChanged("OwnerSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("RideCollection", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<Ride> RideCollection
        {
            get
            {
                return this.rideCollectionField;
            }
            set
            {
                this.rideCollectionField = value;
                this.RaisePropertyChanged("RideCollection");
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.RenraLia.net/XSD/Gis/IncidentDTO.xsd", TypeName = "Ride")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.RenraLia.net/XSD/Gis/IncidentDTO.xsd", IsNullable = true, ElementName = "Ride")]
    public class Ride : INotifyPropertyChanged
    {

        private string technicNameField;

        private long idField;

        private long technicIdField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "TechnicName")]
        public string TechnicName
        {
            get
            {
                return this.technicNameField;
            }
            set
            {
                this.technicNameField = value;
                this.RaisePropertyChanged("TechnicName");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Id")]
        public long Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
                this.RaisePropertyChanged("Id");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "TechnicId")]
        public long TechnicId
        {
            get
            {
                return this.technicIdField;
            }
            set
            {
                this.technicIdField = value;
                this.RaisePropertyChanged("TechnicId");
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
}
