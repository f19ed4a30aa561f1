/*
 * Static helpers: opening a link through the shell and normalising the whitespace in article text.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using AlneVio;
using Selnovio.Global4;
using Selnovio.Dal5;

namespace AlneVio.Library
{
    public class SystemExtend
    {
        public static void openLink(string url)
        {
            Process.Start(url);
        }

        public static string FormatArticle(string s)
        {
            // Drops spaces and ideographic spaces after a CJK ideograph, so "中 文" becomes "中文",
            // and removes whitespace after line feeds, which strips indentation and blank lines;
            // the later steps remove whitespace before line ends.
            s = Regex.Replace(Regex.Replace(s, "([\\u4e00-\\u9fa5])[ \u3000]+", "$1"), "\\n\\s+", "\n").Trim();
            s = Regex.Replace(s, "\\s+\\r", "\r");
            s = Regex.Replace(s, "[^\\S\\r]+\\n", "\n");
            s = Regex.Replace(s, "\\s+\\r\\n", "\r\n");

            return s;
        }
    }
}
