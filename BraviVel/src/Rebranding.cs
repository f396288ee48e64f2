using System;
using System.Configuration;

namespace BraviVel
{
    /// <summary>
    /// Read once from the appSettings of the program's config file; without a Manufacturer the
    /// program is not rebranded.
    /// </summary>
    public static class Rebranding
    {
        public static readonly string Manufacturer = ConfigurationManager.AppSettings["Manufacturer"];
        public static readonly string DriveName = ConfigurationManager.AppSettings["DriveName"];
        public static readonly bool IsRebranded = !String.IsNullOrEmpty(Manufacturer);
    }
}
