/*
 * Reads the file version attribute of the assembly containing this code, not the caller's, and
 * formats it as a display string with major, minor and build, or as a major.minor compatibility
 * string.
 */
using System.Linq;
using System.Reflection;

namespace TaCommon.Properties
{
    public static class Versions
    {
        public static string GetVersion()
        {
            var asmFileVer = GetVersionAttr();
            // A missing attribute yields "<unknown>" here, whereas GetCompatibleVersion throws
            // instead.
            if (asmFileVer == null)
                return "<unknown>";

            var ver = new System.Version(asmFileVer.Version);
            return $"{ver.Major}.{ver.Minor} Build:{ver.Build}";
        }

        public static string GetCompatibleVersion() 
        {
            var ver = GetVersionAttr();
            if (ver == null)
                throw new System.ApplicationException("RalnevioVersion.Versions.GetCompatibleVersion: AssemblyFileVersionAttribute is empty!");

            var fileVer = new System.Version(ver.Version);
            return $"{fileVer.Major}.{fileVer.Minor}";
        }

        private static AssemblyFileVersionAttribute GetVersionAttr()
        {
            return (AssemblyFileVersionAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute)).FirstOrDefault();
        }
    }
}
