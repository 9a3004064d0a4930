using System;
using System.ServiceModel;

namespace Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts
{
    /// <summary>
    /// Reads and writes the recorder's registry configuration as XML; the client side
    /// (ConfigurationServiceProxy.IConfiguration) uses the same name and namespace
    /// </summary>
    [ServiceContract(Name = "IConfiguration", Namespace = "http://tempuri.org/")]
    public interface IConfiguration
    {
        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFaultException))]
        string GetPelvabexRegistryData(string Permission, string Password, string ClientId, string ClientHost);

        [OperationContract]
        [FaultContract(typeof(ConfigurationServiceFaultException))]
        void WritePelvabexRegistryData(string xmlSettings, string Permission, string Password, string ClientId, string ClientHost);
    }
}
