/*
 * Remembers the offsets already seen for each typeId, so that a repeated offset for a non-Package
 * license can be flagged. ChessBoard.IsIrregularDuplicate forwards to the single instance, and
 * ClearCache forgets everything.
 */
using System.Collections;
using log4net;

namespace Ixdalin.PelvaBex.Server
{
	/// <summary>
	/// This class is a singleton. Its method is invoked by ChessBoard
	/// to check if a newly found offset for a license is already used. 
	/// </summary>
	internal sealed class DuplicationChecker
	{

		private static DuplicationChecker daInstance = new DuplicationChecker();

		private Hashtable processedIds2Offsets = new Hashtable();

		private DuplicationChecker()
		{
		}

		internal static DuplicationChecker Instance {
			get {
				return daInstance;
			}
		}

		internal bool IsIrregularDuplicate(ActivationInfo.LicenseType licType, string typeId, long offset) {

			object theOffsets = this.processedIds2Offsets[typeId];
			
			if (theOffsets == null) {
				ArrayList offsets = new ArrayList(1);
				offsets.Add(offset);
				this.processedIds2Offsets[typeId] = offsets;
				return false;
			} else if (licType == ActivationInfo.LicenseType.Package) {
				log4net.LogManager.GetLogger("ESN_Ecil").DebugFormat("Twin is in to win {0}, {1}, {2}", licType, typeId, offset);
				return false;					
			}

			ArrayList theKnownOffsets = (ArrayList)theOffsets;
			// For example, if Upgrade ID X is seen with offset 5 and then again with 5, the second
			// call returns true; a later 6 is appended and returns false.
			foreach (long knownOffset in theKnownOffsets) {
				if (knownOffset == offset) {
					log4net.LogManager.GetLogger("ESN_Ecil").DebugFormat("Twin is in {0}, {1}, {2}", licType, typeId, offset);
					return true;
				}
			}

			theKnownOffsets.Add(offset); 
			return false;
		}

		internal void ClearCache() {
			if (this.processedIds2Offsets != null) {
				this.processedIds2Offsets.Clear();
			}
		}


	}
}
