/*
 * Process-wide set of the offsets ChessBoard records for unexpired Package licenses, with every
 * access taken under one lock.
 */
using System.Collections;

namespace Ixdalin.PelvaBex.Server
{
	internal sealed class CapturedChessmenBox
	{

		private static Hashtable capturedPieces = new Hashtable();
		private static object monitor = new object();

		internal static void AddCapturedPiece(long piece) {
			lock( monitor ) {
				capturedPieces[piece] = piece;
			}
		}

		internal static void ClearBox() {
			lock( monitor ) {
				capturedPieces.Clear();
			}
		}

		internal static ICollection CapturedPieces {
			get {
				lock( monitor ) {
					// Returns the keys of a copy, so later adds or clears don't change the
					// returned collection.
					return ((Hashtable)capturedPieces.Clone()).Keys;
				}
			}
		}

	}
}
