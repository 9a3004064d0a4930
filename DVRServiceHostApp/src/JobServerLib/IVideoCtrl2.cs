/*
 * Adds a read-write IFrameOnly flag to IVideoCtrl.
 */
namespace JobServerLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("D49AE505-1379-4FCD-8124-928D07EBE95E")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface IVideoCtrl2 : JobServerLib.IVideoCtrl
    {
        
        /// <summary>
        /// The getter and setter share dispatch ID 7, as the get and put halves of a COM property
        /// do.
        /// </summary>
        bool IFrameOnly {
            [global::System.Runtime.InteropServices.DispIdAttribute(7)]
            get;
            [global::System.Runtime.InteropServices.DispIdAttribute(7)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
    }
}
