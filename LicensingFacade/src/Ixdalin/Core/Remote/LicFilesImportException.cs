/*
 * Exception raised when the license file folder cannot be used; every instance has the same
 * message, so the Reason value is what tells a missing path from a failed folder creation.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.Core.Remote
{
	[Serializable()]
	public class LicFilesImportException : ApplicationException
	{

		public enum ExceptionState {
			Unknown = 0,
			LicPathMissing = 1,
			FolderCreationFailed = 2
		}

		ExceptionState reason;

		public LicFilesImportException(ExceptionState reason):base("Couldn't retrieve lic file folder") {
			this.reason = reason;
		}

		/// <summary>
		/// Reads the reason back as an integer and casts it to the enum.
		/// </summary>
		protected LicFilesImportException(SerializationInfo info, StreamingContext ctxt):base(info, ctxt) {
			this.reason = (ExceptionState)info.GetInt32("reason");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData (info, context);
			info.AddValue("reason", this.reason);
		}

		public ExceptionState Reason {
			get { return this.reason; }
		}

	}
}
