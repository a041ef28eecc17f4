using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galtenex.Common;

namespace Galtenex.Data.AppLinkage
{
    /// <summary>
    /// An application that may hand its data to RALTENIA Up (014 AppDataReceiveSettings.EnabledApplicationCodes).
    /// </summary>
    public class LinkageAppDefinition
    {
        public string ApplicationCode { get; }
        private readonly string _name;

        public LinkageAppDefinition(string applicationCode, string name)
        {
            ApplicationCode = applicationCode;
            _name = name;
        }

        public string GetApplicationName() => _name;

        public string GetIconPath() => Path.Combine(PathDefine.Images, "AppLinkage_" + ApplicationCode + ".png");
    }

    /// <summary>
    /// The known applications: 3101 is the default one of AppDataReceiveSettings.
    /// </summary>
    public static class LinkageAppDefinitions
    {
        public static readonly List<LinkageAppDefinition> All = new List<LinkageAppDefinition> { new LinkageAppDefinition("3101", "3101") };

        public static List<string> GetAllApplicationCodes() => All.Select(a => a.ApplicationCode).ToList();
    }
}
