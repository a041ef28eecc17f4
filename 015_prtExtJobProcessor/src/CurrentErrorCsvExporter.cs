/*
 * Turns per-serial-number error histories into a CSV of current errors. GenerateRow walks each
 * history entry, parses its time and shifts it by that serial's hour difference. It keeps entries
 * whose error definition has Notify set and whose shifted time lies between the threshold and now.
 * GenerateHeaders supplies the four matching column names. CreateCsv writes the file only when at
 * least one row survives, and logs failures rather than throwing them.
 */
using prtDBDataCreator;
using prtDefinitionMgr;
using Galtenex.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace prtExtJobProcessor
{
  public class CurrentErrorCsvExporter : ICsvExporter
  {
    /// <summary>
    /// Keyed by serial number; each value pairs the error history with an hour offset that is
    /// applied to every entry of that serial.
    /// </summary>
    private readonly Dictionary<string, (JsonErrorHistoryInfo hist, int hourDiff)> _currentErrorData;
    private readonly string _languageCode;
    private DateTime _threshold;
    public CurrentErrorCsvExporter(Dictionary<string, (JsonErrorHistoryInfo hist, int hourDiff)> currentErrorData, DateTime threshold)
    {
      _currentErrorData = currentErrorData;
      // Captured once, so the message language follows the UI culture at construction time; only
      // ja selects Japanese, and any other language gets English.
      _languageCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
      _threshold = threshold; // 発生日時はこの日
    }

    public void CreateCsv(string outputDir)
    {
      try
      {
        // 出力先ディレクトリの作成
        CreateDirectory(outputDir);

        // 出力ファイル名の生成
        string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
        // The timestamp in the name has one-second precision, so names differ between runs that
        // are at least a second apart.
        string csvFileName = $"CurrentErrorData_{timestamp}.csv";
        string csvfilepath = Path.Combine(outputDir, csvFileName);

        // ヘッダー取得
        string[] headers = GenerateHeaders();

        // 一行分のデータ配列取得
        List<string[]> rows = GenerateRow();

        // データが無い場合はスキップ
        if (rows.Count == 0)
        {
          Log.InfoLog("No error data to export.");
          return;
        }

        // CSV ファイルパスのログ出力
        Log.InfoLog("Destination CSV file path: " + csvfilepath);

        // CSV ファイルの作成
        CSVCreator.CreateCSV(csvfilepath, headers, rows);
      }
      catch (Exception ex)
      {
        Log.InfoLog("Error during CSV generation for current error: " + ex.Message);
      }
    }

    public string[] GenerateHeaders()
    {
      //SerialNumber, ErrorCode, ErrorDetail, DateTime
      return new string[]
      {
        "SerialNumber", "ErrorCode", "ErrorDetail", "DateTime"
      };
    }

    public List<string[]> GenerateRow()
    {
      var list = new List<string[]>();
      // Read once so that every entry is compared with the same upper bound.
      var now = DateTime.Now; // 現在時刻

      foreach (var kvp in _currentErrorData)
      {
        string serialNo = kvp.Key;
        JsonErrorHistoryInfo errorInfo = kvp.Value.hist;
        int hourDiff = kvp.Value.hourDiff;
        foreach (var history in errorInfo.ErrorHistories)
        {
          // ErrorDate は "yyyyMMdd'T'HHmmsszzzz" 形式の文字列と想定
          if (!DateTime.TryParseExact(
            history.ErrorDate,
            "yyyyMMdd'T'HHmmsszzzz",
            null,
            DateTimeStyles.None,
            out DateTime occurredDateTime))
          {
            continue;
          }

          // hourDiff is in hours while OffsetDate takes seconds, so an offset of 9 hours passes
          // 32400.
          DateTime corrected = DateTimeUtility.OffsetDate(occurredDateTime, hourDiff * 3600);

          // CurrentError は notify==true かつ 発生日時が閾値から現在までのものをエクスポート対象とする
          ErrorDetail ed = ErrorDefinition.Instance.GetErrorDetail(history.ErrorCode);
          if (!ed.Notify)
            continue;
          // Both bounds are inclusive: an entry exactly at the threshold or exactly at now is
          // kept.
          if (_threshold > corrected)
            continue;
          if (corrected > now)
            continue;

          var messageList = _languageCode == "ja" ? ed.MessageShort.Japanese : ed.MessageShort.English;
          list.Add(new string[]
          {
            serialNo,
            history.ErrorCode, // code
            messageList, // text
            corrected.ToString("yyyyMMdd'T'HHmmsszzzz") // datetime
          });
        }
      }

      return list;
    }

    private static void CreateDirectory(string folderPath)
    {
      if (!Directory.Exists(folderPath))
      {
        Directory.CreateDirectory(folderPath);
      }
    }
  }
}
