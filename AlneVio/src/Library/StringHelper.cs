/*
 * Declares a class with no members besides a parameterless constructor.
 */
using Selnovio.Global4;
using System.Security.Cryptography;
using System.Net.Sockets;

namespace AlneVio.Library
{
    public class StringHelper
    {
        public StringHelper()
        {
        }
    }
}
