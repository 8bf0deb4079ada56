using System;
using System.IO;
using System.Reflection;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Information about the HelperLib assembly.
    /// </summary>
    public class DPAssemblyInfo
    {
        private static DPAssemblyInfo _obj = null;

        public static DPAssemblyInfo GetObj()
        {
            if (_obj == null)
            {
                _obj = new DPAssemblyInfo();
            }
            return _obj;
        }

        /// <summary>
        /// An automatic version (1.0.*) counts its build in days from 2000-01-01 and its revision
        /// in two-second steps from midnight. Without one, or when forceFileDate is set, the date
        /// of the assembly file is taken.
        /// </summary>
        public DateTime AssemblyBuildDate(bool forceFileDate)
        {
            Assembly asb = Assembly.GetExecutingAssembly();
            Version version = asb.GetName().Version;
            if (forceFileDate || version.Build <= 0)
            {
                return File.GetLastWriteTime(asb.Location);
            }
            return new DateTime(2000, 1, 1).AddDays(version.Build).AddSeconds(version.Revision * 2);
        }
    }
}
