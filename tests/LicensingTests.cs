using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using LicensingFacade;
using Xunit;

namespace Tests
{
    // The licence folder is the library's own (/usr/share/Ixdalin\Ixdalin Recording Station\LicFiles
    // under Mono); each test adds one licence folder there and removes what it added.
    public class LicensingTests : IDisposable
    {
        readonly string basePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Ixdalin\Ixdalin Recording Station\LicFiles");
        readonly bool baseExisted;
        readonly string[] dirsBefore = new string[0];
        readonly string folder, lif;

        public LicensingTests()
        {
            baseExisted = Directory.Exists(basePath);
            if (baseExisted)
            {
                dirsBefore = Directory.GetDirectories(basePath);
            }
            folder = Path.Combine(basePath, "LicensingTests-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            lif = Path.Combine(folder, "PelvaBexLic.lif");
            File.WriteAllBytes(lif, Encoding.ASCII.GetBytes("not a licence"));
        }

        public void Dispose()
        {
            foreach (string dir in Directory.GetDirectories(basePath).Except(dirsBefore))
            {
                Directory.Delete(dir, true);
            }
            if (!baseExisted && !Directory.EnumerateFileSystemEntries(basePath).Any())
            {
                Directory.Delete(basePath);
            }
        }

        [Fact]
        public void LoadRefusesTheFileAndLicensesNothing()
        {
            var licensing = new Licensing();
            Assert.False(licensing.Load(""));
            Assert.False(licensing.IsFeatureLicensed("ATMIntegration"));
            Assert.Equal(0, licensing.GetLicensedQuantityForFeature("Cameras"));
            Assert.Empty(licensing.GetLicenseStatus(0));
            Assert.Equal(-1, licensing.IsAnyBasePackageActive());
        }

        [Fact]
        public void SignatureIsTheSystemTokenAndTokensHashTheId()
        {
            var licensing = new Licensing();
            licensing.GetSignature(false, out string signature, out bool fromHardlock);
            Assert.False(fromHardlock);
            Assert.Matches("^([0-9A-F]{4} ){8}$", signature);
            Assert.Equal(BitConverter.ToString(new Recorder.SystemToken().CalculateToken(1)).Replace("-", ""), signature.Replace(" ", ""));

            byte[] md5 = MD5.Create().ComputeHash(Encoding.ASCII.GetBytes("ABC-123"));
            Assert.Equal(md5, licensing.CalculateToken(2, "ABC-123"));
            Assert.Equal(md5, licensing.CalculateToken(1, "ABC-123"));
        }

        [Fact]
        public void ActivateWithWrongOrEmptyKeyFailsAndWritesNothing()
        {
            var licensing = new Licensing();
            licensing.Load("");
            Assert.False(licensing.Activate(false, folder, "0123456789ABCDEF0123456789ABCDEF01234567"));
            Assert.False(licensing.Activate(false, folder, ""));
            Assert.Equal(new[] { lif }, Directory.GetFiles(folder));
        }

        [Fact]
        public void CloneCopiesTheFileIntoANewFolderInsideTheBaseFolderOnly()
        {
            var licensing = new Licensing();
            string[] dirs = Directory.GetDirectories(basePath);
            licensing.Clone(folder);
            string clone = Directory.GetDirectories(basePath).Except(dirs).Single();
            Assert.Equal(File.ReadAllBytes(lif), File.ReadAllBytes(Path.Combine(clone, "PelvaBexLic.lif")));

            Assert.Throws<ArgumentException>(() => licensing.Clone(Path.GetTempPath()));
        }
    }
}
