/*
 * Produces a per-machine token as bytes for a numbered token version, through a single shared
 * TokenProvider reached via Instance. GetToken keeps one cached result per version. Version 0 is
 * computed locally by CalculateToken, which gathers WMI property values, sorts them, joins them
 * and returns their MD5 hash. Versions 1 to 3 are asked of a COM object through ISystemToken. The
 * WMI query text and property names are built by TokenToChars, which reads the supplemental byte
 * arrays as indexes into a character table. GetTokens tries all four versions and logs any that
 * fail.
 */
namespace Ixdalin.PelvaBex.Server
{
    using ConnectionServerLib;
    using log4net;
    using System;
    using System.Collections;
    using System.IO;
    using System.Management;
    using System.Security.Cryptography;
    using System.Text;

    public sealed class TokenProvider : MarshalByRefObject
    {
        private static byte[] baseCode = new byte[] { 
            0xd1, 0x87, 0x39, 0x2c, 0xa6, 0x75, 1, 0x45, 190, 0x99, 0xd3, 210, 0x39, 0x61, 0x27, 0xd8, 
            0x16, 0xa8, 0x34, 0xa9, 0x86, 0x5d, 0x40, 0x6c, 0x58, 0x3a, 0x62, 0x70, 0x36, 0x56, 6, 0xeb, 
            0xa8, 0xe4, 0x2b, 0x4e, 0x4a, 0x5e, 200, 0xd6, 0xa4, 0x10, 0x89, 0xfd, 0xd8, 9, 220, 0x74, 0xf1, 
            0x21, 170, 0x2f, 0x41
         };
        /// <summary>
        /// Backing field for Instance, created on the first access.
        /// </summary>
        private static TokenProvider daInstance = null;
        /// <summary>
        /// Token versions run from 0 to 3. Versions 1 and 3 read hardware data, and 3 never uses a
        /// caller id. Version 2 is the hardlock version and is recomputed on every GetToken call.
        /// number_of_token_ver matches the literal 4 that sizes token_cache and bounds the loop in
        /// GetTokens.
        /// </summary>
        public const uint current_hardware_token_ver = 1;
        public const uint current_hardware_token_ver_no_harddisk = 3;
        public const uint hardlock_token_ver = 2;
        public const uint number_of_token_ver = 4;
        internal static string host = "localhost";
        /// <summary>
        /// Each supplemental array is turned into text only through TokenToString or TokenToChars.
        /// Each byte is an index into their character table, so every byte must be below that
        /// table's length.
        /// </summary>
        private static byte[] supplementalCode1 = new byte[] { 
            1, 0x36, 0x1c, 3, 14, 0x17, 0x25, 0x26, 4, 11, 0x25, 8, 20, 0x2b, 0x39
         };
        private static byte[] supplementalCode10 = new byte[] { 
            0x7e, 0x1f, 0x4e, 0x36, 0x27, 20, 0x37, 0x33, 0x36, 0x11, 0x1a
         };
        private static byte[] supplementalCode11 = new byte[] { 0x33, 0x38, 0x2d, 0x5d, 0x27, 0x43, 0x55, 0x33 };
        private static byte[] supplementalCode12 = new byte[] { 0x85, 0x65 };
        private static byte[] supplementalCode16 = new byte[] { 15, 4, 0x30, 8, 0x27, 0x62, 20, 0x2a, 8, 0x4b, 0x60, 0x61, 0x65, 0x8a };
        private static byte[] supplementalCode17 = new byte[] { 1, 0x36, 0x1c, 3, 14, 0x17 };
        private static byte[] supplementalCode18 = new byte[] { 0x4f, 0x26, 0x2f, 0x2a, 0x36, 0x18, 0x36, 8, 0x1c };
        private static byte[] supplementalCode19 = new byte[] { 0x33, 0x36, 0x11, 0x1a };
        private static byte[] supplementalCode2 = new byte[] { 0x1d, 0x43, 9, 0x36, 0x22, 0x37, 0, 5, 0x4c, 0x10, 0x3e, 0x2b };
        private static byte[] supplementalCode20 = new byte[] { 
            1, 0x3d, 0x3e, 0x47, 0x38, 0x29, 15, 0x11, 4, 0x19, 0x27, 0xa7, 50, 20, 4, 0x11
         };
        private static byte[] supplementalCode21 = new byte[] { 1, 0x3d, 0x3e, 0x47, 0x38 };
        private static byte[] supplementalCode22 = new byte[] { 
            15, 12, 0x4d, 7, 10, 0x43, 0x20, 0x85, 0x73, 6, 11, 0x55, 12
         };
        private static byte[] supplementalCode23 = new byte[] { 
            1, 0x36, 0x1c, 3, 14, 0x17, 0, 0x1b, 0x16, 0x24, 0x1f, 9, 0x1a, 15, 12, 0x4d, 
            7, 10, 0x43, 0x20
         };
        private static byte[] supplementalCode3 = new byte[] { 
            1, 0x36, 0x1c, 3, 14, 0x17, 0, 0x1b, 0x16, 0x24, 0x1f, 9, 0x1a, 15, 12, 0x4d, 
            7, 10, 0x43, 0x20, 60, 0x1f, 0x1c, 0x49, 0x36, 0x4e, 5, 0x2f, 0x22, 10, 0x36, 0x1f, 
            0x1c, 0x29, 0x24, 0x3d, 0x1b, 0x4b, 70, 0x41, 0x33, 0, 0x1d, 0x3b, 8, 0x30, 0x16, 0x1c, 
            0x22, 0x44, 11, 0x13, 0x4a
         };
        private static byte[] supplementalCode4 = new byte[] { 0x42, 15, 60, 15, 12, 0x39, 0x2f, 11, 0x30, 0x11 };
        private static byte[] supplementalCode5 = new byte[] { 0x1d, 0x43, 9, 0x36, 0x22, 0x37, 0, 5, 0x4c, 0x10, 0x3e, 0x2b };
        private static byte[] supplementalCode6 = new byte[] { 0x4f, 0x3d, 0x73, 4, 0x36, 100, 0x31, 0x37, 0x42, 0x2e, 0x39, 0x51, 0x4d };
        private static byte[] supplementalCode7 = new byte[] { 0x4f, 0x2b, 8, 0x27, 0x3e, 0x30, 4, 0x19, 0x47, 0x55, 0x7c };
        private static byte[] supplementalCode8 = new byte[] { 0x4f, 9, 0x5e, 0x15, 0x1b, 0x57, 0x70, 0x65, 0x47 };
        private static byte[] supplementalCode9 = new byte[] { 0x33, 0x36, 0x11, 0x1a, 0x33, 0x2b, 0x36, 0x2d, 11 };
        /// <summary>
        /// Per-instance results indexed by token version, allocated by the first GetToken call. A
        /// null slot means the version has not been computed yet.
        /// </summary>
        private byte[][] token_cache;

        /// <summary>
        /// Private, so the only instance comes from Instance.
        /// </summary>
        private TokenProvider()
        {
        }

        /// <summary>
        /// A null lease under .NET remoting keeps this remoted singleton alive until its
        /// application domain unloads, instead of letting a lease expire.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public static bool IsHardlockTokenVer(uint ver)
        {
            return (ver == 2);
        }

        /// <summary>
        /// Builds a list of strings for the version, traces it, sorts it, joins it with no
        /// separator and returns the 16-byte MD5 of its ASCII bytes. Versions above 3 throw
        /// ArgumentException. The id is used only by version 1, when it is non-empty, and by
        /// version 2.
        /// </summary>
        public byte[] CalculateToken(uint token_ver, string id)
        {
            byte[] bytes;
            ArrayList tokenList;
            TokenTracer tracer = new TokenTracer();
            // Version 0 combines the first WMI query with the results of GetTokenList2. Only if
            // every entry is blank does it also add the results of a second, filtered query.
            if (token_ver == 0)
            {
                tokenList = this.GetTokenList(new string(this.TokenToChars(supplementalCode2)), new string(this.TokenToChars(supplementalCode1)), string.Empty, string.Empty);
                ArrayList tokenList2 = this.GetTokenList2();
                tokenList.AddRange(tokenList2);
                bool flag = false;
                // The flag becomes true if at least one entry, converted to text and trimmed, is
                // non-empty.
                foreach (object obj2 in tokenList)
                {
                    if (obj2.ToString().Trim() != string.Empty)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    ArrayList list3 = this.GetTokenList(this.TokenToString(supplementalCode4), this.TokenToString(supplementalCode23), this.TokenToString(supplementalCode22), "0");
                    tokenList.AddRange(list3);
                }
            }
            else if (token_ver == 1 || token_ver == 3)
            {
                // A non-empty id replaces the hardware query for version 1 only. Version 3 always
                // queries.
                if (((token_ver != 3) && (id != null)) && (string.Empty != id))
                {
                    tokenList = new ArrayList(1);
                    tokenList.Add(id);
                }
                else
                {
                    tokenList = this.GetTokenList(new string(this.TokenToChars(supplementalCode2)), new string(this.TokenToChars(supplementalCode1)), string.Empty, string.Empty);
                    bool flag2 = false;
                    foreach (object obj3 in tokenList)
                    {
                        if (obj3.ToString().Trim() != string.Empty)
                        {
                            flag2 = true;
                        }
                    }
                    // Only version 3 logs that its first query found nothing, before the fallback
                    // query replaces the list.
                    if (!flag2 && (token_ver == 3))
                    {
                        LogManager.GetLogger("ESN_Ecil").DebugFormat("algo {0} but no info", 3);
                    }
                    if (!flag2)
                    {
                        tokenList = this.GetTokenList(this.TokenToString(supplementalCode4), this.TokenToString(supplementalCode23), this.TokenToString(supplementalCode22), "0");
                    }
                }
            }
            else
            {
                if (token_ver != 2)
                {
                    throw new ArgumentException("Unexpected value for token_ver");
                }
                // Version 2 takes the id as given, even if it is null or empty.
                tokenList = new ArrayList(1);
                tokenList.Add(id);
            }
            // The list is traced both before and after sorting, so the log shows the raw order and
            // the hashed order.
            tracer.DumpTokenList(token_ver, tokenList);
            // Sorting makes the hash independent of the order in which WMI returns objects. The
            // entries must be comparable with each other.
            tokenList.Sort();
            tracer.DumpTokenList(token_ver, tokenList);
            string str5 = this.ConcatenateTokens(tokenList);
            // For example, entries "B" and "A" sort to "A", "B" and join to "AB", and those two
            // ASCII bytes give the MD5 digest. Any non-ASCII character is encoded as '?', so it
            // still adds a byte.
            bytes = Encoding.ASCII.GetBytes(str5);
            MD5 md = new MD5CryptoServiceProvider();
            return md.ComputeHash(bytes);
        }

        /// <summary>
        /// Runs one WMI query over the class named by tokenCategory and collects every non-null
        /// value of the property named tokenType from every returned object. When tokenID1 is
        /// non-empty, a condition tokenID1=tokenID2 is added to the query.
        /// </summary>
        private ArrayList GetTokenList(string tokenType, string tokenCategory, string tokenID1, string tokenID2)
        {
            ArrayList list = new ArrayList(1);
            string str = "Not supported: Abstract token format.Back traversal failed. Check Member formatPrint Instructions incorrect. Press yes to end Layout.To inform the administrator press C.";
            // The query prefix is assembled from single characters picked by position in str, plus
            // a literal '*' and a trailing space, so the class name can be appended directly.
            string queryString = new string(new char[] 
         { str[0x30],
         str[11],
         str[0x37],
         str[0x43],
         str[0x27],
         str[0x23],
         str[0x48],
         '*',
         str[0x29],
         str[30],
         str[0x2f],
         str[8],
         str[0x44],
         ' '
         });
            queryString = queryString + tokenCategory;
            // tokenID2 is inserted without quotes, and no condition is added when tokenID1 is null
            // or empty.
            if ((tokenID1 != null) && (string.Empty != tokenID1))
            {
                string str3 = queryString;
                queryString = str3 + " " + this.TokenToString(supplementalCode21) + " " + tokenID1 + "=" + tokenID2;
            }
            ObjectQuery query = new ObjectQuery(queryString);
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
            foreach (ManagementObject obj2 in searcher.Get())
            {
                foreach (PropertyData data in obj2.Properties)
                {
                    // string.Equals is an ordinal, case-sensitive match, so tokenType must match
                    // the WMI property name exactly.
                    if (data.Name.Equals(tokenType))
                    {
                        object o = data.Value;
                        // Null values are skipped, so the result can be empty when no object
                        // matches or when every value is null.
                        if (o != null)
                        {
                            list.Add(o);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Follows a chain of three WMI queries that start from the system drive. Each level quotes
        /// the value of one property, taken from each object of the level before, into the next
        /// query. It collects one property, as text, from every object reached at the last level.
        /// </summary>
        private ArrayList GetTokenList2()
        {
            ArrayList list = new ArrayList(1);
            // For example, a system directory of C:\Windows\system32 gives the root "C:\", and
            // dropping the last character leaves "C:" for the quoted key value.
            string directoryRoot = Directory.GetDirectoryRoot(Environment.SystemDirectory);
            directoryRoot = directoryRoot.Substring(0, directoryRoot.Length - 1);
            ObjectQuery query = new ObjectQuery();
            query.QueryString = this.TokenToString(supplementalCode16) + " {" + this.TokenToString(supplementalCode17) + this.TokenToString(supplementalCode10) + "." + this.TokenToString(supplementalCode11) + "='" + directoryRoot + "'} " + this.TokenToString(supplementalCode20) + "=" + this.TokenToString(supplementalCode17) + this.TokenToString(supplementalCode10) + this.TokenToString(supplementalCode12) + this.TokenToString(supplementalCode18);
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
            foreach (ManagementObject obj2 in searcher.Get())
            {
                query.QueryString = this.TokenToString(supplementalCode16) + " {" + this.TokenToString(supplementalCode17) + this.TokenToString(supplementalCode19) + this.TokenToString(supplementalCode18) + "." + this.TokenToString(supplementalCode11) + "='" + obj2.GetPropertyValue(this.TokenToString(supplementalCode11).ToString()) + "'} " + this.TokenToString(supplementalCode20) + "=" + this.TokenToString(supplementalCode17) + this.TokenToString(supplementalCode9) + this.TokenToString(supplementalCode12) + this.TokenToString(supplementalCode19) + this.TokenToString(supplementalCode18);
                ManagementObjectSearcher searcher2 = new ManagementObjectSearcher(query);
                foreach (ManagementObject obj3 in searcher2.Get())
                {
                    query.QueryString = this.TokenToString(supplementalCode16) + " {" + this.TokenToString(supplementalCode17) + this.TokenToString(supplementalCode9) + "." + this.TokenToString(supplementalCode11) + "='" + obj3.GetPropertyValue(this.TokenToString(supplementalCode11).ToString()) + "'} " + this.TokenToString(supplementalCode20) + "=" + this.TokenToString(supplementalCode17) + this.TokenToString(supplementalCode9) + this.TokenToString(supplementalCode6);
                    ManagementObjectSearcher searcher3 = new ManagementObjectSearcher(query);
                    foreach (ManagementObject obj4 in searcher3.Get())
                    {
                        list.Add(obj4.GetPropertyValue(this.TokenToString(supplementalCode5)).ToString());
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the cached token for the version and fills the slot on first use. Version 2 is
        /// always recomputed. A version of 4 or more throws IndexOutOfRangeException. A null result
        /// leaves the slot empty, so the next call computes it again.
        /// </summary>
        public byte[] GetToken(uint token_ver)
        {
            if (this.token_cache == null)
            {
                this.token_cache = new byte[4][];
            }
            if ((this.token_cache[token_ver] == null) || IsHardlockTokenVer(token_ver))
            {
                if (token_ver == 0)
                {
                   // Version 0 is the only one computed in this process, and it passes no id.
                   this.token_cache[token_ver] = this.CalculateToken(token_ver, null);
                }
                else
                {
                    // Versions 1 to 3 create the COM class with this class id and call it through
                    // ISystemToken, passing the version narrowed to ushort.
                    var systemToken = ComClassFactory.CreateInstance(new Guid("54BBD7AE-9F80-4186-9894-70EF1DBC63DE"));
                    var ctoken = (ISystemToken)systemToken;
                    this.token_cache[token_ver] =  ctoken.CalculateToken((ushort)(token_ver));
                }
            }
            return this.token_cache[token_ver];
        }

        /// <summary>
        /// Prefers the hardlock token, version 2, and sets fromHardlock to say which source was
        /// used. If that token is null, it falls back to version 1, or to version 3 when
        /// ignoreHarddisk is true. An exception from version 2 is not caught here, so it propagates
        /// instead of causing the fallback.
        /// </summary>
        public void GetToken(bool ignoreHarddisk, out byte[] token, out bool fromHardlock)
        {
            token = GetToken(2);
            if (token == null)
            {
                fromHardlock = false;
                token = GetToken(!ignoreHarddisk ? ((uint)1) : ((uint)3));
            }
            else
            {
                fromHardlock = true;
            }
        }

        /// <summary>
        /// Returns one slot per version from 0 to 3. A slot stays null when its GetToken call
        /// throws, and the exception is logged at debug level instead of stopping the loop.
        /// </summary>
        public byte[][] GetTokens()
        {
            byte[][] buffer = new byte[4][];
            for (uint i = 0; i < 4; i++)
            {
                try
                {
                    buffer[i] = GetToken(i);
                }
                catch (Exception exception)
                {
                    LogManager.GetLogger("ESN_Ecil").DebugFormat("Exception trying to GetToken( {0} ): {1}", i, exception);
                }
            }
            return buffer;
        }

        private string TokenToString(byte[] t)
        {
            return new string(this.TokenToChars(t));
        }

        /// <summary>
        /// Copies the message text into a new char array, overwrites eleven positions, then maps
        /// each byte of t to the character at that index. For example, a byte of 1 yields 'W'. The
        /// array is rebuilt on every call, so the string literal itself is never changed. A byte
        /// outside the array throws IndexOutOfRangeException.
        /// </summary>
        private char[] TokenToChars(byte[] t)
        {
            StringBuilder builder = new StringBuilder();
            char[] chArray = "Not supported: Abstract token format.Back traversal failed. Check Member formatPrint Instructions incorrect. Press yes to end Layout.To inform the administrator press C.".ToCharArray();
            chArray[1] = 'W';
            chArray[3] = '3';
            chArray[0x0e] = '2';
            chArray[0x17] = '_';
            chArray[0x1d] = 'S';
            chArray[0x3b] = 'H';
            chArray[0x24] = 'w';
            chArray[0x4e] = 'g';
            chArray[0x33] = 'D';
            chArray[0x13] = '=';
            chArray[0x4a] = '\'';
            for (int i = 0; i < t.Length; i++)
            {
                builder.Append(chArray[t[i]]);
            }
            return builder.ToString().ToCharArray();
        }

        /// <summary>
        /// Joins with no separator, so {"A","BC"} and {"AB","C"} both give "ABC". Each entry is
        /// cast to string as the loop reads it.
        /// </summary>
        private string ConcatenateTokens(ArrayList tokens)
        {
            StringBuilder builder = new StringBuilder();
            foreach (string str in tokens)
            {
                builder.Append(str);
            }
            return builder.ToString();
        }

        /// <summary>
        /// On first access, logging is configured through TokenTracer.Init before the single
        /// instance is created. Later accesses return that same instance.
        /// </summary>
        public static TokenProvider Instance
        {
            get
            {
                if (daInstance == null)
                {
                    TokenTracer.Init();
                    daInstance = new TokenProvider();
                }
                return daInstance;
            }
        }
    }
}
