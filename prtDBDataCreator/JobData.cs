using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace prtDBDataCreator
{
    /// <summary>
    /// One print job as a printer reports it (RALTENIA_upload_job of STS_job, and the job CSV).
    /// </summary>
    [JsonObject]
    public class JsonJobData
    {
        public string JobID { get; set; } = string.Empty;
        public string Result { get; set; } = string.Empty;
        public string PrintStartTime { get; set; } = string.Empty;
        public string PrintEndTime { get; set; } = string.Empty;
        public string JobName { get; set; } = string.Empty;
        /// <summary>Seconds</summary>
        public string PrintingTime { get; set; } = string.Empty;
        public JsonPrintSize PrintSize { get; set; } = new JsonPrintSize();
        public JsonInkUsageInfo InkUsageInfo { get; set; } = new JsonInkUsageInfo();
    }

    /// <summary>
    /// Printed size in millimetres.
    /// </summary>
    [JsonObject]
    public class JsonPrintSize
    {
        public string Width { get; set; } = string.Empty;
        public string Length { get; set; } = string.Empty;
        public string Height { get; set; } = string.Empty;

        /// <summary>Width x Length in m2; empty when either is not a number.</summary>
        public string GetPrintArea()
        {
            return TryArea(out double area) ? Format(area) : string.Empty;
        }

        /// <summary>Width x Length x Height in m3; empty when one of them is not a number.</summary>
        public string GetPrintVolume()
        {
            return TryArea(out double area) && TryParse(Height, out double height) ? Format(area * height / 1000.0) : string.Empty;
        }

        private bool TryArea(out double area)
        {
            area = 0;
            if (!TryParse(Width, out double width) || !TryParse(Length, out double length))
            {
                return false;
            }
            area = width * length / 1000000.0;
            return true;
        }

        private static bool TryParse(string value, out double number)
        {
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }

        private static string Format(double value)
        {
            return value.ToString("0.######", CultureInfo.InvariantCulture);
        }
    }

    [JsonObject]
    public class JsonInkUsageInfo
    {
        public List<JsonInkUsage> InkUsage { get; set; } = new List<JsonInkUsage>();
    }

    /// <summary>
    /// Ink used by a job: colour code and millilitres.
    /// </summary>
    [JsonObject]
    public class JsonInkUsage
    {
        public string ColorCode { get; set; } = string.Empty;
        public string Usage { get; set; } = string.Empty;
    }

    /// <summary>
    /// One printer's totals of a day.
    /// </summary>
    [JsonObject]
    public class DailyAggregateData
    {
        public PrintAggregate PrintAggregateData { get; set; } = new PrintAggregate();
        public InkAggregate InkAggregateData { get; set; } = new InkAggregate();

        [JsonObject]
        public class PrintAggregate
        {
            /// <summary>m2</summary>
            public double PrintArea { get; set; }
            /// <summary>mm</summary>
            public double PrintLength { get; set; }
            /// <summary>mm</summary>
            public double PrintHeight { get; set; }
            /// <summary>m3</summary>
            public double PrintVolume { get; set; }
        }

        [JsonObject]
        public class InkAggregate
        {
            /// <summary>Millilitres by colour code.</summary>
            public Dictionary<string, double> Usages { get; set; } = new Dictionary<string, double>();

            /// <summary>Usage per colour, in colour code order.</summary>
            public IEnumerable<(string ColorCode, double Usage)> GetInkUsages()
            {
                return (Usages ?? new Dictionary<string, double>()).OrderBy(u => u.Key).Select(u => (u.Key, u.Value));
            }
        }
    }
}
