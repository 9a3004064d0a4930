using System;
using DBServerLib;
using Playback = Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;

namespace Ixdalin.DVR.DVRProxyDCOM
{
	/// <summary>
	/// Tamper-check task wrapping the COM authentication job.
	/// </summary>
	class AuthentifyRange : Playback.IAuthentifyTask
	{
		IAuthentify authentify;

		internal AuthentifyRange( IAuthentify authentify )
		{
			this.authentify = authentify;
		}
		
		public void Cancel()
		{
			authentify.Cancel();
		}

		public void GetStatus( out Playback.TaskStatus status, out int progress )
		{
			uint tmpProgress;
			DBServerLib.enumAuthState authState = authentify.GetStatus( out tmpProgress );
			progress = (int)tmpProgress;
			status = Converter.Convert( authState );
		}

		public bool GetManipulated( out Playback.RecType recType, out DateTime timeStamp )
		{
			DBServerLib.enumRecType tmpRecType;
			ulong recordCounter;
			ulong recordTimeStamp;
			// Only the time stamp of the manipulated record is reported; its counter is discarded.
			authentify.GetManipulated( out tmpRecType, out recordCounter, out recordTimeStamp );
			recType = Converter.Convert( tmpRecType );
			timeStamp = Converter.Convert( recordTimeStamp );
			// An undefined record type means no manipulation was found.
			return recType != Playback.RecType.RecType_Undefined;
		}
	}
}
