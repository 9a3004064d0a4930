/*
 * Pairs a sender address with a raw bridge message. Port and Message run a per-instance
 * PosBridgeParser over the raw text on every read, so nothing is parsed until the sink is called.
 */
using Ixdalin.Vms.Server.PosBridge;

namespace ATMPOSComLib
{
    class PosBridgeMessage
    {
        private string _IpAddress;
        private string _Message;
        private PosBridgeParser _parser = new PosBridgeParser();

        public PosBridgeMessage(string IpAddress, string Message)
        {
            _IpAddress = IpAddress;
            _Message = Message;
        }
        public string IpAddress
        {
            get
            {
                return _IpAddress;
            }
        }
        public int Port
        {
            get
            {
                return _parser.GetPortNr(_Message);
            }
        }
        public string Message
        {
            get
            {
                return _parser.GetMessageWithoutHeader(_Message);
            }
        }
    }
}
