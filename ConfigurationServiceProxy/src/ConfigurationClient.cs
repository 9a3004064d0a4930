namespace ConfigurationServiceProxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ConfigurationClient : System.ServiceModel.ClientBase<ConfigurationServiceProxy.IConfiguration>, ConfigurationServiceProxy.IConfiguration {
        
        public ConfigurationClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public ConfigurationClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ConfigurationClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ConfigurationClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ConfigurationClient() {
        }
        
        public string GetPelvabexRegistryData(string Permission, string Password, string ClientId, string ClientHost) {
            return base.Channel.GetPelvabexRegistryData(Permission, Password, ClientId, ClientHost);
        }
        
        public void WritePelvabexRegistryData(string xmlSettings, string Permission, string Password, string ClientId, string ClientHost) {
            base.Channel.WritePelvabexRegistryData(xmlSettings, Permission, Password, ClientId, ClientHost);
        }
    }
}
