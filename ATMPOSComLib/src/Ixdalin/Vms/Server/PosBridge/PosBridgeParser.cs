/*
 * Reads fields out of the bridge's text messages, which carry markers such as &port=,
 * &messageLength= and &data=, with the payload after &data=. A numeric field is the text between
 * its marker and the next one, parsed as an integer, with -1 when absent. ReturnCodeEquals1 checks
 * replies by their prefix only.
 */
using System;

namespace Ixdalin.Vms.Server.PosBridge
{
    public class PosBridgeParser
    {
        private const string RECEIVE_MS_BRIDGE_MESSAGE = "MS-BRIDGE-MESSAGE";
        private const string RECEIVE_PORT = "&port=";
        private const string RECEIVE_MESSAGELENGTH = "&messageLength=";
        private const string RECEIVE_DATA = "&data=";

        public PosBridgeParser()
        {
        }

        /// <summary>
        /// Returns everything after the first &amp;data=, so "...&amp;data=HELLO" gives "HELLO".
        /// Null, empty text, or text without the marker comes back unchanged.
        /// </summary>
        public string GetMessageWithoutHeader(string fullmessage)
        {
            if (fullmessage == null)
            {
                return fullmessage;
            }
            if (fullmessage.Length == 0)
            {
                return fullmessage;
            }

            int startPosition = fullmessage.IndexOf(PosBridgeParser.RECEIVE_DATA);
            if (startPosition < 0)
            {
                return fullmessage;
            }
            startPosition = startPosition + PosBridgeParser.RECEIVE_DATA.Length;

            if (startPosition <= 0)
            {
                return fullmessage;
            }

            // search from the startposition
            return fullmessage.Substring(startPosition);
        }

        /// <summary>
        /// Parses the text between &amp;port= and &amp;messageLength=, so
        /// "&amp;port=3&amp;messageLength=5" gives 3. It returns -1 if either marker is missing,
        /// and Int32.Parse throws on non-digits.
        /// </summary>
        public int GetPortNr(string fullmessage)
        {
            string portString = GetSubMessage(fullmessage, 
                                              PosBridgeParser.RECEIVE_PORT, 
                                              PosBridgeParser.RECEIVE_MESSAGELENGTH);

            if (!portString.Equals(string.Empty))
            {
                return Int32.Parse(portString);
            }

            return -1;
        }

        // check if begin of the string contain "returnCode=1" to check length answer
        public bool ReturnCodeEquals1(string fullmessage)
        {
            // Only the first 12 characters are compared, so "returnCode=10" also counts as 1,
            // while a leading space makes the check fail.
            if (fullmessage == null || fullmessage.Length < "returnCode=1".Length)
            {
                return false;
            }

            string searchString = fullmessage.Substring(0, "returnCode=1".Length);

            if (searchString.Equals("returnCode=1"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same scheme for the text between &amp;messageLength= and &amp;data=. A number in between
        /// is parsed, and -1 is returned when either marker is missing.
        /// </summary>
        internal int GetMessageLength(string fullmessage)
        {
            string lengthString = GetSubMessage(fullmessage, 
                                                PosBridgeParser.RECEIVE_MESSAGELENGTH, 
                                                PosBridgeParser.RECEIVE_DATA);
            if (!lengthString.Equals(string.Empty))
            {
                return Int32.Parse(lengthString);
            }

            return -1;
        }

        // search subMessage and return the difference between startposition and endposition
        private string GetSubMessage(string fullmessage, string startPosition, string endPosition)
        {
            if (fullmessage == null || startPosition == null || endPosition == null)
            {
                return string.Empty;
            }
            if (fullmessage.Length == 0)
            {
                return string.Empty;
            }

            int begin = fullmessage.IndexOf(startPosition);
            if (begin < 0)
            {
                return string.Empty;
            }
            begin = begin + startPosition.Length;

            if (begin <= 0)
            {
                return string.Empty;
            }

            // The end marker is searched from the start of the string, not after the start marker.
            // If it comes first, or sits at index 0, empty is returned.
            int end = fullmessage.IndexOf(endPosition);

            if (end <= 0)
            {
                return string.Empty;
            }

            int difference = end - begin;

            // no bytes between start and end
            if (difference <= 0)
            {
                return string.Empty;
            }

            return fullmessage.Substring(begin, difference);
        }
    }
}
