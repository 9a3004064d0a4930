namespace ConfigurationServiceProxy {
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Detail of the configuration service's faults; the reason text arrives as the fault's Reason.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [DataContract(Name="ConfigurationServiceFaultException", Namespace="http://schemas.datacontract.org/2004/07/Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts")]
    public class ConfigurationServiceFaultException {
    }
}
