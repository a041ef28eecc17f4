/*
 * Writes one print job as a CSV with a single row. GenerateHeaders and GenerateRow build their
 * columns in the same order and apply the same two conditions: the height-and-volume check and the
 * non-empty colour-name filter. That keeps header and row the same length, so a change to one
 * needs the same change in the other. When IUP job data is supplied, the file name and the
 * sequence columns come from it and from the job step given to the constructor. Otherwise the name
 * uses the JobID suffix and a timestamp, and both sequence columns are 1.
 */
using prtDBDataCreator;
using prtDefinitionMgr;
using Galtenex.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace prtExtJobProcessor
{
    /// <summary>
    /// Exports a single print job to a CSV file (one row per job, with filename-suffix).
    /// </summary>
    public class PrintJobCsvExporter : ICsvExporter
    {
        private readonly string _serialNo;
        private readonly int _jobcnt;
        private readonly int _jobstep;
        private readonly IUP_JobData _iupJobData;
        private readonly JsonJobData _printJobData;

        /// <summary>
        /// インスタンスを初期化
        /// </summary>
        /// <param name="serialNo"></param>
        /// <param name="printJobData"></param>
        public PrintJobCsvExporter(string serialNo,int jobCnt, IUP_JobData iupJobData, JsonJobData printJobData)
        {
            _serialNo = serialNo;
            // The constructor's jobCnt is the current step; it is printed as JobSequence and
            // zero-padded in the file name.
            _jobstep = jobCnt; 
            _iupJobData = iupJobData;
            _printJobData = printJobData;
        }

        /// <summary>
        /// 印刷ジョブの情報からCSVファイルへの作成処理を行う
        /// </summary>
        /// <param name="outputDir"></param>
        public void CreateCsv(string outputDir)
        {
            try
            {
                // 出力先ディレクトリの作成
                CreateDirectory(outputDir);

                // 出力ファイル名の生成
                string csvFileName = null; // JobData_{0}_{1:D3}.csv
                if (_iupJobData != null)
                {
                    // The step is padded to three digits, so step 7 of job ABC gives
                    // JobData_ABC_007.csv.
                    csvFileName = string.Format("JobData_{0}_{1:D3}.csv", _iupJobData.Para.JobId, _jobstep);
                }
                else
                {
                    // Keeps everything after the first hyphen, so JobID A-B-C becomes B-C; a JobID
                    // without a hyphen is used whole.
                    string jobIdSuffix = _printJobData.JobID.Contains("-")
                      ? _printJobData.JobID.Substring(_printJobData.JobID.IndexOf('-') + 1)
                      : _printJobData.JobID;
                    string timestamp = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                    csvFileName = "JobData_" + jobIdSuffix + "_" + timestamp + ".csv";
                }
                string csvfilepath = Path.Combine(outputDir, csvFileName);

                string[] headers = GenerateHeaders();
                List<string[]> rows = GenerateRow();

                // CSV ファイルパスのログ出力
                Log.InfoLog("Destination CSV file path: " + csvfilepath);

                // CSV ファイルの作成
                CSVCreator.CreateCSV(csvfilepath, headers, rows);
            }
            catch (Exception ex)
            {
                Log.InfoLog("Error during CSV generation for print job: " + ex.Message);
            }
        }

        public string[] GenerateHeaders()
        {
            // ヘッダーの生成
            List<string> headersList = new List<string>()
            {
              "SerialNumber", "JobID", "Result", "StartTime", "EndTime",
              "JobName", "PrintingTime[sec]", "Width[mm]", "Length[mm]"
            };

            // Height, area and volume columns appear only when height or volume is non-zero;
            // otherwise only area follows length.
            if (ShouldIncludeHeightVolumeHeaders())
            {
                headersList.Add("Height[mm]");
                headersList.Add("PrintArea[m2]");
                headersList.Add("PrintVolume[m3]");
            }
            else
            {
                headersList.Add("PrintArea[m2]");
            }

            // Colours whose name lookup is empty get no column, and GenerateRow drops the same
            // entries so each value stays under its header.
            headersList.AddRange(_printJobData.InkUsageInfo.InkUsage
              .Select(ink => ColorDefinition.Instance.GetColorName(ink.ColorCode))
              .Where(name => !string.IsNullOrEmpty(name))
              .Select(name => name + "[ml]")
            );
            // "JobSequence", "TotalJobSequence" を追加
            headersList.AddRange(new[] { "JobSequence", "TotalJobSequence" });

            // 最終的にstring[]を返却
            return headersList.ToArray();
        }

        public List<string[]> GenerateRow()
        {
            // 一行分のCSVを生成して、多重リスト(string[]のリスト)にして返却するメソッド
            List<string> dataRowList = new List<string>()
            {
              _serialNo, _printJobData.JobID, GetResultName(), _printJobData.PrintStartTime,
              _printJobData.PrintEndTime, _printJobData.JobName, _printJobData.PrintingTime,
              _printJobData.PrintSize.Width, _printJobData.PrintSize.Length
            };

            if (ShouldIncludeHeightVolumeHeaders())
            {
                dataRowList.Add(_printJobData.PrintSize.Height);
                dataRowList.Add(_printJobData.PrintSize.GetPrintArea());
                dataRowList.Add(_printJobData.PrintSize.GetPrintVolume());
            }
            else
            {
                dataRowList.Add(_printJobData.PrintSize.GetPrintArea());
            }

            // インキ使用量データを CSV に追加
            // 空の名称は除外
            dataRowList.AddRange(_printJobData.InkUsageInfo.InkUsage
              .Where(ink => !string.IsNullOrEmpty(ColorDefinition.Instance.GetColorName(ink.ColorCode))) // 空名称除外
              .Select(ink => ink.Usage));

            // 現在のジョブ回数
            string jobStep = _iupJobData != null ? _jobstep.ToString() : "1";
            // 総ジョブ回数
            string totalJobStep = _iupJobData != null ? _iupJobData.Para.JobCount.ToString() : "1";
            // Without IUP job data, a job counts as step 1 of 1.
            dataRowList.AddRange(new string[] { jobStep, totalJobStep });

            // 最終的なCSV用データを多重リスト(string[]のリスト)にして返却
            List<string[]> csvDataRows = new List<string[]>()
            {
              dataRowList.ToArray()
            };

            return csvDataRows;
        }

        private static void CreateDirectory(string folderPath)
        {
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
        }

        public string GetResultName()
        {
            // Accepts a member name or numeric text and prints the member's name; text that parses
            // as neither prints a hyphen.
            if (Enum.TryParse<PrintResult>(_printJobData.Result, out PrintResult resultEnum))
            {
                return Enum.GetName(typeof(PrintResult), resultEnum);
            }
            return "-";
        }

        private bool ShouldIncludeHeightVolumeHeaders()
        {
            // Height is tested directly and volume through GetPrintVolume, so the extra columns
            // appear if either one is non-zero.
            return !IsZeroOrEmpty(_printJobData.PrintSize.Height) ||
                    !IsZeroOrEmpty(_printJobData.PrintSize.GetPrintVolume());
        }

        private static bool IsZeroOrEmpty(string value)
        {
            // Blank text counts as zero. Otherwise the text must parse as an invariant-culture
            // number equal to zero: 0 and 0.0 count as zero and 12.5 does not. Text that fails to
            // parse, such as abc, counts as non-zero and so turns the extra columns on.
            if (string.IsNullOrWhiteSpace(value))
            {
                return true;
            }

            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double numericValue)
                && numericValue == 0d;
        }
    }
}
