/*
 * Finds license directories under a shared per-machine data folder and turns each directory's
 * license file into an XML document. When the merger has judged that directory's document
 * acceptable, it passes the document, with any activation file, to a LicenseFileMerger, then asks
 * the merger to merge and propagate the result. The class is used through one lazily created
 * instance. The merger reference is assigned only through the Merger setter, so it must be set
 * before LoadFile runs. Each directory's CheckMani result is remembered per instance, keyed by
 * directory path.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Xml;

namespace Ixdalin.PelvaBex.Server
{
    public sealed class LicFileLoader
    {
        private const string commonLicFilesPath = @"Ixdalin\Ixdalin Recording Station\LicFiles";
        private static LicFileLoader instance = null;
        internal static readonly string licFileName = "PelvaBexLic.lif";
        internal static readonly string actiFileName = "PelvaBexAct.laf";
        private LicenseFileMerger merger;
        private static log4net.ILog logger;
        /// <summary>
        /// Maps a license directory path to the boxed bool from CheckMani. Nothing here removes
        /// entries, so each directory is checked once for the instance's lifetime.
        /// </summary>
        private Hashtable fullPathLicFiles2ValidityCache = new Hashtable(100);
        private static string cryptoErrMsg = "File badly formatted: ";

        private LicFileLoader()
        {
             logger = log4net.LogManager.GetLogger(GetType());
        }

        public static LicFileLoader Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LicFileLoader();
                }
                return instance;
            }
        }

        /// <summary>
        /// Creates the LicFiles folder when it is missing, so the Directory.GetDirectories calls in
        /// callers succeed even on first run.
        /// </summary>
        internal string GetBasePath()
        {
            string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string basePath = Path.Combine(commonAppData, commonLicFilesPath);
            if (!Directory.Exists(basePath))
            {
                Directory.CreateDirectory(basePath);
            }
            return basePath;
        }

        /// <summary>
        /// Removes activation files from each immediate subdirectory of the base path. License
        /// files stay, and deeper subfolders are not searched.
        /// </summary>
        public void DeleteFiles()
        {
            string basePath = GetBasePath();
            if (basePath == null)
            {
                return;
            }

            //list all license directories
            string[] licDirs = Directory.GetDirectories(basePath);
            
            //check all directories for license files
            foreach (string licDir in licDirs)
            {
                string[] activationFiles = Directory.GetFiles(licDir, actiFileName);
                foreach (string activationFile in activationFiles)
                {
                    File.Delete(activationFile);
                }    
            }
        }

        /// <summary>
        /// Clears the chessmen box and the merger's caches, loads each subdirectory in the order
        /// GetDirectories returns, and then returns MergeAndPropagate's answer for BasePackage. Any
        /// exception other than the two LoadFile catches ends the loop.
        /// </summary>
        public bool Load(string BasePackage)
        {
            // Runs before merger is first used below, handing this instance to the merger side.
            LicenseFileMerger.passAccessorTo(this);
            string basePath = GetBasePath();
            if (basePath == null)
            {
                return false;
            }
            
            //list all license directories
            string[] licDirs = Directory.GetDirectories(basePath);
            
            CapturedChessmenBox.ClearBox();
            merger.EmptyCaches();

            //check all directories for license files
            foreach (string licDir in licDirs)
            {
                LoadFile(licDir, merger);
            }

            log4net.LogManager.GetLogger("ESN_Ecil").Debug("Merging and propagating");
            return merger.MergeAndPropagate(BasePackage);
        }

        internal void LoadFile(string dir, LicenseFileMerger merger)
        {
            // Only the first match is used. A directory without a license file is skipped
            // silently.
            string[] files = Directory.GetFiles(dir, licFileName);
            FileStream fis = null;
            // Loading PelvaBexLic.lif
            if (files != null && files.Length > 0 && files[0] != null)
            {
                using (fis = new FileStream(files[0], FileMode.Open, FileAccess.Read))
                {
                    Retransmog r = new Retransmog();
                    Stream input = null;
                    Stream inputAct = null;
                    try
                    {
                        // A CryptographicException from here or later abandons this directory with
                        // a warning, and the other directories still load.
                        input = r.Execute(fis);
                        // Null when the directory has no activation file, in which case Execute
                        // receives null.
                        inputAct = LoadActivationKeyFile(dir);
                        
                        try
                        {
                            byte[] wholeIntermediaryLicFileByteArray = new byte[input.Length];
                            input.Read(wholeIntermediaryLicFileByteArray, 0, (int)input.Length);
                            // Rewinds after the full read so the XML load starts at the first
                            // byte; without this the parser would see an exhausted stream.
                            input.Position = 0;
                            
                            // Loading XML
                            XmlDocument xmlDoc = LoadLicIntoDOM(input);

                            // On the first sight of a directory, CheckMani decides. Later Load
                            // calls reuse that answer even if the file has changed.
                            if (fullPathLicFiles2ValidityCache[dir] == null)
                            {
                                bool isTrustWorthy = merger.CheckMani(xmlDoc);
                                log4net.LogManager.GetLogger("ESN_Ecil").Debug("Adding item to cache: " + dir + " = " + isTrustWorthy);
                                fullPathLicFiles2ValidityCache[dir] = isTrustWorthy;
                            }
                            bool check = (bool)fullPathLicFiles2ValidityCache[dir];

                            if (check)
                            {
                                log4net.LogManager.GetLogger("ESN_Ecil").Debug("Executing trustworthy item: " + dir);
                                merger.Execute(xmlDoc, inputAct, dir);
                            }
                        }
                        catch (XmlException)
                        {
                            // Malformed XML is logged only at debug level. No cache entry is
                            // written when the XML load itself fails.
                            log4net.LogManager.GetLogger("ESN_Ecil").Debug(cryptoErrMsg + dir);
                        }
                    }
                    catch (CryptographicException)
                    {
                        logger.Warn(cryptoErrMsg + dir);
                    }
                    finally
                    {
                        // Closes both derived streams whatever happened; the file stream is closed
                        // by the using block.
                        if (input != null)
                        {
                            input.Close();
                        }
                        if (inputAct != null)
                        {
                            inputAct.Close();
                        }
                    }
                }
            }
        }

        private Stream LoadActivationKeyFile(string licDir)
        {
            string[] files = Directory.GetFiles(licDir, actiFileName);
            FileStream fis = null;
            // if PelvaBexAct.laf exists, it will be loaded for all features
            if (files != null && files.Length > 0 && files[0] != null)
            {
                fis = new FileStream(files[0], FileMode.Open, FileAccess.Read);
            }
            return fis;
        }

        private XmlDocument LoadLicIntoDOM(Stream licenceInputStream)
        {
            if (!licenceInputStream.CanRead)
            {
                return null;
            }
            XmlDocument result = new XmlDocument();
            // Without a resolver the parser fetches no external DTDs or entities. An unreadable
            // stream yields null instead of a document.
            result.XmlResolver = null;
            result.Load(licenceInputStream);
            return result;
        }

        internal LicenseFileMerger Merger
        {
            set
            {
                this.merger = value;
            }
        }
    }
}
