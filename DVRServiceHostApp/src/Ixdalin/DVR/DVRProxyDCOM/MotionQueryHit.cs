using System;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;

namespace Ixdalin.DVR.DVRProxyDCOM
{
	/// <summary>
	/// Immutable time span of one motion hit.
	/// </summary>
	class MotionQueryHit : IMotionQueryHit
	{
		DateTime from;
		DateTime to;

		// ctor
		internal MotionQueryHit(DateTime from, DateTime to)
		{
			this.from = from;
			this.to = to;
		}

		// IMotionQueryHit
		public DateTime From 
		{
			get { return from; }
		}

		public DateTime To
		{
			get { return to; }
		}
	}
}
