namespace ConfigurationServiceProxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Name="IConfiguration", Namespace="http://tempuri.org/", ConfigurationName="ConfigurationServiceProxy.IConfiguration")]
    public interface IConfiguration {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IConfiguration/GetPelvabexRegistryData", ReplyAction="http://tempuri.org/IConfiguration/GetPelvabexRegistryDataResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceProxy.ConfigurationServiceFaultException), Action="http://tempuri.org/IConfiguration/GetPelvabexRegistryDataConfigurationServiceFaultExceptionFault", Name="ConfigurationServiceFaultException", Namespace="http://schemas.datacontract.org/2004/07/Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts")]
        string GetPelvabexRegistryData(string Permission, string Password, string ClientId, string ClientHost);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IConfiguration/WritePelvabexRegistryData", ReplyAction="http://tempuri.org/IConfiguration/WritePelvabexRegistryDataResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConfigurationServiceProxy.ConfigurationServiceFaultException), Action="http://tempuri.org/IConfiguration/WritePelvabexRegistryDataConfigurationServiceFaultExceptionFault", Name="ConfigurationServiceFaultException", Namespace="http://schemas.datacontract.org/2004/07/Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts")]
        void WritePelvabexRegistryData(string xmlSettings, string Permission, string Password, string ClientId, string ClientHost);
    }
}
