using System;
using LicensingFacade;

namespace LicensingExample
{
    // The caller's part of LicensingFacade: load the licences, then print the status of the named
    // features and this machine's signature; activate or clone a licence folder when asked.
    // Usage: LicensingExample.exe [feature ...] [--activate <licence folder> <key>] [--clone <licence folder>]
    class Program
    {
        static void Main(string[] args)
        {
            ILicensing licensing = new Licensing();
            Console.WriteLine("Load: " + licensing.Load(""));
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--activate" && i + 2 < args.Length)
                {
                    Console.WriteLine("Activate: " + licensing.Activate(false, args[i + 1], args[i + 2]));
                    i += 2;
                }
                else if (args[i] == "--clone" && i + 1 < args.Length)
                {
                    try
                    {
                        licensing.Clone(args[++i]);
                        Console.WriteLine("Cloned: " + args[i]);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Clone refused: " + e.Message);
                    }
                }
                else
                {
                    Console.WriteLine("{0}: licensed {1}, quantity {2}", args[i], licensing.IsFeatureLicensed(args[i]), licensing.GetLicensedQuantityForFeature(args[i]));
                }
            }
            licensing.GetSignature(false, out string signature, out bool fromHardlock);
            Console.WriteLine("Signature: " + signature + (fromHardlock ? "(hardlock)" : ""));
        }
    }
}
