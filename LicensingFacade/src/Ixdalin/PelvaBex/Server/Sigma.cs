/*
 * Checks a DSA signature over an XML element: CreateDsaParams packs the fixed key fields into
 * DSAParameters, ConvertSig decodes a Base64 signature, and KeyMatches writes the element as
 * UTF-8, hashes it with SHA-1 and verifies the signature against that hash.
 */
using System;
using System.Security.Cryptography;
using System.Xml;
using System.Text;
using System.IO;

namespace Ixdalin.PelvaBex.Server
{
    public class Sigma
    {
        #region Data

        /// <summary>
        /// P, G and Y are 128 bytes (1024 bits), while Q and Seed are 20 bytes, matching the
        /// 160-bit SHA-1 hash that gets signed.
        /// </summary>
        byte[] dsaG = new byte[128];

        byte[] dsaJ = new byte[112];

        byte[] dsaP = new byte[128];

        byte[] dsaQ = new byte[20];

        byte[] dsaSeed = new byte[20];

        byte[] dsaY = new byte[128];

        int dsaCounter = 411;

        #endregion

        #region Methods

        internal DSAParameters CreateDsaParams(string key)
        {
            DSAParameters dsaParams = new DSAParameters();
            dsaParams.G = dsaG;
            dsaParams.J = dsaJ;
            dsaParams.P = dsaP;
            dsaParams.Q = dsaQ;
            dsaParams.Seed = dsaSeed;
            dsaParams.Y = dsaY;
            dsaParams.Counter = dsaCounter;

            return dsaParams;
        }

        // Convert signature from Base64 format.
        internal byte[] ConvertSig(string base64String)
        {
            // Convert from Base64 format
            byte[] inArr;
            inArr = Convert.FromBase64String(base64String);

            return inArr;
        }

        internal bool KeyMatches(XmlElement pckgeOrUpgrade, byte[] sig, DSAParameters dsaParams)
        {
            // Convering the XML file to a byte array
            MemoryStream ms = new MemoryStream();
            // The element is serialized once only to learn its byte length, so that wb can be
            // sized exactly.
            XmlTextWriter xtw = new XmlTextWriter(ms, Encoding.UTF8);
            pckgeOrUpgrade.WriteTo(xtw);
            xtw.Flush();
            long stLen = xtw.BaseStream.Length;
            byte[] wb = new byte[stLen];
            ms.Close();

            // A MemoryStream over an existing array writes straight into it, so the second
            // serialization fills wb.
            ms = new MemoryStream(wb);
            xtw = new XmlTextWriter(ms, Encoding.UTF8);
            pckgeOrUpgrade.WriteTo(xtw);
            xtw.Flush();
            ms.Read(wb, 0, (int)ms.Length);

            // Taking the hash of the file content of package.xml.
            SHA1 hashText = SHA1.Create();
            byte[] hashData = hashText.ComputeHash(wb);

            // Create a DSACryptoServiceProvider instance
            DSACryptoServiceProvider dsaKey = new DSACryptoServiceProvider();

            // Import the parameters from the DSA object
            dsaKey.ImportParameters(dsaParams);

            // Create an DSASignatureDeformatter object using the hash.
            DSASignatureDeformatter decrSig = new DSASignatureDeformatter(dsaKey);


            // Returns false when the signature does not match the hash under the imported public
            // key.
            return decrSig.VerifySignature(hashData, sig);

        }
        
        #endregion
    }
}
