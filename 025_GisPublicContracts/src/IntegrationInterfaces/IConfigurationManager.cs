/*
 * Declares a client for configuration services that lists, saves and deletes GisCfg records
 * asynchronously, plus a method that creates the client from an endpoint address.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GisPublicContracts.IntegrationDTOs.GisCfgDTO;

namespace GisPublicContracts.IntegrationInterfaces;


public interface IConfigurationManager
{
    void CreateConfigurationClient(string endpointAddress);
    Task<List<GisCfg>> GetConfigurationListAsync();
    Task<GisCfg> SaveConfigurationAsync(GisCfg gisCfg);
    Task<bool> DeleteConfigurationAsync(long id);
}
