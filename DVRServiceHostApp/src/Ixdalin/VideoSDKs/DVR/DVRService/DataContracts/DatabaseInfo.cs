/*
 * Groups playback statistics and drive states, with both lists empty when built with new.
 * List<DriveInfo> means this namespace's DriveInfo, since System.IO is not imported.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Ixdalin.VideoSDKs.DVR.DVRService.DataContracts
{
    [DataContract]
    public class DatabaseInfo
    {
        List<PlaybackInfo> playbackInfo = new List<PlaybackInfo>();
        List<DriveInfo> driveInfo = new List<DriveInfo>();
        
        [DataMember]
        public List<PlaybackInfo> PlaybackInfo
        {
            get { return playbackInfo; }
            set { playbackInfo = value; }
        }

        [DataMember]
        public List<DriveInfo> DriveInfo
        {
            get { return driveInfo; }
            set { driveInfo = value; }
        }
    }
}
