/*
 * Data contract that extends Metadata with ten free-form string slots and an unsigned 64-bit
 * ExtAlarmId. Each property only reads or writes its private field, with no validation or
 * trimming. The DataMember attributes on the properties make the property names the serialized
 * member names, so renaming one changes the contract.
 */
using System.Runtime.Serialization;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
	[DataContract]
	public class VirtualInputMetadata : Metadata
	{
		/// <summary>
		/// The ten slots are independent of each other and stay null until assigned.
		/// </summary>
		private string dataString1;
		private string dataString2;
		private string dataString3;
		private string dataString4;
		private string dataString5;
		private string dataString6;
		private string dataString7;
		private string dataString8;
		private string dataString9;
		private string dataString10;
		/// <summary>
		/// Zero when never set, since ulong defaults to 0.
		/// </summary>
		private ulong extAlarmId;

		[DataMember]
		public string DataString1
		{
			get { return dataString1; }
			set { dataString1 = value; }
		}

		[DataMember]
		public string DataString2
		{
			get { return dataString2; }
			set { dataString2 = value; }
		}

		[DataMember]
		public string DataString3
		{
			get { return dataString3; }
			set { dataString3 = value; }
		}

		[DataMember]
		public string DataString4
		{
			get { return dataString4; }
			set { dataString4 = value; }
		}

		[DataMember]
		public string DataString5
		{
			get { return dataString5; }
			set { dataString5 = value; }
		}

		[DataMember]
		public string DataString6
		{
			get { return dataString6; }
			set { dataString6 = value; }
		}

		[DataMember]
		public string DataString7
		{
			get { return dataString7; }
			set { dataString7 = value; }
		}

		[DataMember]
		public string DataString8
		{
			get { return dataString8; }
			set { dataString8 = value; }
		}

		[DataMember]
		public string DataString9
		{
			get { return dataString9; }
			set { dataString9 = value; }
		}

		[DataMember]
		public string DataString10
		{
			get { return dataString10; }
			set { dataString10 = value; }
		}

		[DataMember]
		public ulong ExtAlarmId
		{
			get { return extAlarmId; }
			set { extAlarmId = value; }
		}

	}
}
