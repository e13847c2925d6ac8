namespace GisPublicContracts.IntegrationDTOs.RalriroGisDataService {
    using GisPublicContracts.IntegrationDTOs.VehicleDTO;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false, WrapperName="getVehicleListResponse")]
    public class GetVehicleListResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("vehicleList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getVehicleListResponse", Namespace="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl", Order=0)]
        public List<GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle> GetVehicleListResponse1;
        
        public GetVehicleListResponse() {
        }
        
        public GetVehicleListResponse(List<GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle> getVehicleListResponse1) {
            this.GetVehicleListResponse1 = getVehicleListResponse1;
        }
    }
}
