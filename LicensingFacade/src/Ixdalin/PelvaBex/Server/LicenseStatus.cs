/*
 * Record of a license's name, location, numeric status and activation key.
 */
using System;

namespace Ixdalin.PelvaBex.Server
{

	public class LicenseStatus
	{

		public String licenseName;

		public String location;

		public long licStatus;
		
		public byte[] activationKey;
	}
}
