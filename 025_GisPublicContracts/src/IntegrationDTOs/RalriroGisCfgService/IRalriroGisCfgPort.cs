using System.CodeDom.Compiler;
using System.ServiceModel;
using GisPublicContracts.IntegrationDTOs.Vyjimka;
using System.Threading.Tasks;

namespace GisPublicContracts.IntegrationDTOs.RalriroGisCfgService;

#pragma warning disable 1591

[GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[ServiceContractAttribute(Namespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", ConfigurationName="IRalriroGisCfgPort")]
public interface IRalriroGisCfgPort
{
    
    [OperationContractAttribute(Action="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl/getGisCfg", ReplyAction="*")]
    [FaultContractAttribute(typeof(Vyjimka.Vyjimka), Action="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl/getGisCfg", Name="vyjimkaElement")]
    [XmlSerializerFormatAttribute(SupportFaults=true)]
    [return: MessageParameterAttribute(Name="gisCfgResponse")]
    GetGisCfgResponse GetGisCfg(GetGisCfgRequest request);
    
    [OperationContractAttribute(Action="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl/getGisCfg", ReplyAction="*")]
    System.Threading.Tasks.Task<GetGisCfgResponse> GetGisCfgAsync(GetGisCfgRequest request);
    
    [OperationContractAttribute(Action="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl/updateGisCfg", ReplyAction="*")]
    [FaultContractAttribute(typeof(Vyjimka.Vyjimka), Action="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl/updateGisCfg", Name="vyjimkaElement")]
    [XmlSerializerFormatAttribute(SupportFaults=true)]
    [return: MessageParameterAttribute(Name="gisCfgResponse")]
    UpdateGisCfgResponse UpdateGisCfg(UpdateGisCfgRequest request);
    
    [OperationContractAttribute(Action="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl/updateGisCfg", ReplyAction="*")]
    System.Threading.Tasks.Task<UpdateGisCfgResponse> UpdateGisCfgAsync(UpdateGisCfgRequest request);
    
    [OperationContractAttribute(Action="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl/deleteGisCfg", ReplyAction="*")]
    [FaultContractAttribute(typeof(Vyjimka.Vyjimka), Action="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl/deleteGisCfg", Name="vyjimkaElement")]
    [XmlSerializerFormatAttribute(SupportFaults=true)]
    DeleteGisCfgResponse DeleteGisCfg(DeleteGisCfgRequest request);
    
    [OperationContractAttribute(Action="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl/deleteGisCfg", ReplyAction="*")]
    System.Threading.Tasks.Task<DeleteGisCfgResponse> DeleteGisCfgAsync(DeleteGisCfgRequest request);
    
    [OperationContractAttribute(Action="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl/getListGisCfg", ReplyAction="*")]
    [FaultContractAttribute(typeof(Vyjimka.Vyjimka), Action="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl/getListGisCfg", Name="vyjimkaElement")]
    [XmlSerializerFormatAttribute(SupportFaults=true)]
    [return: MessageParameterAttribute(Name="gisCfgResponse")]
    GetListGisCfgResponse GetListGisCfg(GetListGisCfgRequest request);
    
    [OperationContractAttribute(Action="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl/getListGisCfg", ReplyAction="*")]
    System.Threading.Tasks.Task<GetListGisCfgResponse> GetListGisCfgAsync(GetListGisCfgRequest request);
}

#pragma warning restore 1591
