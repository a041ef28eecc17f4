/*
 * Defines the shape of each product's JSON file: one root object with CommonInfo, ProductInfo and
 * PathInfo sections, whose property names Newtonsoft.Json uses as the JSON keys.
 */
using System;

namespace WelsaTia
{
    public class JSONDataSettings
    {
        // Structure of JSON data
        public class ProductConfig
        {
            /// <summary>
            /// A section missing from a stored file deserializes as null.
            /// </summary>
            public CommonInfo CommonInfo { get; set; }
            public ProductInfo ProductInfo { get; set; }
            public PathInfo PathInfo { get; set; }
        }
        public class CommonInfo
        {
            public string CreateDate { get; set; }
            public string UpdateDate { get; set; }
        }
        public class ProductInfo
        {
            public string Name { get; set; }
            public string Code { get; set; }
            public string Version { get; set; }
        }
        public class PathInfo
        {
            public string InstallFolder { get; set; }
            public string UnInstallFolder { get; set; }
            public string LaunchFile { get; set; }
            /// <summary>
            /// The three license fields are written as null unless the license flag -l was given.
            /// </summary>
            public string LicenseFile { get; set; }
            public string LicenseFolder { get; set; }
            public string LicenseSubFolder { get; set; }
        }
    }
}
