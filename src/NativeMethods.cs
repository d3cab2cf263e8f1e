/*
 * Declares the kernel32 GetVolumeInformation call with Unicode strings. The caller supplies
 * StringBuilder buffers with their sizes and receives the numbers through ref. SetLastError lets
 * Marshal.GetLastWin32Error report why a call returned 0.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace prireVik
{
  static class NativeMethods
  {
    /// <returns>0 при грешка</returns>
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern int GetVolumeInformation(string rootPathName, StringBuilder volumeNameBuffer, uint volumeNameSize,
      ref uint volumeSerialNumber, ref uint maximumComponentLength, ref uint fileSystemFlags,
      StringBuilder fileSystemNameBuffer, uint fileSystemNameSize);
  }
}
