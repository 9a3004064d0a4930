/*
 * Controls one dome camera. GetSavedPosArray and GetCommandArray list the saved positions and
 * commands as VARIANTs. MoveToSavedPos and CallCommand each take an int ID. Move, Iris, Focus and
 * Zoom take signed speed values and return nothing.
 */
namespace DomeCameraUnitLib
{
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("BCFC588F-AF6C-4020-8B05-5C6263D0D01B")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface ICamera
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        object GetSavedPosArray();
        
        /// <summary>
        /// Takes an int saved-position ID and returns nothing, so the only failure a caller can see
        /// is a COM error.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        void MoveToSavedPos([global::System.Runtime.InteropServices.InAttribute()] int i_iSavedPosID);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        object GetCommandArray();
        
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        void CallCommand([global::System.Runtime.InteropServices.InAttribute()] int i_iCommandID);
        
        /// <summary>
        /// Pan and tilt speeds travel together in one call as signed ints.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        void Move(
                    [global::System.Runtime.InteropServices.InAttribute()] int i_iPanSpeed, 
                    [global::System.Runtime.InteropServices.InAttribute()] int i_iTiltSpeed);
        
        /// <summary>
        /// Iris, Focus and Zoom each take a single signed speed, so a caller has no result to check
        /// beyond a COM error.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        void Iris([global::System.Runtime.InteropServices.InAttribute()] int i_iIrisSpeed);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        void Focus([global::System.Runtime.InteropServices.InAttribute()] int i_iFocusSpeed);
        
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        void Zoom([global::System.Runtime.InteropServices.InAttribute()] int i_iZoomSpeed);
    }
}
