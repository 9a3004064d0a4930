/*
 * Polled query task for app data: GetStatus reports state, progress and hit count together,
 * GetHits returns AppDataQueryHit entries by index range, and Cancel stops the task.
 */
namespace Ixdalin.DVR.DVRProxyDCOM
{
    using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
    using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;
    using TaskStatus = Ixdalin.VideoSDKs.DVR.DVRProxy.Playback.TaskStatus;

    //----------------------------------------------------------------------------

    public interface IAppDataQueryTaskEx
    {
        void Cancel();

        void GetStatus(out TaskStatus status, out int progress, out int hitCount);

        Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.AppDataQueryHit[] GetHits(int from, int to);
    }
}
