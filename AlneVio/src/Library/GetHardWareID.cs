/*
 * Builds a machine key from the 32-character lowercase hex MD5 of the machine name, processor
 * count and 64-bit flag, joined as text.
 */
using System;
using Selnovio.Global4;

namespace AlneVio.Library
{
    /// <summary>
    /// 本机标识：机器名、处理器数和系统位数的MD5
    /// </summary>
    public class GetHardWareID
    {
        public static string regencrypt()
        {
            return Encrypt.Md532(Environment.MachineName + Environment.ProcessorCount + Environment.Is64BitOperatingSystem);
        }
    }
}
