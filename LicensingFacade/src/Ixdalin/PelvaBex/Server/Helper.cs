/*
 * Holds two internal byte buffers, of 1024 and 3 bytes.
 */
namespace Ixdalin.PelvaBex.Server
{
    internal class Helper
    {
        internal byte[] k5 = new byte[1024];
        internal byte[] k7 = new byte[3];
    }
}
