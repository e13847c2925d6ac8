using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;

namespace GisPublicContracts.IntegrationDTOs.RalriroGisDataService;

#pragma warning disable 1591

[GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[ServiceContractAttribute(Namespace="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl", ConfigurationName="IRalriroGisDataPort")]
public interface IRalriroGisDataPort
{
    
    [OperationContractAttribute(Action="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl/getVehicleList", ReplyAction="*")]
    [FaultContractAttribute(typeof(Vyjimka.Vyjimka), Action="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl/getVehicleList", Name="vyjimkaElement")]
    [XmlSerializerFormatAttribute(SupportFaults=true)]
    GetVehicleListResponse GetVehicleList(GetVehicleList1 request);
    
    [OperationContractAttribute(Action="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl/getVehicleList", ReplyAction="*")]
    Task<GetVehicleListResponse> GetVehicleListAsync(GetVehicleList1 request);
    
    [OperationContractAttribute(Action="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl/getVehicle", ReplyAction="*")]
    [FaultContractAttribute(typeof(Vyjimka.Vyjimka), Action="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl/getVehicle", Name="vyjimkaElement")]
    [XmlSerializerFormatAttribute(SupportFaults=true)]
    GetVehicleResponse1 GetVehicle(GetVehicle1 request);
    
    [OperationContractAttribute(Action="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl/getVehicle", ReplyAction="*")]
    Task<GetVehicleResponse1> GetVehicleAsync(GetVehicle1 request);
    
    [OperationContractAttribute(Action="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl/getIncidentList", ReplyAction="*")]
    [FaultContractAttribute(typeof(Vyjimka.Vyjimka), Action="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl/getIncidentList", Name="vyjimkaElement")]
    [XmlSerializerFormatAttribute(SupportFaults=true)]
    GetIncidentListResponse GetIncidentList(GetIncidentList1 request);
    
    [OperationContractAttribute(Action="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl/getIncidentList", ReplyAction="*")]
    Task<GetIncidentListResponse> GetIncidentListAsync(GetIncidentList1 request);
    
    [OperationContractAttribute(Action="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl/getIncident", ReplyAction="*")]
    [FaultContractAttribute(typeof(Vyjimka.Vyjimka), Action="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl/getIncident", Name="vyjimkaElement")]
    [XmlSerializerFormatAttribute(SupportFaults=true)]
    GetIncidentResponse1 GetIncident(GetIncident1 request);
    
    [OperationContractAttribute(Action="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl/getIncident", ReplyAction="*")]
    Task<GetIncidentResponse1> GetIncidentAsync(GetIncident1 request);
}

#pragma warning restore 1591
