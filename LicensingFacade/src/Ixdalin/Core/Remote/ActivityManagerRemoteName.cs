namespace Ixdalin.Core.Remote
{
	/// <summary>
	/// Only exists to provide the NAME constant.
	/// </summary>
	public class ActivityManagerRemoteName
	{

		/// <summary>
		/// Being a const, the value is compiled into callers, so they need rebuilding after a
		/// change.
		/// </summary>
		public const string NAME	= "ActivityManager.rem";
	
		public ActivityManagerRemoteName() {}

	}
}
