namespace Ixdalin.Core.Remote
{
	/// <summary>
	/// Constains the remote name for the SupportedFeatureService.
	/// </summary>
	public class FeatureCheckerRemoteName
	{
		/// <summary>
		/// The remote name for the SupportedFeatureService.
		/// </summary>
		public const string NAME = "SuppFt.rem";

		/// <summary>
		/// NAME is a const, so callers compile its value in and must be rebuilt after a change.
		/// </summary>
		public FeatureCheckerRemoteName()
		{
		}
	}

}
