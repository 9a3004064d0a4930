/*
 * Holds only the remote object name for the import feature manager.
 */
namespace Ixdalin.Core.Remote
{
	public class ImportFeatureManagerRemoteName
	{

		public const string NAME	= "ImpFtManager.rem";

		public ImportFeatureManagerRemoteName() {}

	}
}
