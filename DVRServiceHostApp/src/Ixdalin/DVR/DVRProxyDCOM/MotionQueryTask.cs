using System;
using System.Collections.Generic;
using DBServerLib;
using CommonInterfacesLib;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Playback = Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using TaskStatus = Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.TaskStatus;

namespace Ixdalin.DVR.DVRProxyDCOM
{
	/// <summary>
	/// Reads status and hits from a running motion query.
	/// </summary>
	internal class MotionQueryTask : IMotionQueryTask, IMotionQueryTaskEx
	{
		IQuery query;

		internal MotionQueryTask( IQuery query )
		{
			this.query = query;
		}

		public void Cancel()
		{
			query.Cancel();
		}

		public void GetStatus( out TaskStatus status, out int progress, out int hitcount )
		{
			uint uiProgress, uiHitcount;
			enumQueryStatus inVal = query.GetStatus( out uiHitcount, out uiProgress );

			progress = (int)uiProgress;
			hitcount = (int)uiHitcount;
			status = Converter.Convert( inVal );
		}

		public Playback.IMotionQueryHit[] GetHits( int indexOfFirstHit, int indexOfLastHit )
		{
			if( indexOfFirstHit < 0 || indexOfLastHit < 0 || indexOfFirstHit > indexOfLastHit )
				throw new ArgumentOutOfRangeException();

			// Sized to the requested range; slots past the available hits stay null.
			MotionQueryHit[] list = new MotionQueryHit[indexOfLastHit - indexOfFirstHit + 1];

			object oHits;
			query.GetHits( out oHits );
			if( oHits == null )
				return (new Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.IMotionQueryHit[0]);

			object[] hits = (object[])oHits;
			if( hits == null )
				return (new Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.IMotionQueryHit[0]);

			// Clamped to the hits actually present, so an oversized range yields trailing nulls
			// instead of throwing.
			int iFrom = Math.Max( indexOfFirstHit, hits.GetLowerBound(0) );
			int iTo = Math.Min( indexOfLastHit, hits.GetUpperBound(0) );
			for( int idx = iFrom; idx <= iTo; idx++ )
			{
				IQueryHit qh = hits[idx] as IQueryHit;
				if( qh != null )
				{
					DateTime from = Converter.Convert( qh.StartTime );
					DateTime to = Converter.Convert( qh.EndTime );

					// Stored relative to iFrom, so slot 0 holds hit indexOfFirstHit.
					list[idx - iFrom] = new MotionQueryHit( from, to );
				}
			}

			Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.IMotionQueryHit[] array = new Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.IMotionQueryHit[indexOfLastHit - indexOfFirstHit + 1  ];
			for( int i = 0; i < array.GetLength( 0 ); i++ )
				array[i] = list[i];
			return array;
		}

		Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.MotionQueryHit[] IMotionQueryTaskEx.GetHits( int from, int to )
		{
			// Ensure valid parameters
			if( from < 0 || to < 0 || from > to )
				throw new ArgumentOutOfRangeException();

			object queryResult;
			query.GetHits( out queryResult );
			
			object[] record = (object[]) queryResult;
			// Null or empty results give null here, unlike the empty array of the other GetHits.
			if( ( record == null ) || ( record.Length < 1 ) )
				return ( null );

			// Unlike the other GetHits, out-of-range indexes throw instead of being clamped.
			if( ( from > record.GetUpperBound( 0 ) ) || ( to > record.GetUpperBound( 0 ) ) )
				throw new ArgumentOutOfRangeException();

			List<Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.MotionQueryHit> queryHitList = new List<Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.MotionQueryHit>();
			for( int idx = from; idx <= to; idx++ )
			{
				IQueryHit queryHit = record[idx] as IQueryHit;
				if( queryHit != null )
				{
					Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.MotionQueryHit mqh = new Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.MotionQueryHit();

					mqh.From = Converter.Convert(queryHit.StartTime);
					mqh.To = Converter.Convert(queryHit.EndTime);
					// Non-hit entries are skipped, so the result may be shorter than the range.
					queryHitList.Add( mqh );
				}
			}

			return ( queryHitList.ToArray() );
		}
	}
}
