/*
 * Adds account number, BLZ and card number to the shared Metadata fields. AccountNo and BLZ are
 * declared apart from AtmMetadata's like-named members, so a change must be made in both.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class CardReaderMetadata : Metadata
    {
        string accountNo;
        string blz;
        string creditCardNo;

        [DataMember]
        public string AccountNo
        {
            get { return accountNo; }
            set { accountNo = value; }
        }
        [DataMember]
        public string BLZ
        {
            get { return blz; }
            set { blz = value; }
        }
        [DataMember]
        public string CreditCardNo
        {
            get { return creditCardNo; }
            set { creditCardNo = value; }
        }
    }
}
