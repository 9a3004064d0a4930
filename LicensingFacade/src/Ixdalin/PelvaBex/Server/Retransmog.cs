using System;
using System.IO;
using System.Security.Cryptography;

namespace Ixdalin.PelvaBex.Server
{
    /// <summary>
    /// Decoder of the .lif container that LicFileLoader reads. The container's encoding is hidden
    /// and is not part of this repository, so no file can be decoded here: every file is refused
    /// with a CryptographicException, which LicFileLoader treats as an untrusted file. Loading
    /// therefore trusts no file and licenses nothing.
    /// </summary>
    internal sealed class Retransmog
    {
        internal Stream Execute(Stream input)
        {
            throw new CryptographicException("The .lif container encoding is not available");
        }
    }
}
