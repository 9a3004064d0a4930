using Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts;
using CommonInterfacesLib;

namespace Ixdalin.DVR.DVRProxyDCOM
{
	/// <summary>
	/// Snapshot of motion detector cells, always in changed-cells mode.
	/// </summary>
	public class MotionInfo : IMotionInfo
	{
		private int dimX;
		private int dimY;
		private MotionInfoType motionType;
		private byte[] motionInfo;

		public MotionInfo( IMdInfoVistar vistar )
		{
			// Keep it simple, we (client and server) support changed cells mode only
			dimX = vistar.DimX;
			dimY = vistar.DimY;
			motionType = MotionInfoType.MotionInfoType_ChangedCells;
			motionInfo = new byte[vistar.Size];
			// Copies Size bytes; a Size of zero makes motionInfo[0] throw.
			vistar.CopyDetectorCells( ref motionInfo[0] );
		}

		public int DimX
		{
			get { return( dimX ); }
		}

		public int DimY
		{
			get { return( dimY ); }
		}

		public byte[] MotionData
		{
			get { return( motionInfo ); }
		}

		public MotionInfoType MotionType
		{
			get { return( motionType ); }
		}
	}
}
