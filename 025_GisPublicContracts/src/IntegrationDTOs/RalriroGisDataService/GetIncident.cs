namespace GisPublicContracts.IntegrationDTOs.RalriroGisDataService {
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl", TypeName="getIncident")]
    public class GetIncident : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long incidentIdField;
        
        private GetIncidentIncidentType incidentTypeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="incidentId")]
        public long IncidentId {
            get {
                return this.incidentIdField;
            }
            set {
                this.incidentIdField = value;
                this.RaisePropertyChanged("IncidentId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="incidentType")]
        public GetIncidentIncidentType IncidentType {
            get {
                return this.incidentTypeField;
            }
            set {
                this.incidentTypeField = value;
                this.RaisePropertyChanged("IncidentType");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
