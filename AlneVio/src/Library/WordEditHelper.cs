/*
 * Declares a class with only an empty parameterless constructor, so creating one does nothing.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Selnovio.Global4;
using Selnovio.Dal5;

namespace AlneVio.Library
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    public class WordEditHelper
    {
        public WordEditHelper()
        {
        }
    }
}
