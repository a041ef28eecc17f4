/*
 * Writes timestamped text lines to one log file per day of the month, named dir/base_DD.log.
 * DailyLog owns the StreamWriter: the constructor records today's day, LoadFile must run before
 * any OutputLog, and each OutputLog first calls Rotate, which closes and reopens the file when the
 * day number changes. The static Log class holds a single DailyLog behind one lock. Open must be
 * called first; the level wrappers format a line and pass it through Output, and they catch every
 * exception, so writing before Open or after Close silently does nothing.
 */
using System;
using System.IO;

namespace prtPHCommandCreator.Common
{
    /// <summary>
    /// 日毎にログファイルを切り替えるログ制御クラス
    /// </summary>
    public class DailyLog : IDisposable
    {
        #region プロパティ

        /// <summary>
        /// 現在オープン中のログファイルのパス
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
        }

        /// <summary>
        /// オープン中のログファイルの日
        /// </summary>
        public int FileDay
        {
            get { return fileDay; }
        }

        #endregion

        /// <summary>
        /// ログファイルの出力先パス
        /// </summary>
        protected string dirPath = "";

        /// <summary>
        /// ログファイル名ベース
        /// </summary>
        protected string fileNameBase = "";

        /// <summary>
        /// ログファイルのパス
        /// </summary>
        protected string filePath = "";

        /// <summary>
        /// ログファイルのStreamWriter
        /// </summary>
        protected StreamWriter? writer = null;

        /// <summary>
        /// ログ操作日（1～31）
        /// </summary>
        protected int fileDay;

        /// <summary>
        /// リソース解放済みか
        /// </summary>
        private bool disposed;

        /// <summary>
        /// DailyLogのインスタンスを初期化します。
        /// </summary>
        /// <param name="dirPath">ログファイルのパス</param>
        /// <param name="fileName">拡張子を省いたファイル名</param>
        public DailyLog(string dirPath, string fileName)
        {
            // Both parts of the file name are required; null or empty input is rejected with a
            // plain Exception before any field is set.
            if (string.IsNullOrEmpty(dirPath) || string.IsNullOrEmpty(fileName))
                throw new Exception();

            this.dirPath = dirPath;
            this.fileNameBase = fileName;
            // Only the day of the month is kept, so the file for day 5 is reused every month; no
            // file is opened until LoadFile runs.
            this.fileDay = DateTime.Now.Day;
        }

        /// <summary>
        /// リソースの解放
        /// </summary>
        /// <param name="disposing">マネージデータを解放する場合はtrue</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls harmless; the writer is closed only on the
            // first call.
            if (this.disposed)
                return;

            if (disposing)
                CloseFile();

            this.disposed = true;
        }

        /// <summary>
        /// リソースを解放します
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// ログファイルをオープン（ログ操作日のファイルで）
        /// </summary>
        public void  LoadFile()
        {
            // ディレクトリが存在しない場合は作成しておく
            if (!Directory.Exists(this.dirPath))
                Directory.CreateDirectory(this.dirPath);

            // ファイル名を作成
            this.filePath = string.Format("{0}_{1:D2}.log", Path.Combine(this.dirPath, this.fileNameBase), this.fileDay);
            // Appends only when the file was last written today; otherwise the file is truncated.
            // Example: base_05.log last written on the 5th of the previous month is overwritten on
            // the 5th of this month, so each file holds a single calendar date. A missing file
            // reports a last write time far in the past, so it is simply created.
            if (File.GetLastWriteTime(this.filePath).Date == DateTime.Now.Date)
                this.writer = new StreamWriter(this.filePath, true);
            else
                this.writer = new StreamWriter(this.filePath, false);
        }

        /// <summary>
        /// ログファイルをクローズ
        /// </summary>
        public void CloseFile()
        {
            // Setting writer to null after disposal lets OutputLog detect a closed log and makes a
            // second CloseFile a no-op.
            if (this.writer != null)
            {
                this.writer.Close();
                this.writer.Dispose();
                this.writer = null;
            }
        }

        /// <summary>
        /// メッセージのログ出力
        /// </summary>
        /// <param name="message">出力ログ</param>
        /// <param name="logDay">指定日を出力するように切り替える</param>
        public void OutputLog(string message, int logDay = 0)
        {
            // Throws when LoadFile has not run or CloseFile has closed the writer; the Log
            // wrappers catch this.
            if (this.writer == null)
                throw new Exception();

            // ログ出力日替え制御（1～31 で指定されたときはその日に切り替える）
            Rotate(logDay);

            // ログを出力
            if (!string.IsNullOrEmpty(message))
            {
                // Empty or null messages still trigger rotation but write nothing; Flush after
                // each write pushes the line to the file immediately rather than leaving it
                // buffered.
                this.writer.Write(message);
                this.writer.Flush();
            }
        }

        /// <summary>
        /// ログファイルの日付けが変わったら新たにログファイルを開く
        /// </summary>
        /// <param name="rotateDay">1～31 のとき指定された日のログファイルに切り替える</param>
        public void Rotate(int rotateDay = 0)
        {
            // ログファイルを切り替える
            int day;

            // Values 1 to 31 force that day's file; 0 or anything outside the range falls back to
            // today. Example: on the 10th, Rotate(3) switches to base_03.log, and because that
            // file was not written today LoadFile truncates it.
            if (1 <= rotateDay && rotateDay <= 31)
            {
                day = rotateDay;
            }
            else
            {
                day = DateTime.Now.Day;
            }

            // When the day is unchanged the open writer is kept and nothing is reopened.
            if (day != this.fileDay) // ファイルを切り替える
            {
                // fileDay must change before LoadFile, which builds the file name from it; the old
                // writer is closed first so it is released before the new one is created.
                this.fileDay = day ;
                // 閉じてから開く
                CloseFile();
                LoadFile();
            }
        }
    }

    /// <summary>
    /// ログ共通クラス
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// オブジェクトロックのための構築
        /// </summary>
        private static object obj = new object();
        /// <summary>
        /// ファイル書込み用の基底クラス
        /// </summary>
        private static DailyLog? logFile = null;

        /// <summary>
        /// ログ初期化
        /// </summary>
        /// <param name="dirPath">ログファイルを出力するディレクトリのパス</param>
        /// <param name="fileName">拡張子を省いたファイル名</param>
        public static void Open(string dirPath, string fileName)
        {
            // The instance is replaced and loaded inside the lock, so an Output call waiting on
            // the lock finds the file already open.
            lock (Log.obj)
            {
                logFile = new DailyLog(dirPath, fileName);
                logFile.LoadFile();
            }
        }

        /// <summary>
        /// ログ停止
        /// </summary>
        public static void Close()
        {
            lock (Log.obj)
            {
                // Clearing logFile makes later Output calls throw, and the wrappers swallow that.
                if (logFile != null)
                {
                    logFile.CloseFile();
                    logFile = null;
                }
            }
        }

        /// <summary>
        /// 情報ログに出力する関数
        /// </summary>
        /// <param name="message">ログ出力する文字列</param>
        public static void InfoLog(string message)
        {
            try
            {
                Output("[INFO]", message);
            }
            catch (Exception)
            {
                // ログ出力の失敗は無視する
            }
        }

        /// <summary>
        /// エラーログに出力する関数
        /// </summary>
        /// <param name="errorCode">エラーコード</param>
        /// <param name="memberName">メソッド名</param>
        public static void ErrorLog(int errorCode, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
        {
            try
            {
                // Example: ErrorLog(12) called from a method named Start logs "12 [Start]"; the
                // compiler fills in the caller's member name.
                string message = string.Format("{0} [{1}]", errorCode, memberName);
                Output("[ERROR]", message);
            }
            catch (Exception)
            {
                // ログ出力の失敗は無視する
            }
        }

        /// <summary>
        /// 例外情報を「エラー情報」ログに出力
        /// </summary>
        /// <param name="ex">出力する例外情報</param>
        /// <param name="fileName">ファイル名(指定しない場合は自動入力)</param>
        /// <param name="line">行数(指定しない場合は自動入力)</param>
        public static void ExcepionLog(Exception ex, [System.Runtime.CompilerServices.CallerFilePath] string fileName = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            try
            {
                string message = string.Format("{0} [{1}:{2}][{3}]", ex.GetType().Name, Path.GetFileName(fileName), line, ex.Message);
                Output("[ERROR]", message);
            }
            catch (Exception)
            {
                // ログ出力の失敗は無視する
            }
        }

        /// <summary>
        /// デバッグログに出力する関数
        /// </summary>
        /// <param name="message">ログ出力する文字列</param>
        public static void DebugLog(string message)
        {
            try
            {
                Output("[DEBUG]", message);
            }
            catch (Exception)
            {
                // ログ出力の失敗は無視する
            }
        }

        /// <summary>
        /// ログ出力共通処理
        /// </summary>
        /// <param name="logLv">ログレベル　[INFO] [DEBUG] など</param>
        /// <param name="message">ログ出力する文字列</param>
        private static void Output(string logLv, string message)
        {
            // ログファイル未初期化は例外
            if (logFile == null)
                throw new Exception();

            // One lock covers both the Trace and file writes, so lines from different threads do
            // not interleave and rotation never runs concurrently.
            lock (Log.obj)
            {
                // Traceログ出力（コンソール等で確認可能）
                System.Diagnostics.Trace.WriteLine(message);

                // ファイルログ出力
                string textLog = string.Format("{0:G} {1} {2}\r\n", DateTime.Now, logLv, message);
                if (!string.IsNullOrEmpty(textLog))
                {
                    // The file line adds the current time in general (G) format and the level, for
                    // example "<time> [INFO] started" followed by CRLF, while Trace receives only
                    // the bare message.
                    logFile.OutputLog(textLog);
                }
            }
        }

        /// <summary>
        /// GetLastError()の結果を情報ログに出力
        /// </summary>
        /// <param name="line">行番号(指定しない場合は自動入力)</param>
        /// <param name="name">出力メソッド名(指定しない場合は自動入力)</param>
        public static void OutputGetLastError([System.Runtime.CompilerServices.CallerLineNumber] int line = 0, [System.Runtime.CompilerServices.CallerMemberName] string name = "")
        {
            // Read before InfoLog runs, so the code reflects the caller's most recent interop call
            // made with SetLastError enabled.
            int code = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            InfoLog(name + "[" + line.ToString() + "] GetLastError:Code=" + code.ToString());
        }
    }
}
