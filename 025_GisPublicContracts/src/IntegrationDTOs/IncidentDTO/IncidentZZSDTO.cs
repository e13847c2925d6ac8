using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace GisPublicContracts.IntegrationDTOs.IncidentDTO
{
    [XmlType(Namespace = "http://www.gisdispatch.example/XSD/Gis/IncidentDTO.xsd", TypeName = "IncidentZZS")]
    [XmlRoot("IncidentZZS", Namespace = "http://www.gisdispatch.example/XSD/Gis/IncidentDTO.xsd", IsNullable = true)]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.8.4084.0")]
    public partial class IncidentZZS : Incident
    {

        private System.Collections.Generic.List<Patient> patientCollectionField;

        [XmlElement("PatientCollection", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<Patient> PatientCollection
        {
            get
            {
                return this.patientCollectionField;
            }
            set
            {
                this.patientCollectionField = value;
                this.RaisePropertyChanged("PatientCollection");
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [XmlType(Namespace = "http://www.gisdispatch.example/XSD/Gis/IncidentDTO.xsd", TypeName = "Patient")]
    [XmlRoot("Patient", Namespace = "http://www.gisdispatch.example/XSD/Gis/IncidentDTO.xsd", IsNullable = true)]
    public partial class Patient : INotifyPropertyChanged
    {
        private string fullNameField;
        private string classificationField;

        public event PropertyChangedEventHandler PropertyChanged;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "FullName")]
        public string FullName
        {
            get
            {
                return fullNameField;
            }
            set
            {
                fullNameField = value;
                RaisePropertyChanged("FullName");
            }
        }
    
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Classification")]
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

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
