/*
 * Adds account number, amount, BLZ and transaction number to the shared Metadata fields.
 * Metadata's KnownType list lets this subtype travel in Metadata-typed members.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class AtmMetadata : Metadata
    {
        string accountNo;
        /// <summary>
        /// Held as an int and stored as given, with no unit or range check.
        /// </summary>
        int amount;
        string blz;
        int txnNo;

        [DataMember]
        public string AccountNo
        {
            get { return accountNo; }
            set { accountNo = value; }
        }
        [DataMember]
        public int Amount
        {
            get { return amount; }
            set { amount = value; }
        }
        [DataMember]
        public string BLZ
        {
            get { return blz; }
            set { blz = value; }
        }
        [DataMember]
        public int TxnNo
        {
            get { return txnNo; }
            set { txnNo = value; }
        }
    }
}
