/*
 * Turns hexadecimal text, given as bytes, back into raw bytes and then into a UTF-8 string. The
 * constructor fills decodingTable from the sixteen hex digits. decode pairs up digits while
 * skipping whitespace and writes into the shared decodedStr buffer, and GetDecodeString reads that
 * buffer afterwards, so decode must run first.
 */
using System;
using System.Text;

namespace SyteNia
{
    public class ULEncrypt
    {
        public byte[] decodedStr = new byte[255];
        public byte[] encodingTable = {
                (byte)'0', (byte)'1', (byte)'2', (byte)'3', (byte)'4', (byte)'5', (byte)'6', (byte)'7',
                (byte)'8', (byte)'9', (byte)'a', (byte)'b', (byte)'c', (byte)'d', (byte)'e', (byte)'f'
        };

        /// <summary>
        /// Indexed by byte value. Entries for characters other than hex digits stay 0, and a byte
        /// of 128 or more is outside the table.
        /// </summary>
        public byte[] decodingTable = new byte[128];

        public ULEncrypt()
        {
            initialiseDecodingTable();
        }

        public Boolean ignore(byte c)
        {
             char strChar = Convert.ToChar(c);
             switch (strChar)
             {
                 case '\n':
                     {
                         return true;
                     }
                 case '\r':
                     {
                         return true;
                     }
                 case '\t':
                     {
                         return true;
                     }
                 case ' ':
                     {
                         return true;
                     }
                 default:
                     {
                         return false;
                     }
             }
        }

        private void initialiseDecodingTable()
        {
            for (int i = 0; i < encodingTable.Length; i++)
            {
                decodingTable[encodingTable[i]] = (byte)i;
            }

            // Upper-case digits reuse the lower-case values, so "AF" and "af" decode alike.
            decodingTable[(byte)'A'] = decodingTable[(byte)'a'];
            decodingTable[(byte)'B'] = decodingTable[(byte)'b'];
            decodingTable[(byte)'C'] = decodingTable[(byte)'c'];
            decodingTable[(byte)'D'] = decodingTable[(byte)'d'];
            decodingTable[(byte)'E'] = decodingTable[(byte)'e'];
            decodingTable[(byte)'F'] = decodingTable[(byte)'f'];
        }

        public int decode(byte[] data)
        {
            byte b1, b2;
            int outLen = 0;

            int length = data.Length;

            // Trailing whitespace is trimmed first, so a final newline is not read as a digit.
            while (length > 0)
            {
                if (!ignore(data[length - 1]))
                {
                    break;
                }

                length--;
            }

            int i = 0;
            while (i < length)
            {
                while (i < length && ignore(data[i]))
                {
                    i++;
                }

                b1 = decodingTable[data[i++]];

                while (i < length && ignore(data[i]))
                {
                    i++;
                }

                b2 = decodingTable[data[i++]];

                // The first digit is the high nibble: "4 1" gives b1 4 and b2 1, stored as 0x41.
                decodedStr[outLen] = (byte)((Convert.ToInt16(b1) << 4) | Convert.ToInt16(b2));

                outLen++;
            }

            return outLen;
        }

        public string GetDecodeString()
        {
            string tempStr = null;
            if (decodedStr.Length > 0)
            {
                tempStr = Encoding.UTF8.GetString(decodedStr, 0, decodedStr.Length);
            }          
            // Decodes the whole 255-byte buffer and then removes NUL characters, which drops the
            // zero bytes past the decoded data.
            return tempStr.Replace("\0", "");
        }
    }
}
