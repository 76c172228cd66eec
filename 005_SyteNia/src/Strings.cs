/*
 * Shortens text to fit a display width and marks the cut with "...". Perfect measures candidate
 * prefixes with a TextBlock, using static fields that it sets before calling GetStringByLength and
 * reads back afterwards, so that state is shared by all callers. PerfectExt instead estimates
 * width from fixed per-character factors over several lines. It records in isExceedLimit whether
 * it cut the text, and IsExceedLimit reports that until the next PerfectExt call.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Text;

namespace SyteNia
{
    public class Strings
    {
        /// <summary>
        /// Scratch state for Perfect: set on entry and read by GetStringByLength and
        /// GetStringWidth, with dest holding the result.
        /// </summary>
        private static string src = string.Empty;
        private static string dest = string.Empty;
        private static int fontSize = 0;
        private static double maxWidth = 0.0;
        /// <summary>
        /// Set only by PerfectExt, which makes it false at the start of each call on non-null text
        /// and true once the text is cut.
        /// </summary>
        private static bool isExceedLimit = false;

        public static string Perfect(string text, int font_size, int max_width)
        {
            Strings.src = text;
            Strings.dest = string.Empty;
            fontSize = font_size;
            maxWidth = max_width;
            GetStringByLength();
            return dest;
        }

        private static void GetStringByLength()
        {
            // The first guess is in bytes: full-width characters that fit the width, less one,
            // times two UTF-16 bytes each. Width 200 at size 20 gives 10, then 9, then 18 bytes,
            // which is 9 characters.
            int len = (int)(maxWidth / fontSize);
            len -= 1;
            len = len << 1;

            byte[] str_array = Encoding.Unicode.GetBytes(src);
            // Text no longer than that guess is returned whole without measuring.
            if (str_array.Length <= len)
            {
                dest = src;
                return;
            }
            string tmp_str = Encoding.Unicode.GetString(str_array, 0, len);
            // Grows the prefix one byte at a time until its measured width passes maxWidth, then
            // keeps whichever of the last two prefixes lies closer to maxWidth. The whole text is
            // measured too, and returned unchanged when it fits.
            while (len <= str_array.Length)
            {
                double l = GetStringWidth(tmp_str);
                if (l > maxWidth)
                {
                    --len;
                    string tmp_str_minus = Encoding.Unicode.GetString(str_array, 0, len);
                    double l_minus = GetStringWidth(tmp_str_minus);
                    if ((l - maxWidth) > maxWidth - l_minus)
                    {
                        tmp_str = tmp_str_minus;
                    }
                    break;
                }
                if (len == str_array.Length)
                {
                    dest = src;
                    return;
                }
                ++len;
                tmp_str = Encoding.Unicode.GetString(str_array, 0, len);
                // A prefix that now ends in a line break ends the search with the break removed,
                // cutting the text at that line.
                if (tmp_str.EndsWith("\n") || tmp_str.EndsWith("\r"))
                {
                    tmp_str = tmp_str.Substring(0, tmp_str.Length - 1);
                    break;
                }
            }
            int src_len = tmp_str.Length;
            // Compares src with the chosen prefix over the prefix length. When they differ, the
            // last character of the prefix is dropped before the ellipsis is added; otherwise the
            // prefix is kept whole.
            int compare_result = String.Compare(src, 0, tmp_str, 0, src_len);

            if( 0 != compare_result )
            {
                dest = tmp_str.Remove(src_len - 1, 1);
                dest += "...";
            }
            else
            {
                dest = tmp_str;
                dest += "...";
            }
        }

        public static double GetStringWidth(string text)
        {
            // Uses the static fontSize from the latest Perfect call, so a direct call made before
            // any Perfect call measures with size 0.
            TextBlock tb = new TextBlock();
            tb.Text = text;
            tb.FontSize = fontSize;
            return tb.ActualWidth;
        }

        public static string PerfectExt(string text, int font_size, int max_width, int line_number)
        {
        	// Null text gives an empty string and leaves isExceedLimit as the previous call set
        	// it.
        	if (text == null)
        	{
        		return "";
        	}
            string dest = string.Empty;
            // Widths here are in units of the font size. max_width / font_size is integer
            // division, so 200 / 24 gives lineLength 8, not 8.33. A max_width below font_size
            // gives 0, and a later '\n' then divides by zero.
            double lineLength = max_width / font_size;
            // The total budget over all lines is computed in double, less 0.7: width 200, size 20
            // and 2 lines give 400 / 20 - 0.7 = 19.3.
            double maxLength = ((double)(max_width * line_number)) / font_size - 0.7;
            double tmp_len = 0.0d; //  单挑这句字符串的长度

            byte[] str_array = Encoding.Unicode.GetBytes(text);
            char[] tmp_array = Encoding.Unicode.GetChars(str_array);

            isExceedLimit = false;

            for (int i = 0; i < tmp_array.Length; ++i)
            {
                //  是中文字符，一个中文字符等于两个英文字符
                if (tmp_array[i] > 256)
                {
                    // Characters above 256 count as one full unit; all others use the factors
                    // below.
                    tmp_len += 1.0;
                }
                else
                {
                    // The order of case labels does not matter in C#, so 'w' and 'm', which come
                    // after default, still get their own factors. The labels that share default
                    // ('X', 'Y', 'Z', '`', '|') take its ranges, so X to Z count 0.66, and '`' and
                    // '|' count 1.0.
                    switch (tmp_array[i])
                    {
                        case '\n':   //  换行字符，识别换行字符，识别之后内存加一行
                            {
                                // A line break rounds up to the start of the next line: with
                                // lineLength 8 and tmp_len 5.3, 5/8 is 0, so tmp_len becomes 8.
                                int tmp_num = (int)tmp_len / (int)lineLength;
                                tmp_num = tmp_num + 1;
                                tmp_len = tmp_num * lineLength;
                                break;
                            }
                        case ',':
                        case ':':
                        case ';':
                            {
                                tmp_len += 0.2167;
                                break;
                            }
                        case '.':
                            {
                                tmp_len += 0.2167;
                                break;
                            }
                        case '\'':
                            {
                                tmp_len += 0.230;
                                break;
                            }
                        case 'i':
                            {
                                tmp_len += 0.2423;
                                break;
                            }
                        case 'I':
                            {
                                tmp_len += 0.2660;
                                break;
                            }
                        case ' ':
                            {
                                tmp_len += 0.2740;
                                break;
                            }
                        case '!':
                            {
                                tmp_len += 0.2843;
                                break;
                            }
                        case '(':
                        case ')':
                        case '[':
                        case ']':
                        case '{':
                        case '}':
                            {
                                tmp_len += 0.3017;
                                break;
                            }
                        case '\\':
                            {
                                tmp_len += 0.379;
                                break;
                            }
                        case '/':
                        case '1':
                            {
                                tmp_len += 0.3897;
                                break;
                            }
                        case '-':
                            {
                                tmp_len += 0.4000;
                                break;
                            }
                        case '_':
                            {
                                tmp_len += 0.4150;
                                break;
                            }
                        case '*':
                            {
                                tmp_len += 0.4170;
                                break;
                            }
                        case 'a':
                            {
                                tmp_len += 0.5087;
                                break;
                            }
                        case '$':
                            {
                                tmp_len += 0.5390;
                                break;
                            }
                        case '#':
                            {
                                tmp_len += 0.5907;
                                break;
                            }
                        case '+':
                        case '<':
                        case '=':
                        case '>':
                        case '^':
                            {
                                tmp_len += 0.6840;
                                break;
                            }
                        case '&':
                            {
                                tmp_len += 0.7060;
                                break;
                            }
                        case 'M':
                            {
                                tmp_len += 0.8980;
                                break;
                            }
                        case 'W':
                            {
                                tmp_len += 0.9340;
                                break;
                            }
                        case '`':
                        case 'X':
                        case 'Y':
                        case 'Z':
                        case '|':
                        default:
                            {
                                // Remaining characters, including '\r', tabs and codes 128 to 256,
                                // fall through to these ranges; anything that is not a digit or an
                                // ASCII letter counts 1.0.
                                if (tmp_array[i] >= '0' && tmp_array[i] <= '9')
                                {
                                    tmp_len += 0.539;
                                }
                                else if (tmp_array[i] >= 'a' && tmp_array[i] <= 'z')
                                {
                                    tmp_len += 0.5660;
                                }
                                else if (tmp_array[i] >= 'A' && tmp_array[i] <= 'Z')
                                {
                                    tmp_len += 0.6600;
                                }
                                else
                                {
                                    tmp_len += 1.0;
                                }

                                break;
                            }
                        case 'w':
                            {
                                tmp_len += 0.7227;
                                break;
                            }
                        case 'm':
                            {
                                tmp_len += 0.8613;
                                break;
                            }

                    }
                }

                // The character that reaches the budget is not copied. With a budget of 19.3, text
                // totalling 19.0 before a 0.566 letter reaches 19.566 and drops that letter.
                if (maxLength <= tmp_len)
                {
                    // 超出长度限制，并且这一个字符不是换行符
                    if (tmp_len > 1.0)
                    {
                        // No ellipsis is added when the total is still 1.0 or less, at the first
                        // character, or right after '\n' or '\r'.
                        if (i > 0 && (tmp_array[i - 1] != '\n') && tmp_array[i - 1] != '\r')
                        {
                            dest = dest + "...";
                        }
                    }
                    isExceedLimit = true;
                    break;
                }
                else
                {
                    // Characters within the budget, line breaks included, are copied one at a
                    // time.
                    dest = dest + tmp_array[i];
                }
            }


            return dest;
        }

        public static Boolean IsExceedLimit()
        {
           // Meaningful only after a PerfectExt call on non-null text; before any such call it is
           // false.
           return isExceedLimit;
        }
    }
}
