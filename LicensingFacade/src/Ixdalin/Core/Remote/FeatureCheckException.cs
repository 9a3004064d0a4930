/*
 * Exception that carries the requested and available quantities of a failed feature check, and
 * keeps both through serialization alongside the base exception data.
 */
using System;
using System.Runtime;
using System.Runtime.Serialization;

namespace Ixdalin.Core.Remote
{
	[Serializable()]
	public class FeatureCheckException : System.Exception, System.Runtime.Serialization.ISerializable
	{
		private const string reqQName = "reqQ";
		private const string availQName = "availQ";
		
		/// <summary>
		/// Message-only form; both quantities read back as -1.
		/// </summary>
		public FeatureCheckException(string msg):this(msg, -1, -1) {}
		
		private long reqQ = -1, availQ = -1;
		public FeatureCheckException(string msg, long requestedAmount, long availableAmount):base(msg) 
		{
			reqQ = requestedAmount;
			availQ = availableAmount;
		}
		
		/// <summary>
		/// Deserialization constructor; it reads the values GetObjectData stored under the same two
		/// keys, so renaming a key constant breaks round-trips.
		/// </summary>
		public FeatureCheckException(SerializationInfo info, StreamingContext ctxt): base (info, ctxt)
		{
		   availQ = (long)info.GetValue(availQName, typeof(long));
			reqQ = (long)info.GetValue(reqQName, typeof(long));
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData (info, ctxt);
			info.AddValue(reqQName, reqQ);
			info.AddValue(availQName, availQ);
		}

		
		public long RequestedQuantity {
			get { return this.reqQ; }
		}

		public long AvailableQuantity {
			get { return this.availQ; }
		}
	}
}
