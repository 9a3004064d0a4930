using System;
using System.Runtime.InteropServices;

namespace LicensingFacade
{
	/// <summary>
	/// Interface to the status of a license.
	/// </summary>
	[Guid("A199009E-3A5F-4f38-9C24-0DEA9AAFB9F1")]
	public interface ILicStatus
	{
		/// <summary>
        /// Provides the name of the License.
		/// </summary>
        /// <returns>name of the license</returns>
		string GetName();

        /// <summary>
        /// Sets the name of License.
		/// </summary>
        /// <param name="name">The name.</param>
		void SetName(string name);

        /// <summary>
        /// Gets status of License.
		/// </summary>
        /// <returns>Status of the license</returns>
		long GetStatus();

        /// <summary>
        /// Set the status of a License.
		/// </summary>
        /// <param name="status">The status to set.</param>
		void SetStatus(long status);

        /// <summary>
        /// Gets the hardware location, where the license is assigned to. 
        /// </summary>
        /// <returns>Hardware location</returns>
		string GetLocation();

        /// <summary>
        /// Sets the hardware location, to which the license is assigned to.
        /// </summary>
        /// <param name="location">The location.</param>
        void SetLocation(string location);

        /// <summary>
        /// Gets the activation key of the license.
        /// </summary>
        /// <returns></returns>
        string GetActivationKey();

        /// <summary>
        /// Sets the activation key of the license.
        /// </summary>
        /// <param name="location">The activation key.</param>
        void SetActivationKey(string location);
    }
}
