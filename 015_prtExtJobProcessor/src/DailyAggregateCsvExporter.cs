/*
 * Builds a one-row CSV of a device's daily totals: serial number, print area, print length, an
 * optional height and volume pair, then one ink-usage column per named colour. GenerateHeaders and
 * GenerateRow apply the same conditions in the same order, so each value lines up under its
 * header. CreateCsv ties them together, writes the file through CSVCreator, and logs failures
 * instead of throwing.
 */
using prtDBDataCreator;
using prtDefinitionMgr;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galtenex.Common;

namespace prtExtJobProcessor
{
    public class DailyAggregateCsvExporter : ICsvExporter
    {
        private readonly string _serialNo;
        private readonly DateTime _aggregateDate;
        private readonly DailyAggregateData _dailyAggregateData;

        /// <summary>
        /// Nothing is validated here. A null dailyAggregateData only fails later, inside
        /// CreateCsv's catch.
        /// </summary>
        public DailyAggregateCsvExporter(string serialNo, DailyAggregateData dailyAggregateData, DateTime aggregateDate)
        {
            _serialNo = serialNo;
            _aggregateDate = aggregateDate;	
            _dailyAggregateData = dailyAggregateData;
        }

        public void CreateCsv(string outputDir)
        {
            try
            {
                EnsureDirectoryExists(outputDir);
                // The date part is formatted as eight digits (yyyyMMdd), so there is one file name
                // per serial number per day, and a rerun for the same day replaces the earlier
                // file.
                string fileName = $"DailyAggregateData_{_serialNo}_{_aggregateDate:yyyyMMdd}.csv";
                string filePath = Path.Combine(outputDir, fileName);

                // Generate data
                string[] headers = GenerateHeaders();
                var rows = GenerateRow();

                // No printing value currently does not need to export csv file.
                if (rows.Count == 0)
                {
                    Log.InfoLog("No aggregate data to export.");
                    return;
                }

                // Export CSV
                CSVCreator.CreateCSV(filePath, headers, rows);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not its stack trace.
                Log.InfoLog("Error during CSV generation for daily aggregate data: " + ex.Message);
            }
        }

        /// <summary>
        /// Column order: SerialNumber, PrintArea, PrintLength, then Height and PrintVolume (added
        /// as a pair), then ink columns. Any change here must be mirrored in GenerateRow.
        /// </summary>
        public string[] GenerateHeaders()
        {
            var headers = new List<string> { "SerialNumber", "PrintArea[m2]", "PrintLength[m]" };
            if (HasValidHeightAndVolume())
            {
                headers.Add("Height[mm]");
                headers.Add("PrintVolume[m3]");
            }

            var inkAggregate = _dailyAggregateData.InkAggregateData;
            // Ink codes that map to no colour name are dropped. Each remaining name gets an "[ml]"
            // suffix, for example "Cyan[ml]".
            headers.AddRange(
                inkAggregate
                    .GetInkUsages()
                    .Select(x => ColorDefinition.Instance.GetColorName(x.ColorCode))
                    .Where(name => !string.IsNullOrEmpty(name))
                    .Select(name => $"{name}[ml]")
            );

            return headers.ToArray();
        }

        /// <summary>
        /// Always returns exactly one row, with values in the same order as GenerateHeaders.
        /// </summary>
        public List<string[]> GenerateRow()
        {
            var aggregate = _dailyAggregateData.PrintAggregateData;
            var ink = _dailyAggregateData.InkAggregateData;

            // Values are written with three decimals. PrintLength is divided by 1000 for the
            // PrintLength[m] column; for example, 12345 becomes "12.345".
            var row = new List<string>
            {
                _serialNo,
                aggregate.PrintArea.ToString("F3"),
                (aggregate.PrintLength/1000.0).ToString("F3")
            };
            // Uses the same check as the headers, so both extra columns appear in both places or
            // in neither.
            if (HasValidHeightAndVolume())
            {
                row.Add(aggregate.PrintHeight.ToString("F3"));
                row.Add(aggregate.PrintVolume.ToString("F3"));
            }
            // Uses the same colour-name filter as GenerateHeaders, so the ink values keep the
            // header's column positions.
            row.AddRange(
                ink.GetInkUsages()
                    .Where(item => !string.IsNullOrEmpty(ColorDefinition.Instance.GetColorName(item.ColorCode)))
                    .Select(item => item.Usage.ToString("F3"))
            );
            List<string[]> rows = new List<string[]> { row.ToArray() };

            return rows;
        }

        private bool HasValidHeightAndVolume()
        {
            var aggregate = _dailyAggregateData.PrintAggregateData;
            // Both columns are included if either value is non-zero, even when the other one is
            // zero.
            return !IsApproximatelyZero(aggregate.PrintHeight) || !IsApproximatelyZero(aggregate.PrintVolume);
        }

        /// <summary>
        /// Only an exact zero passes, because double.Epsilon is the smallest positive double.
        /// </summary>
        private static bool IsApproximatelyZero(double value) => Math.Abs(value) < double.Epsilon;

        /// <summary>
        /// CreateDirectory also creates any missing parent directories.
        /// </summary>
        private static void EnsureDirectoryExists(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
    }
}
