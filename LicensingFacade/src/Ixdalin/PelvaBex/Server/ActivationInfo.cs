/*
 * Holds what is known about one installed license: its type, name, activation state, expiry
 * values, ID, folder, activation key and demo minutes. Instances can only be created inside this
 * assembly, through the internal constructor. ActivityManager finds an instance by its
 * LicensePath, then uses LicenseId and LicType to check activation, and ActiState and RawExpiry to
 * spot a Package license copied over an Upgrade one.
 */
using Ixdalin.Core.Remote;
using log4net;

namespace Ixdalin.PelvaBex.Server
{
	public class ActivationInfo
	{

		public enum ActivationState
		{

            Unknown = -1,

			KeyMissing = 1,

			KeyMismatch = 2,

			KeyMatching = 3,

			KeyExpired = 4

		}

		public enum LicenseType 
		{

			Package = 0,

			Upgrade = 1,

			Extended = 2 }

        ;

		internal LicenseType licenseType;

		internal string licenseName;

        internal long expiry;
        /// <summary>
        /// ActivityManager compares this value, not Expiry, with the offset returned by
        /// ChessBoard.CheckActivation when it looks for duplicates.
        /// </summary>
        internal long raw_expiry;

		internal string licenseId; // UUID

		/// <summary>
		/// The constructor always overwrites this with its state argument.
		/// </summary>
		internal ActivationState activationStatus = ActivationState.Unknown; // initial value

		internal string licensePath;

		internal byte[] activationKey;

        private ulong demo_minutes;

		internal ActivationInfo(LicenseType licType, string licenseName, ActivationState state, long expiry, long raw_expiry, string licId, string licPath, byte[] actKey, ulong demo_minutes) 
		{
			this.licenseName = licenseName;
			this.licenseType = licType;
			this.activationStatus = state;
			this.expiry = expiry;
			this.raw_expiry = raw_expiry;
			this.licenseId = licId;
			this.licensePath = licPath;
			this.activationKey = actKey;
            this.demo_minutes = demo_minutes;
		}

		public string LicenseName
		{      
			get
			{
				return this.licenseName;
			}
		}

		public LicenseType LicType
		{
			get
			{
				return this.licenseType;
			}
		}

        public ActivationState ActiState
		{
			get
			{
				return this.activationStatus;
			}
		}

		
		public long Expiry
		{
			get
			{
				return this.expiry;
			}
		}

        public long RawExpiry {
            get {
                return this.raw_expiry;
            }
        }


		internal string LicenseId
		{
			get {
				return this.licenseId;
			}
		}

		internal string LicensePath
		{
			get
			{
				return this.licensePath;
			}
		}

		internal byte[] ActivationKey
		{
			get
			{
				return this.activationKey;
			}
		}

		internal ulong DemoMinutes
		{
			get
			{
				return this.demo_minutes;
			}
		}


	}



}
