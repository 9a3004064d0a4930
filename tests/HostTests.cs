using System.Linq;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRService.ServiceContracts;
using Xunit;

namespace Tests
{
    [Collection("Host")]
    public class HostTests
    {
        [Fact]
        public void StartedHostAnswersInitializeOverWcf()
        {
            IDVR dvr = HostFixture.Open<IDVR>(8731, "DVRService");
            DVRInfo info = dvr.Initialize(new UserCredentials("PelvaBexService", "service"));
            Assert.Equal("8.8.0.50", info.Version.ToString());
            Assert.Contains(info.SubDevices, d => d.Name == "Entrance");
            ((System.ServiceModel.IClientChannel)dvr).Close();
        }
    }
}
