using System;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using DBServerLib;

namespace Ixdalin.DVR.DVRProxyDCOM
{
	/// <summary>
	/// Runs motion searches over chosen grid cells of one video input.
	/// </summary>
	internal class MotionQuery : IMotionQuery
	{
		private VideoInput videoInput;
		IQuery query;

		internal MotionQuery(VideoInput videoInput, IQuery query)
		{
			this.videoInput = videoInput;
			this.query = query;
		}

		// IMotionQuery
		public IMotionQueryTask Execute( bool[] detectorCells, DateTime From, DateTime To )
		{
			if( query == null )
				return( null );

			if( detectorCells == null )
				throw new ArgumentNullException();

			int cellDimX = videoInput.DetectorCellsDimX;
			int cellDimY = videoInput.DetectorCellsDimY;

			// The flat array must cover the whole grid, row by row.
			if( detectorCells.GetLength( 0 ) < cellDimX * cellDimY )
				throw new ArgumentOutOfRangeException();

			// Row-major: index y*DimX+x; e.g. on an 8x6 grid cell (x=2,y=1) is index 10.
			short[,] cells = new short[cellDimY, cellDimX];
			int actualLength = detectorCells.GetLength( 0 );

			try
			{
				for( int y = 0; y < cellDimY; y++ )
					for( int x = 0; x < cellDimX; x++ )
					{
						if( actualLength > ( y * cellDimX + x ) )
						{
							bool currentVal = (bool)detectorCells.GetValue( ( y * cellDimX ) + x );
							// True becomes -1 and false 0, the COM boolean convention.
							cells[y, x] = (short)( currentVal ? -1 : 0 );
						}
					}

				query.Execute( DBServerLib.enumQueryType.QueryType_Motion, Converter.Convert( From ), Converter.Convert( To ), cells );
				return new MotionQueryTask( query );
			}
			catch( Exception e )
			{
				// Failures are logged and reported as null, the same as having no query.
				Logger.Instance.WarnFormat( "Exception in MotionQuery.Execute() {0}", e );
			}
			return null;
		}

		public void GetResolutionOfDetectorGrid( out int horizontal, out int vertical )
		{
			horizontal = videoInput.DetectorCellsDimX;
			vertical = videoInput.DetectorCellsDimY;
		}
	}
}
