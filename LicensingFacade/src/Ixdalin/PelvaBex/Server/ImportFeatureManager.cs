/*
 * Remotely exposed import of license files. Import writes the given bytes into a fresh GUID-named
 * folder under the license base path. Clone reads the license file from an existing folder inside
 * that base path and imports it again as a new copy. Both fail with LicFilesImportException when
 * no base path is known.
 */
using System;
using System.IO;


using Ixdalin.Core.Remote;
using log4net;

using System.ComponentModel;
using System.Runtime.InteropServices;


namespace Ixdalin.PelvaBex.Server
{
	public class ImportFeatureManager : MarshalByRefObject, IImportFeatureManager
	{

		// exported methods
		
		#region Interface IImportFeatureManager
		
		public override object InitializeLifetimeService() {  
			return null; // Indefinite lease time
		}

		public void Clone(String clonelingLocation) {

			String licensePathSave = System.IO.Path.Combine( clonelingLocation, LicFileLoader.licFileName );

			string basePath = LicFileLoader.Instance.GetBasePath();
			if (basePath == null) {
				throw new LicFilesImportException(LicFilesImportException.ExceptionState.LicPathMissing);
			}
			// The check runs on the full license file path, so a location that climbs out with
			// '..' is rejected before the file is opened.
			if (!IsInsideBasePath(licensePathSave, basePath)) {
				throw new ArgumentException("Location is outside of the license folder", "clonelingLocation");
			}

			// FileMode.Open throws if no license file exists at the location.
			FileStream licFileLocation = new System.IO.FileStream(licensePathSave, FileMode.Open, FileAccess.Read);
			
			using (licFileLocation) {

				if (licFileLocation != null) {
					byte[] licenses = new byte[licFileLocation.Length];

					licFileLocation.Read(licenses, 0, (int)licFileLocation.Length);

					this.Import(licenses, "3600"); // duration string is not used anymore
				}
			}
		}

		public void Import(byte[] license, string duration ) {

			// determine the path
			Guid guid;
			SupportedFeatureService.UuidCreate(out guid);
			TypeConverter converter = TypeDescriptor.GetConverter(guid);
			string productionGuid = (string)converter.ConvertTo(guid, typeof(String));

			LicFileLoader licLoader = LicFileLoader.Instance;
			string basePath = licLoader.GetBasePath();
			if (basePath == null) {
				throw new LicFilesImportException(LicFilesImportException.ExceptionState.LicPathMissing);
			}

			string licensePath = System.IO.Path.Combine( basePath, productionGuid );
			
			// Each import gets a new folder, so the file is written only when that folder did not
			// already exist; otherwise the assertion fires and nothing is written.
			if (!Directory.Exists(licensePath)) {
				try {
					Directory.CreateDirectory(licensePath);
				} catch (Exception) {
					throw new LicFilesImportException(LicFilesImportException.ExceptionState.FolderCreationFailed);
				}
				
				String licensePathSave = System.IO.Path.Combine(licensePath, LicFileLoader.licFileName );

				SupportedFeatureService.WriteOutputFile(licensePathSave, license);

			} else {
				System.Diagnostics.Trace.Assert(false, "A directory that shouldn't exist nonetheless does so");
				
				// we can only get here if for some reason the directory exists despite the GUID involved
			}

		}

		private static bool IsInsideBasePath(string path, string basePath) {
			string fullBase = System.IO.Path.GetFullPath(basePath.Length == 0 ? Directory.GetCurrentDirectory() : basePath);
			// Forcing exactly one trailing separator stops a sibling such as C:\lic2 from matching
			// the base C:\lic; an empty base means the current directory.
			fullBase = fullBase.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
			string fullPath = System.IO.Path.GetFullPath(path);
			return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
		}
		
		#endregion

	}
}
