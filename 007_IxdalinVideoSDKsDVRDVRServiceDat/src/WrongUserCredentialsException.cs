using System;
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
	}
}
