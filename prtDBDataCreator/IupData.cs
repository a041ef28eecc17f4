using System;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace prtDBDataCreator
{
    /// <summary>
    /// HEADER of the files other applications drop for RALTENIA Up (IUP_JOBDATA, IUP_APPDATA).
    /// </summary>
    [JsonObject]
    public class IUP_Header
    {
        [JsonProperty("Id", Order = 0)]
        public string Id { get; set; }

        [JsonProperty("Cmd", Order = 1)]
        public string Command { get; set; }

        [JsonProperty("Seq", Order = 2)]
        public string Sequence { get; set; }

        [JsonProperty("Res", Order = 3)]
        public string Response { get; set; }
    }

    /// <summary>
    /// A file of HEADER and PARA.
    /// </summary>
    [JsonObject]
    public class IUP_Data<T>
    {
        [JsonProperty("HEADER", Order = 0)]
        public IUP_Header Header { get; set; }

        [JsonProperty("PARA", Order = 1)]
        public T Para { get; set; }
    }

    /// <summary>A job file ("Cmd":"IUP_JOBDATA")</summary>
    public class IUP_JobData : IUP_Data<JobParameters>
    {
    }

    [JsonObject]
    public class JobParameters
    {
        public string JobId { get; set; }
        public string ApplicationCode { get; set; }
        public int ProductCount { get; set; }
        public int JobCount { get; set; }
        public DateTimeOffset StartDateTime { get; set; }
        public double MediaThickness { get; set; }
        public int ProductClass { get; set; }
        public string ProductName { get; set; }
    }

    /// <summary>An application data file ("Id":"AP","Cmd":"IUP_APPDATA")</summary>
    public class IUP_AppData : IUP_Data<AppDataParameters>
    {
    }

    [JsonObject]
    public class AppDataParameters
    {
        public string ApplicationCode { get; set; }
        public string DataKind { get; set; }
        /// <summary>Time of the data, as date and time with offset.</summary>
        public string AtData { get; set; }
        public JToken AppData { get; set; }
    }

    /// <summary>
    /// The signature in an application data file's name.
    /// </summary>
    public static class AppDataSignatureUtility
    {
        /// <summary>First 8 bytes of the SHA-256 of the content, as 16 lower-case hex digits.</summary>
        public static string CalculateSignature(byte[] content)
        {
            using (var sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(content), 0, 8).Replace("-", "").ToLowerInvariant();
            }
        }
    }

    public static class JsonDataFile
    {
        /// <summary>Deep copy through JSON; null gives null.</summary>
        public static T JsonSerializerClone<T>(T source) where T : class
        {
            return source == null ? null : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
        }
    }
}
