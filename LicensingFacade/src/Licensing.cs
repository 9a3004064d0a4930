using System;
using System.IO;
using System.Runtime.InteropServices;
using Ixdalin.Core.Remote;
using Ixdalin.PelvaBex.Server;

namespace LicensingFacade
{
    /// <summary>
    /// ClassInterfaceType.None exposes only ILicensing to COM. Adding a public method here without
    /// adding it to ILicensing leaves it unreachable from COM.
    /// </summary>
    [Guid("CB69EF31-008B-43df-ACBA-99AA520FF378"),
    ClassInterface(ClassInterfaceType.None)]
	public class Licensing : ILicensing
	{
        /// <summary>
        /// the length of the text box used to type in the activation key
        /// </summary>
        private const int TEXTBOXSIZE = 40;

		/// <summary>
		/// Initializes a new instance of the <see cref="Licensing"/> class.
		/// </summary>
		public Licensing ()
		{
		}        
	
        /// <summary>
        ///  loads the licensefile
        /// </summary>
        /// <param name="BasePackage">BasePackage to be loaded</param>
        /// <returns></returns>
        public bool Load(string BasePackage)
		{
			// Call this before any query. The other members read from the singleton services, and
			// this call fills them.
			return LicFileLoader.Instance.Load(BasePackage);
		}
        
		/// <summary>
		/// Determines whether the specified feature is licensed.
		/// </summary>
		/// <param name="featureName">Name of the feature, ie "OPC", "Matrix","Workstation"</param>
		/// <returns>
		/// 	true if the specified feature is licensed; otherwise, false.
		/// </returns>
		public bool IsFeatureLicensed(string featureName)
		{
			return SupportedFeatureService.GetInstance().IsFeatureLicensed(featureName);
		}

        /// <summary>
        /// Gets the licensed quantity for the specified feature.
        /// </summary>
        /// <param name="featureName"></param>
        /// <returns></returns>
        public long GetLicensedQuantityForFeature(string featureName)
        {
            return SupportedFeatureService.GetInstance().GetLicensedQuantityForFeature(featureName);
        }
        
        /// <summary>
        /// Gets the licensestatus for all licenses of a category
        /// </summary>
        /// <param name="pckType">LicenseType: 0-Basepackage, 1-Client, 2-DSCP, 3-Documentation, 4-Number of Cameras, 5-AddChannel, 6-DeviceOption, </param>
        /// <returns></returns>
		public LicStatus[] GetLicenseStatus (int pckType)
		{
			// The array is sized from the list count, so every element of the list must be a
			// LicenseStatus. If any element is not, the foreach cast throws.
			System.Collections.ArrayList al = SupportedFeatureService.GetInstance().GetLicenseStatus(pckType);

			LicStatus[] ls = new LicStatus[al.Count];

			int i = 0;
            
			foreach(Ixdalin.PelvaBex.Server.LicenseStatus lsBase in al)
			{
				LicStatus licstat = new LicStatus();
				 
				licstat.SetName(lsBase.licenseName);
				licstat.SetStatus(lsBase.licStatus);
				licstat.SetLocation (lsBase.location);
				// The raw key bytes are turned into grouped hex text, so callers get the same
				// format as the signature.
				licstat.SetActivationKey(FormatAsHexDigits(lsBase.activationKey));
                ls[i++] = licstat;
			}

			return ls;
		}

        /// <summary>
        /// Gets the signature.
        /// </summary>
        /// <param name="ignoreHarddisk">if set to <c>true</c> [ignore harddisk].</param>
        /// <param name="signature">The signature.</param>
        /// <param name="fromHardlock"></param>
        public void GetSignature(bool ignoreHarddisk, out string signature, out bool fromHardlock)
		{
			byte[] byteSignature;
			// The out parameter fromHardlock is passed straight through from the token provider.
			// Only the byte form is converted.
			TokenProvider.Instance.GetToken(ignoreHarddisk, out byteSignature, out fromHardlock);
			signature = FormatAsHexDigits(byteSignature);
		}
        /// <summary>
        /// calculates a token from input id, not based on hardware
        /// </summary>
        /// <param name="nAlgorithmVersion">used algorithm</param>
        /// <param name="id">input id, which is wanted to be hashed</param>
        /// <returns></returns>
        public byte[] CalculateToken(uint nAlgorithmVersion, string id)
        {
            return TokenProvider.Instance.CalculateToken(nAlgorithmVersion, id);
        }

        /// <summary>
		/// Formats the byte arry as hex digits.
		/// </summary>
		/// <param name="b">The b.</param>
		/// <returns></returns>
		public string FormatAsHexDigits(byte[] b)
		{
			StringWriter str = new StringWriter();
			
			// Bytes are written in pairs, and each pair is followed by one space. For example,
			// {0x1A,0x2B,0x3C,0x4D} gives "1A2B 3C4D ", with a trailing space. A null array
			// throws.
			for (ushort i=0; i<b.Length/2; i++)
			{
				str.Write("{0:X2}", b[i * 2]);
				str.Write("{0:X2} ", b[i * 2 + 1]);
			}

			return str.ToString();
		}

        /// <summary>
        /// Activates the the feature or BasePackage with the specified activation key.
        /// </summary>
        /// <param name="ignoreHarddisk"></param>
        /// <param name="name">Name of the feature or BasePackage.</param>
        /// <param name="key">Activation key from the licensing website.</param>
        /// <returns></returns>
        public bool Activate(bool ignoreHarddisk, string name, string key)
		{
            IActivityManager manager = new ActivityManager();
            // This yields null for an empty key or one of the wrong length. The same null is then
            // passed to every IsValid call below.
            byte[] key1 = ConvertActivationTextToBytes(key);
            // The first try uses mode 3 when the hard disk is ignored and mode 1 otherwise. If
            // that IsValid fails, the code falls through to mode 2. A Validate result from the
            // first mode is returned as it is, with no fallback.
            if (ignoreHarddisk)
            {
                if (manager.IsValid(key1, name, 3u))
                {
                    return manager.Validate(key1, name, 3u);
                }
            }
            else
            {
                if (manager.IsValid(key1, name, 1u))
                {
                    return manager.Validate(key1, name, 1u);
                }
            }
            // The && means Validate runs only after IsValid has accepted the key for mode 2.
            return manager.IsValid(key1, name, 2u) && manager.Validate(key1, name, 2u);
        }

		/// <summary>
		/// Does nothing; kept for interface compatibility.
		/// </summary>
		/// <param name="license">The license.</param>
        /// <param name="name"></param>
		public void Import(byte[] license, string name)
		{
		}

		/// <summary>
		/// Clones the specified clonelingLocation.
		/// </summary>
		/// <param name="clonelingLocation"></param>
		public void Clone(string clonelingLocation)
		{
			// A new manager is created on each call, so no state is kept between clones.
			ImportFeatureManager importFeatureManager = new ImportFeatureManager();
			importFeatureManager.Clone(clonelingLocation);
		}

        /// <summary>
        /// Determines whether any base package is activ.
        /// </summary>
        /// <returns>
        /// 	1 if any base package is active; otherwise, 0.
        /// </returns>
        public long IsAnyBasePackageActive()
        {
            return SupportedFeatureService.GetInstance().IsAnyBasePackageActive();
        }

        /// <summary>
        /// Converts the activation text to an byte array.
        /// </summary>
        /// <param name="activationTxt">The activation TXT.</param>
        /// <returns></returns>
        private byte[] ConvertActivationTextToBytes(string activationTxt)
        {
            if (activationTxt == null) { return null; }
            if (activationTxt.Length == 0) { return null; }
            
            //remove spaces
            string activationString = System.Text.RegularExpressions.Regex.Replace(activationTxt, "\\s+|-", "");
            
            // Only exactly 40 hex characters are accepted after stripping, which gives a 20-byte
            // key. Any other length returns null rather than throwing.
            if (activationString.Length != TEXTBOXSIZE) { return null; }
            
            //convert to array
            byte[] byteResult = new byte[activationString.Length / 2];
            int i = 0;
            int j = 0;

            while (i < activationString.Length)
            {
                string s = activationString.Substring(i, 2);
                // A pair that is not hex makes Byte.Parse throw FormatException, and nothing here
                // catches it.
                byteResult[j] = Byte.Parse(s, System.Globalization.NumberStyles.HexNumber);
                i = i + 2;
                j++;
            }
            return byteResult;
        }
    }
}
