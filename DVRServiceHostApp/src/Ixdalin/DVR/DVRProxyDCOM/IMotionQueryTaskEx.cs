/*
 * Same polling shape as the app-data query task, but for motion: GetStatus gives state, progress
 * and hit count, GetHits returns MotionQueryHit slices, Cancel stops it.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
    using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
    using TaskStatus = Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.TaskStatus;

    //----------------------------------------------------------------------------

    public interface IMotionQueryTaskEx
    {
        void Cancel();

        void GetStatus(out TaskStatus status, out int progress, out int hitCount);

        Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.MotionQueryHit[] GetHits(int from, int to);
    }
}
