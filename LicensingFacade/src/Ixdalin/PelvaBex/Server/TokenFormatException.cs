/*
 * Defines an exception that carries a message, plus four message constants whose joined text
 * equals the literal that TokenProvider reads as a character table when it builds strings.
 */
using System;

namespace Ixdalin.PelvaBex.Server
{
    public class TokenFormatException : Exception
    {
        public const string msg1 = "Not supported: Abstract token format.";
        public const string msg2 = "Back traversal failed. Check Member format";
        public const string msg3 = "Print Instructions incorrect. Press yes to end Layout.";
        public const string msg4 = "To inform the administrator press C.";

        public TokenFormatException(string msg) : base( msg )
        {
        }
    }
}
