/*
 * Holds one license's name, status, hardware location and activation key as plain fields behind
 * get/set pairs, with no checks, so each setter stores any value, null included, and the matching
 * getter returns it unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace LicensingFacade
{
	/// <summary>
	/// With ClassInterfaceType.None, COM clients see this class only through ILicStatus, not
	/// through a generated class interface.
	/// </summary>
	[Guid("D7BD3C08-9C53-4dd5-BCDA-3E2582358F52"), 
    ClassInterface(ClassInterfaceType.None)]
	public class LicStatus : ILicStatus
	{
		private string _name;
		private long _status;
		private string _location;
		private string _activation_key;

		public string GetName()
		{
			return _name;
		}

		public void SetName(string name)
		{
			_name = name;
		}

		public long GetStatus()
		{
			return _status;
		}

		public void SetStatus(long status)
		{
			_status = status;
		}

		public string GetLocation()
		{
			return _location;
		}

		public void SetLocation(string location)
		{
			_location = location;
		}

		public string GetActivationKey()
		{
			return _activation_key;
		}

		public void SetActivationKey(string key)
		{
			_activation_key = key;
		}
	}
}
