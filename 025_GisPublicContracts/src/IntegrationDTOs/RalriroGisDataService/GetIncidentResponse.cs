namespace GisPublicContracts.IntegrationDTOs.RalriroGisDataService {
    using GisPublicContracts.IntegrationDTOs.IncidentDTO;
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl", TypeName="getIncidentResponse")]
    public class GetIncidentResponse : object, System.ComponentModel.INotifyPropertyChanged {
        
        private GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident incidentField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Incident")]
        public GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident Incident {
            get {
                return this.incidentField;
            }
            set {
                this.incidentField = value;
                this.RaisePropertyChanged("Incident");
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
