using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using DBServerLib;
using Playback = Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;

namespace Ixdalin.DVR.DVRProxyDCOM
{
		// ArchiveMgr
	public class ArchiveMgr : IDisposable
	{
		/// <summary>
		/// Owner proxy; its SyncObject guards the archives map and its ConnectionMgr events drive
		/// this manager's lifecycle.
		/// </summary>
		private readonly DVRProxy dvrProxy;

		/// <summary>
		/// Swapped with Interlocked.Exchange so readers on other threads see either the old or the
		/// new reference.
		/// </summary>
		private IArchiveViewer2 archiveViewer2;
		private IDatabaseInfo databaseInfo;
		/// <summary>
		/// Keyed by device guid; rebuilt and replaced as a whole on connect, emptied on disconnect.
		/// </summary>
		private Dictionary<Guid, Playback.IArchive> archives = new Dictionary<Guid, Playback.IArchive>();

		public ArchiveMgr( DVRProxy dvrProxy )
		{
			this.dvrProxy = dvrProxy;

			// Subscriptions are removed in Dispose; without that the connection manager would keep
			// this instance alive.
			dvrProxy.ConnectionMgr.ConnectionStateEvent += OnConnectionState;
			dvrProxy.ConnectionMgr.ConnectingEvent += OnConnecting;
			dvrProxy.ConnectionMgr.ConnectedEvent += OnConnected;
			dvrProxy.ConnectionMgr.CheckConnectionEvent += OnCheckConnection;
		}
		// ArchiveMgr


	  // IPlaybackInfo

		private IDatabaseInfo DatabaseInfo
		{
			get { return databaseInfo; }
			set { Interlocked.Exchange( ref databaseInfo, value ); }
		}

		/// <summary>
		/// Builds a fresh snapshot of archives and drives; a COM failure drops the cached interface
		/// so the next connection check cancels.
		/// </summary>
		public DatabaseInfo GetDatabaseInfo()
		{
			try
			{
				DatabaseInfo databaseInfo = new DatabaseInfo();

				// Null when not connected, which ends up in the catch below and is rethrown after
				// logging.
				object[] archiveInfoList = (object[])DatabaseInfo.GetArchives();
				if( archiveInfoList != null )
				{
					foreach( CommonInterfacesLib.IArchiveInfoEx archiveInfo in archiveInfoList )
					{
						databaseInfo.PlaybackInfo.Add( Converter.Convert( dvrProxy.GuidMgr.GetGuid( archiveInfo.CameraID ), archiveInfo ) );
					}
				}


				object[] driveInfoList = (object[])DatabaseInfo.GetDrives();
				if( driveInfoList != null )
				{
					foreach( CommonInterfacesLib.IDriveInfo driveInfo in driveInfoList )
					{
						databaseInfo.DriveInfo.Add( Converter.Convert( driveInfo ) );
					}
				}

				return( databaseInfo );
			}
			catch( Exception ex )
			{
				Logger.Instance.Error( ex );
				// Dropping the interface makes OnCheckConnection cancel, forcing a reconnect.
				DatabaseInfo = null;
				throw;
			}
		}

		/// <summary>
		/// Returns null when no archive has the numeric id mapped from this video input.
		/// </summary>
		public PlaybackInfo GetPlaybackInfo( Guid videoInputId )
		{
			try
			{
				int pelvaBexId = dvrProxy.GuidMgr.GetPelvaBexId( videoInputId );

				object[] archiveInfoList = (object[])DatabaseInfo.GetArchives();
				if( archiveInfoList != null )
				{
					foreach( CommonInterfacesLib.IArchiveInfoEx archiveInfo in archiveInfoList )
					{
						if( pelvaBexId == archiveInfo.CameraID )
							return( Converter.Convert( videoInputId, archiveInfo ) );
					}
				}
				return( null );
			}
			catch( Exception ex )
			{
				Logger.Instance.Error( ex );
				DatabaseInfo = null;
				throw;
			}
		}

		// Query and Playback

		private IArchiveViewer2 ArchiveViewer2
		{
			get { return archiveViewer2; }
			set { Interlocked.Exchange(ref archiveViewer2, value); }
		}

		/// <summary>
		/// Returns null for an unknown id rather than throwing.
		/// </summary>
		public Playback.IArchive this[Guid id]
		{
			get
			{
				lock (dvrProxy.SyncObject)
				{
					Playback.IArchive archive;
					if (archives.TryGetValue(id, out archive))
						return (archive);
				}
				return (null);
			}
		}
		// Query and Playback
		
		
		// ArchiveMgr
		private void OnConnectionState(object sender, ConnectionStateEventArgs eventArgs)
		{
			// Any state other than connected invalidates the cached interfaces and archives.
			if (eventArgs.ConnectionState != Ixdalin.VideoSDKs.DVR.DVRProxy.Core.ConnectionState.ConnectionState_Connected)
				Clear();
		}

		private void OnConnecting(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Clear first so a failed attempt leaves no stale interfaces behind.
			Clear();

			IArchiveViewer2 archiveViewer2 = (IArchiveViewer2)dvrProxy.ConnectionMgr.GetInterface(typeof(IArchiveViewer2));
			IDatabaseInfo databaseInfo = (IDatabaseInfo)dvrProxy.ConnectionMgr.GetInterface(typeof(IDatabaseInfo));

			// Both servers are required; if either is missing the connection attempt is cancelled.
			if ((archiveViewer2 != null) && (databaseInfo != null))
			{
				ArchiveViewer2 = archiveViewer2;
				DatabaseInfo = databaseInfo;
				return;
			}

			Logger.Instance.Warn("DBServer not available");
			e.Cancel = true;
		}

		private void OnConnected(object sender, System.ComponentModel.CancelEventArgs e)
		{
			IArchiveViewer2 archiveViewer2 = ArchiveViewer2;
			if (archiveViewer2 == null)
				return;

			object archiveInfo;
			archiveViewer2.GetArchives(out archiveInfo);
			// Each row holds four columns: info interface id, info object, archive interface id,
			// archive object.
			object[,] aiList = (object[,])archiveInfo;
			if (aiList == null)
				return;

			Guid IID_IArchiveInfo = GuidMgr.ToGuid(typeof(CommonInterfacesLib.IArchiveInfo));
			Guid IID_IArchive = GuidMgr.ToGuid(typeof(DBServerLib.IArchive));

			Dictionary<Guid, Playback.IArchive> archives = new Dictionary<Guid, Playback.IArchive>();
			for (int idx = aiList.GetLowerBound(0); idx <= aiList.GetUpperBound(0); idx++)
			{
				// Rows whose interface ids do not match the expected ones are skipped rather than
				// failing the whole list.
				if (IID_IArchiveInfo != new Guid(aiList[idx, 0].ToString()))
					continue;

				// Device
				CommonInterfacesLib.IArchiveInfo iArchiveInfo = aiList[idx, 1] as CommonInterfacesLib.IArchiveInfo;
				if (iArchiveInfo == null)
					continue;

				if (IID_IArchive != new Guid(aiList[idx, 2].ToString()))
					continue;

				// Create Archive
				DBServerLib.IArchive archive = aiList[idx, 3] as DBServerLib.IArchive;
				if (archive == null)
					continue;

				// Add Archive
				Guid deviceId = dvrProxy.GuidMgr.GetGuid(iArchiveInfo.CameraID);
				// Add throws on a duplicate camera guid, which would abort building the map.
				archives.Add(deviceId, new Archive(deviceId, iArchiveInfo.ID, iArchiveInfo.Name, archive));
			}

			// The new map is built outside the lock and swapped in with one assignment so lookups
			// never see it half filled.
			lock (dvrProxy.SyncObject)
				this.archives = archives;
		}

		private void OnCheckConnection(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (DatabaseInfo == null)
			{
				e.Cancel = true;
				return;
			}

			// A COM failure here surfaces to the connection manager as a failed check.
			ArchiveViewer2.CheckConnection();
		}

		private void Clear()
		{
			ArchiveViewer2 = null;
			DatabaseInfo = null;

			lock (dvrProxy.SyncObject)
				archives.Clear();
		}

		public void Dispose()
		{
			// Derived cleanup runs before unsubscribing, while the connection events are still
			// attached.
			OnDispose();

			dvrProxy.ConnectionMgr.ConnectionStateEvent -= OnConnectionState;
			dvrProxy.ConnectionMgr.ConnectingEvent -= OnConnecting;
			dvrProxy.ConnectionMgr.ConnectedEvent -= OnConnected;
			dvrProxy.ConnectionMgr.CheckConnectionEvent -= OnCheckConnection;

			Clear();
		}

		protected virtual void OnDispose()
		{
		}
		// ArchiveMgr
	}
}
