/*
 * Serializable record of a license's name, numeric status and location.
 */
using System;

namespace Ixdalin.Core.Remote
{

	[Serializable()]
	public class LicenseStatus
	{

		public String licenseName;

		public long licStatus;

		public String location;
	}
}
