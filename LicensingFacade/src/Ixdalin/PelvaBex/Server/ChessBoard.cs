/*
 * Finds which day offset a license key was generated for by brute-force hashing, then for Package
 * licenses turns that offset into a date to test expiry.
 */
using System;
using System.Security.Cryptography;
using log4net;

namespace Ixdalin.PelvaBex.Server
{
    public class ChessBoard
    {

		internal static readonly int MAX_DATE_OFFSET = 32767;

		private ILog logger;

		public ChessBoard()
		{
			
			logger = LogManager.GetLogger(this.GetType());
			
		}

		internal long CheckActivation(byte[] key, string typeId, ActivationInfo.LicenseType licType, byte[] tokenList)
		{
				long retVal = this.DoCheckActivation(key, typeId, tokenList);
				
				// Zero and MAX_DATE_OFFSET (no match) skip the date check. For example, an offset
				// of 10 on a Package license maps to ten days after DateConverter's base date, and
				// if that date has passed the result is -10.
				if ( retVal < ChessBoard.MAX_DATE_OFFSET  &&  retVal != 0 ) {
					
					if (licType == ActivationInfo.LicenseType.Package) {
						DateConverter dateConv = new DateConverter();
						DateTime sessionDate = dateConv.Convert(retVal);
						DateTime now = DateTime.Now;
						if ( now > sessionDate) {
							return -1*retVal; // expired license
						} else {
							CapturedChessmenBox.AddCapturedPiece(retVal);
						}
					}
				}
				
				return retVal;
		}
		
		internal bool IsIrregularDuplicate(ActivationInfo.LicenseType licType, string typeId, long offset) {
			return DuplicationChecker.Instance.IsIrregularDuplicate(licType, typeId, offset);
			
		}

		private long DoCheckActivation(byte[] key, string typeId, byte[] tokenList )
		{
			if (tokenList == null) {
				return MAX_DATE_OFFSET;
			}
			
			SHA1 hasher = SHA1.Create();
			// Each candidate hashes a 100-byte zero-padded buffer holding typeId plus the offset's
			// digits, followed by the tokens; the text and tokens together must fit in 100 bytes
			// or CopyTo throws.
			for (long deltaT = 0; deltaT < MAX_DATE_OFFSET; deltaT++) {
				string s = typeId + deltaT.ToString();
				byte[] buffer = System.Text.Encoding.Default.GetBytes(s);
				byte[] hashBuffer = new byte[100];
				buffer.CopyTo( hashBuffer, 0 );
				tokenList.CopyTo( hashBuffer, buffer.Length );

				byte[] hashedBuffer = hasher.ComputeHash(hashBuffer);
				
				if (this.ByteArraysAreEqual(hashedBuffer, key)) {
					return deltaT;
				}					
			}
			
			return MAX_DATE_OFFSET;
		}

		private bool ByteArraysAreEqual(byte[] b1, byte[] b2) {
			// Checks every byte rather than stopping at the first difference.
			if (b1 == null || b2 == null || b1.Length != b2.Length) {
				return false;
			}

			bool retVal = true;

			for (int i = 0; i < b1.Length; i++) {
				retVal &= b1[i] == b2[i];
			}

			return retVal;
		}

		private void DumpByteArray(byte[] bytes, string description) {
			
			logger.Debug(description + ":\t");
			foreach (byte b in bytes) {
				logger.Debug(b + ", ");
			}			
		}

	}
}
