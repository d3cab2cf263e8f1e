using System;
using System.Text;

namespace prireVik
{
  /// <summary>
  /// Взимане на серийна информация за устройство, драйв и подобни за опространяване на панел-софтура
  /// </summary>
  static class VolumeSerial
  {
    /// <param name="drive">A-Z, !NOT! lower case!</param>
    public static string GetForDriveAsHexStr(char drive)
    {
      var value = GetForDrive(drive);
      var retval = new StringBuilder();
      // The serial is shown as two 16-bit halves. For example, 0x1A2B3C4D gives "1A2B - 3C4D".
      retval.AppendFormat("{0:X4}", value >> 16);
      retval.Append(" - ");
      retval.AppendFormat("{0:X4}", value & 0xFFFF);
      return retval.ToString();
    }
    public static uint GetForDrive(char drive)
    {
      // This builds a root path such as "C:\", the form GetVolumeInformation takes.
      var root = drive.ToString() + @":\";
      uint serialNum = 0;
      uint maximumComponentLength = 0;
      var vsn = new StringBuilder(256);
      uint flags = 0;
      var fileSysName = new StringBuilder(256);
      
      var succeeded = NativeMethods.GetVolumeInformation(root, vsn, (uint)vsn.Capacity, ref serialNum, ref maximumComponentLength, ref flags, fileSysName, (uint)fileSysName.Capacity);
      // A zero return means failure, and it throws rather than returning a zero serial.
      if (succeeded == 0) throw new Exception("Error getting volume information for " + root);
      return serialNum;
    }
  } // class
} // namespace
