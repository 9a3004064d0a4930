using System;
using System.IO;
using System.Collections;

using Ixdalin.Core.Remote;
using log4net;

namespace Ixdalin.PelvaBex.Server
{
	/// <summary>
	/// Remoting endpoint that checks activation keys and stores them for licenses in
	/// SupportedFeatureService's status list.
	/// </summary>
	public class ActivityManager : MarshalByRefObject, IActivityManager
	{
		
		public override object InitializeLifetimeService() {  
			return null; // Indefinite lease time
		}

		#region Interface IActivityManager

		/// <summary>
		/// Returns true only if an entry's path equals location exactly, its key matches within the
		/// offset range, and it is no bad duplicate. A failed token lookup, an unknown location or
		/// no match gives false.
		/// </summary>
		public bool IsValid(byte[] license, string location, uint token_version) {
			bool retVal = false;

			ChessBoard retriever = new ChessBoard();
			TokenProvider tokenProvider = TokenProvider.Instance;
			
			
			char[] a_c = this.GetType().FullName.ToCharArray();
			
			byte[] tokens;
			try {
				tokens = tokenProvider.GetToken(token_version);
			} catch (Exception e) {
				log4net.LogManager.GetLogger("ESN_Ecil").DebugFormat("Exception trying to GetToken( {0} ): {1}", token_version, e);
				return false;
			}
			
			ArrayList tmpStatusList;
			
			// The loop works on a shallow copy, so changes to the shared list don't disturb it,
			// but the ActivationInfo objects are shared.
			lock(this) {
				tmpStatusList = (ArrayList) SupportedFeatureService.GetInstance().LicenseStatus.Clone();
			}

			foreach (ActivationInfo actInfo in tmpStatusList) {
				if (location.Equals(actInfo.licensePath)) {
					
					log4net.LogManager.GetLogger("ESN_Ecil").DebugFormat("... checking activity {0}", actInfo.LicensePath == null? "_" : actInfo.LicensePath);
					long test_value = retriever.CheckActivation(license, actInfo.LicenseId, actInfo.LicType, tokens);
					log4net.LogManager.GetLogger("ESN_Ecil").DebugFormat("... check {0}", test_value);
					// MAX_DATE_OFFSET means no offset matched or there were no tokens. An expired
					// Package result is negative, so it passes this test.
					if (test_value >= ChessBoard.MAX_DATE_OFFSET) {
						return false;
					}
					// Only the first entry whose path matches is checked.
					return !IsBadDuplicate(actInfo.LicenseId, test_value, location, tmpStatusList);
				}
			}

			return retVal;
		}
		
		/// <summary>
		/// Need to determine if this is a duplicate FSA license,
		/// characterized by having both a Package type license and an Upgrade type license,
		/// that have the same ID and Activation Date.
		/// </summary>
		private bool IsBadDuplicate(string licId, long checkResult, string location, ArrayList tmpStatusList) 
		{
			// Only Upgrade entries at other paths that are matching or expired count as
			// duplicates.
			foreach (ActivationInfo actInfo in tmpStatusList) {
				//look for other licenses with the same UUID as the new license
				if ((licId.Equals(actInfo.LicenseId))  &&						// same UUID
					(!location.Equals(actInfo.LicensePath)) &&					// different license file path
					(actInfo.LicType == ActivationInfo.LicenseType.Upgrade)  )	// and is an upgrade license
				{	
					if ( ( actInfo.ActiState == ActivationInfo.ActivationState.KeyMatching ) ||	// reject activities a matching license isn't installed
						( actInfo.ActiState == ActivationInfo.ActivationState.KeyExpired ) )	// used to be a matching license, now it's expired 
					{
						log4net.LogManager.GetLogger("ESN_Ecil").DebugFormat("new Info: {0} {1} {2}", licId, location, checkResult);
						log4net.LogManager.GetLogger("ESN_Ecil").DebugFormat("exi Info: {0} {1} {2}", actInfo.LicenseId, actInfo.LicensePath, actInfo.Expiry);
						if ( checkResult.Equals( actInfo.RawExpiry ) ) {
							// a Package license and an Upgrade license have the same
							// ID and Activation date -> Package has been copied over an 
							// Upgrade license to circumvent activation
							return true; 
						}
					}
				}			
			}			
			return false;
		}

		/// <summary>
		/// Stores the key, tagged with its token version, in the activation file of the first entry
		/// at this exact path. The key itself is not checked here.
		/// </summary>
		public bool Validate(byte[] activity, string location, uint token_version) {
			
			if (location == null) {
				return false;
			}
			bool retVal = false;
			ArrayList tmpStatusList;
			lock(this) {
				tmpStatusList = (ArrayList) SupportedFeatureService.GetInstance().LicenseStatus.Clone();
			}

			foreach (ActivationInfo actInfo in tmpStatusList) {
				if (location.Equals(actInfo.LicensePath)) {

					string basePath = actInfo.LicensePath;
					string actiFile = System.IO.Path.Combine(basePath, LicFileLoader.actiFileName);
					VersionedLicenseKey key = new VersionedLicenseKey(activity, token_version);
					SupportedFeatureService.WriteOutputFile(actiFile, key);
					return true;
				}
			}

			return retVal;
		}

		#endregion

	}
}
