using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
	/// <summary>
	/// Fault raised on wrong login details; a client catches FaultException to see it.
	/// </summary>
	[Serializable]
	public class WrongUserCredentialsException : FaultException
	{
		public WrongUserCredentialsException()
		{
		}

		public WrongUserCredentialsException(FaultReason reason)
			: base(reason)
		{
		}

		/// <summary>
		/// The reason text becomes the fault reason the client reads.
		/// </summary>
		public WrongUserCredentialsException(string reason)
			: base(reason)
		{
		}

		/// <summary>
		/// Serialization constructor; only the reason text travels (see GetObjectData).
		/// </summary>
		protected WrongUserCredentialsException(SerializationInfo info, StreamingContext context)
			: base(info.GetString("Reason"))
		{
		}

		/// <summary>
		/// Writes the reason text only; the FaultException base is not serialized.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Reason", Message);
		}
	}
}
