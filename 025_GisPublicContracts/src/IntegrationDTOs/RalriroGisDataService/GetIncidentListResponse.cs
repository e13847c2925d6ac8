namespace GisPublicContracts.IntegrationDTOs.RalriroGisDataService {
    using GisPublicContracts.IntegrationDTOs.IncidentDTO;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false, WrapperName="getIncidentListResponse")]
    public class GetIncidentListResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("incidentList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getIncidentListResponse", Namespace="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl", Order=0)]
        public List<GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident> GetIncidentListResponse1;
        
        public GetIncidentListResponse() {
        }
        
        public GetIncidentListResponse(List<GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident> getIncidentListResponse1) {
            this.GetIncidentListResponse1 = getIncidentListResponse1;
        }
    }
}
