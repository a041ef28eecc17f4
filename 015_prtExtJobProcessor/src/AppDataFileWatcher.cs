/*
 * Watches a directory for *.json files named IUP_APPDATA_<code>_<14 digits>_<16 hex digits>.json,
 * checks each one, and hands valid ones to the database and to a pending-upload directory. Created
 * and Renamed events, the files already present at start, and RescanWatchDirectory all feed one
 * shared queue. Only one background drainer at a time empties that queue through
 * ProcessNewAppDataFileQueue. Each file passes name, enabled-application, lock and signature
 * checks, then ProcessAppDataFile validates its JSON, saves it through DB_Write, writes a
 * transformed copy for upload and removes the source. Files that fail a check are deleted, while
 * files hit by transient errors stay in place for a later rescan.
 */
using Newtonsoft.Json;
using prtDBDataCreator;
using Galtenex.Common;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace prtExtJobProcessor
{
    /// <summary>
    /// IUP_APPDATA_*.json ファイルを監視する FileWatcher
    /// FileSystemWatcher を使用して IUP_AppData ファイル（JSON形式）を監視
    /// </summary>
    public class AppDataFileWatcher : BaseFileWatcher
    {
        /// <summary>
        /// Expected HEADER command and id values; ProcessAppDataFile deletes any file whose header
        /// differs from either, using an ordinal, case-sensitive comparison.
        /// </summary>
        private const string CommandName = "IUP_APPDATA";
        private const string HeaderId = "AP";
        /// <summary>
        /// The prefix test is case-insensitive and runs before the regex, so a name that has the
        /// prefix but lacks the other parts passes here and then fails
        /// ExtractApplicationCodeFromFileName.
        /// </summary>
        private const string FileNamePrefix = "IUP_APPDATA_";
        private const string FileFilter = "*.json";
        /// <summary>
        /// Largest allowed gap, in either direction, between PARA AtData and the local clock: an
        /// AtData 4 minutes 59 seconds old passes, while one exactly 5 minutes old or 5 minutes
        /// ahead is rejected.
        /// </summary>
        private static readonly TimeSpan MaxAtDataSkew = TimeSpan.FromMinutes(5);
        /// <summary>
        /// Splits a valid name into three groups. The first is an application code with no
        /// underscore, the second a 14-digit timestamp that must equal HEADER.Seq, and the third a
        /// 16-hex-digit signature compared with a hash of the file bytes. An application code
        /// containing an underscore makes the whole match fail, so the file is treated as having no
        /// application code and is deleted.
        /// </summary>
        private static readonly Regex AppDataFileNameRegex = new Regex(
            @"^IUP_APPDATA_(?<applicationCode>[^_]+)_(?<timestamp>\d{14})_(?<signature>[0-9a-fA-F]{16})\.json$",
            RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        /// <summary>
        /// Shared by the watcher's event threads, StartWatching, RescanWatchDirectory and the
        /// drainer. The same file may be queued more than once; the drainer tolerates this because
        /// it first checks that the file still exists.
        /// </summary>
        private ConcurrentQueue<FileSystemEventArgs> _newAppDataFileQueue = new ConcurrentQueue<FileSystemEventArgs>();
        /// <summary>
        /// True while a drainer task is running; it is read and written only under _queueLock, so
        /// at most one task dequeues at a time.
        /// </summary>
        private bool _processingAppDataQueue;
        private readonly object _queueLock = new object();
        /// <summary>
        /// Cleared by StopWatching; while it is false, new drainer tasks return at once and
        /// RescanWatchDirectory does nothing.
        /// </summary>
        private bool _isWatching;

        // Overridden properties
        protected override string TargetDirectory { get; set; }
        protected override FileSystemWatcher Watcher { get; set; }

        /// <summary>
        /// Callback invoked after a valid file has been processed (saved to DB and/or moved to pending dir).
        /// </summary>
        public Action OnFileProcessed { get; set; }

        /// <summary>
        /// Callback to validate the application code and data kind combination.
        /// Returns true if the combination is allowed.
        /// </summary>
        public Func<string, string, bool> IsAllowedAppData { get; set; }

        /// <summary>
        /// Callback to check whether a given application code is currently enabled.
        /// Returns true if the application is enabled and files should be processed.
        /// </summary>
        public Func<string, bool> IsApplicationEnabled { get; set; }

        /// <summary>
        /// Callback to transform the received JSON content to RALTENIAUp format (HEAD format) before saving to pending upload dir.
        /// Takes the original JSON string as input and returns the RALTENIAUp-formatted content string.
        /// </summary>
        public Func<string, string> TransformToRALTENIAUpFormat { get; set; }

        /// <summary>
        /// Callback to create the upload file name from application code and data kind (e.g. "IUP_APPDATA_AC-123_XXXX.json").
        /// Takes dataKind, applicationCode and atData as input and returns the file name.
        /// </summary>
        public Func<string, string, string, string> CreateUploadFileName { get; set; }

        /// <summary>
        /// Destination for the transformed upload copies; StartWatching creates it if it is
        /// missing.
        /// </summary>
        private string _pendingUploadDirectory;
        /// <summary>
        /// Number of open attempts made by WaitForFileAccess; a value of 0 or less makes it throw
        /// without trying, which leaves the file for a rescan.
        /// </summary>
        private readonly int _maxRetries;
        private readonly int _retryDelayMs;
        /// <summary>
        /// Set once by CreateInstance and returned by GetInstance, which yields null until
        /// CreateInstance has succeeded.
        /// </summary>
        private static AppDataFileWatcher instance = null;

        /// <summary>
        /// Initializes a new instance of the AppDataFileWatcher class with the specified directories and retry settings.
        /// </summary>
        /// <param name="targetDirectory">The directory to monitor for new AppData files.</param>
        /// <param name="pendingUploadDirectory">The directory where validated files are moved for upload.</param>
        /// <param name="maxRetries">The maximum number of retries if a file is locked or inaccessible.</param>
        /// <param name="retryDelayMs">The delay in milliseconds between retries when a file is locked.</param>
        public AppDataFileWatcher(string targetDirectory, string pendingUploadDirectory, int maxRetries, int retryDelayMs)
        {
            // Only stores settings; no directory is touched and no watcher exists until
            // StartWatching runs.
            TargetDirectory = targetDirectory;
            _pendingUploadDirectory = pendingUploadDirectory;
            _maxRetries = maxRetries;
            _retryDelayMs = retryDelayMs;
            Watcher = null;
        }

        /// <summary>
        /// Gets the current singleton instance of the AppDataFileWatcher.
        /// </summary>
        /// <returns>The singleton instance of AppDataFileWatcher.</returns>
        public static AppDataFileWatcher GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Creates the singleton instance of AppDataFileWatcher with the specified directories and retry settings.
        /// </summary>
        /// <param name="targetDir">The directory to monitor for new AppData files.</param>
        /// <param name="pendingUploadDir">The directory where validated files are moved for upload.</param>
        /// <param name="maxRetries">The maximum number of retries if a file is locked or inaccessible.</param>
        /// <param name="retryDelayMs">The delay in milliseconds between retries when a file is locked.</param>
        /// <returns>The singleton instance of AppDataFileWatcher.</returns>
        public static AppDataFileWatcher CreateInstance(string targetDir, string pendingUploadDir, int maxRetries, int retryDelayMs)
        {
            // Only the first call with a non-empty directory creates the instance. Later calls
            // return it unchanged even if they pass other directories or retry values, and a call
            // with an empty directory before creation returns null.
            if (instance == null && string.IsNullOrEmpty(targetDir) == false)
            {
                instance = new AppDataFileWatcher(targetDir, pendingUploadDir, maxRetries, retryDelayMs);
            }

            return instance;
        }

        /// <summary>
        /// Starts watching for new AppData JSON files in the target directory.
        /// Creates the directory if it does not exist.
        /// </summary>
        public override void StartWatching()
        {
            // Stopping first disposes any previous watcher and discards queued events, so calling
            // StartWatching twice does not leave two watchers feeding the queue.
            StopWatching();

            if (!Directory.Exists(TargetDirectory))
            {
                Directory.CreateDirectory(TargetDirectory);
            }

            // Ensure pending upload directory exists
            if (!Directory.Exists(_pendingUploadDirectory))
            {
                Directory.CreateDirectory(_pendingUploadDirectory);
            }

            // Only Created and Renamed are subscribed below; Renamed lets a file that was written
            // under another name and then renamed to a .json name be picked up.
            Watcher = new FileSystemWatcher(TargetDirectory, FileFilter)
            {
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite
            };

            Watcher.Created += (sender, e) => EnqueueFileSystemEvent(e);
            Watcher.Renamed += (sender, e) => EnqueueFileSystemEvent(e);
            Watcher.EnableRaisingEvents = true;
            // Must be true before anything is enqueued; otherwise the drainer tasks started by
            // those enqueues return without dequeuing anything.
            _isWatching = true;

            // Files already in the directory raise no Created event, so synthetic events are
            // queued for them; a file that also raises a real event during this window may be
            // queued twice.
            foreach (string existingPath in Directory.GetFiles(TargetDirectory, FileFilter))
            {
                EnqueueFileSystemEvent(new FileSystemEventArgs(
                    WatcherChangeTypes.Created,
                    TargetDirectory,
                    Path.GetFileName(existingPath)));
            }

            // Starts a drainer even when nothing was queued; it returns immediately if another
            // drainer is already running.
            _ = Task.Run(() => ProcessNewAppDataFileQueue());
        }

        /// <summary>
        /// Called from watcher threads, StartWatching and rescans. Each call starts a drainer task,
        /// and every task except the one that wins the flag in ProcessNewAppDataFileQueue returns
        /// immediately.
        /// </summary>
        private void EnqueueFileSystemEvent(FileSystemEventArgs e)
        {
            _newAppDataFileQueue.Enqueue(e);
            _ = Task.Run(() => ProcessNewAppDataFileQueue());
        }

        /// <summary>
        /// Drains the queue one file at a time: the first task to set _processingAppDataQueue does
        /// the work and the others return. For each file it checks existence, prefix, the
        /// application code in the name, the IsApplicationEnabled callback, exclusive access and
        /// the name signature, then calls ProcessAppDataFile. Exceptions are logged per file, so
        /// one bad file does not stop the loop.
        /// </summary>
        private void ProcessNewAppDataFileQueue()
        {
            lock (_queueLock)
            {
                if (_processingAppDataQueue || !_isWatching)
                {
                    return;
                }

                _processingAppDataQueue = true;
            }

            while (_newAppDataFileQueue.TryDequeue(out FileSystemEventArgs eventArgs))
            {
                try
                {
                    // Skips events whose file is gone, for example a second queued event for a
                    // file that was already processed and deleted.
                    if (!File.Exists(eventArgs.FullPath))
                    {
                        continue;
                    }

                    string fileName = Path.GetFileName(eventArgs.FullPath);
                    Log.InfoLog("AppData new file detected: " + fileName);

                    // Names failing the prefix or the pattern are deleted at once, before any lock
                    // wait, because no later step could accept them.
                    if (!fileName.StartsWith(FileNamePrefix, StringComparison.OrdinalIgnoreCase))
                    {
                        Log.InfoLog("AppData: File name does not match prefix. Deleting: " + fileName);
                        DeleteFileSafe(eventArgs.FullPath);
                        continue;
                    }

                    string applicationCodeFromName = ExtractApplicationCodeFromFileName(fileName);
                    if (string.IsNullOrEmpty(applicationCodeFromName))
                    {
                        Log.InfoLog("AppData: ApplicationCode not found in filename. Deleting: " + fileName);
                        DeleteFileSafe(eventArgs.FullPath);
                        continue;
                    }

                    // A disabled application's file is left in place rather than deleted. With no
                    // callback set, every application counts as enabled, and RescanWatchDirectory
                    // keeps skipping disabled files the same way.
                    if (IsApplicationEnabled != null && !IsApplicationEnabled(applicationCodeFromName))
                    {
                        Log.InfoLog("AppData: ApplicationCode '" + applicationCodeFromName + "' is not enabled. Skipping (will be deleted by expiry): " + fileName);
                        continue;
                    }

                    // Throws IOException after all retries, or FileNotFoundException if the file
                    // vanished; the catch below logs either one and the file stays for a later
                    // rescan.
                    WaitForFileAccess(eventArgs.FullPath);

                    // A file whose signature part of the name does not match the hash of its bytes
                    // is deleted without being parsed.
                    if (!ValidateSignature(eventArgs.FullPath, fileName))
                    {
                        Log.InfoLog("AppData: Invalid signature. Deleting: " + fileName);
                        DeleteFileSafe(eventArgs.FullPath);
                        continue;
                    }

                    ProcessAppDataFile(eventArgs.FullPath);
                }
                catch (Exception ex)
                {
                    Log.InfoLog("AppData Error: " + ex.Message);
                }
            }

            // The flag is cleared under the lock so that a concurrent drainer task sees a
            // consistent value.
            lock (_queueLock)
            {
                _processingAppDataQueue = false;
            }

            // Catches events enqueued after the loop's last TryDequeue but before the flag was
            // cleared. Their own drainer tasks returned because the flag was still set, so without
            // this check they would wait for the next event or rescan.
            if (!_newAppDataFileQueue.IsEmpty)
            {
                _ = Task.Run(() => ProcessNewAppDataFileQueue());
            }
        }

        /// <summary>
        /// Each extractor reruns the full regex, so every part comes back null unless the whole
        /// name matches the pattern.
        /// </summary>
        private static string ExtractApplicationCodeFromFileName(string fileName)
        {
            Match match = AppDataFileNameRegex.Match(fileName);
            return match.Success ? match.Groups["applicationCode"].Value : null;
        }

        private static string ExtractSignatureFromFileName(string fileName)
        {
            Match match = AppDataFileNameRegex.Match(fileName);
            return match.Success ? match.Groups["signature"].Value : null;
        }

        private static string ExtractTimestampFromFileName(string fileName)
        {
            Match match = AppDataFileNameRegex.Match(fileName);
            return match.Success ? match.Groups["timestamp"].Value : null;
        }

        /// <summary>
        /// Returns false when the name does not match the pattern. Otherwise it hashes the whole
        /// file through AppDataSignatureUtility and compares the result with the name's signature
        /// ignoring case, so upper- and lower-case hex digits both match.
        /// </summary>
        private static bool ValidateSignature(string filePath, string fileName)
        {
            string expectedSignature = ExtractSignatureFromFileName(fileName);
            if (string.IsNullOrEmpty(expectedSignature))
            {
                return false;
            }

            byte[] fileBytes = File.ReadAllBytes(filePath);
            string actualSignature = AppDataSignatureUtility.CalculateSignature(fileBytes);
            return string.Equals(expectedSignature, actualSignature, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Disables and disposes the watcher, then sets _isWatching to false and empties the queue.
        /// A drainer already inside its loop finishes the file it is handling and then exits at its
        /// next TryDequeue.
        /// </summary>
        public override void StopWatching()
        {
            if (Watcher != null)
            {
                Watcher.EnableRaisingEvents = false;
                Watcher.Created -= OnNewFileDetected;
                Watcher.Dispose();
                Watcher = null;
            }
            _isWatching = false;
            while (_newAppDataFileQueue.TryDequeue(out _))
            {
            }
        }

        /// <summary>
        /// Handles one event synchronously. It runs the prefix, application-code and enabled
        /// checks, then waits for access and processes the file; errors are logged and the file
        /// stays in place.
        /// </summary>
        protected override void OnNewFileDetected(object sender, FileSystemEventArgs e)
        {
            try
            {
                string fileName = Path.GetFileName(e.FullPath);
                Log.InfoLog("AppData new file detected: " + fileName);

                if (!fileName.StartsWith(FileNamePrefix, StringComparison.OrdinalIgnoreCase))
                {
                    Log.InfoLog("AppData: File name does not match prefix. Deleting: " + fileName);
                    DeleteFileSafe(e.FullPath);
                    return;
                }

                string applicationCodeFromName = ExtractApplicationCodeFromFileName(fileName);
                if (string.IsNullOrEmpty(applicationCodeFromName))
                {
                    Log.InfoLog("AppData: ApplicationCode not found in filename. Deleting: " + fileName);
                    DeleteFileSafe(e.FullPath);
                    return;
                }

                if (IsApplicationEnabled != null && !IsApplicationEnabled(applicationCodeFromName))
                {
                    Log.InfoLog("AppData: ApplicationCode '" + applicationCodeFromName + "' is not enabled. Skipping (will be deleted by expiry): " + fileName);
                    return;
                }

                WaitForFileAccess(e.FullPath);
                ProcessAppDataFile(e.FullPath);
            }
            catch (Exception ex)
            {
                Log.InfoLog("AppData Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Processes an IUP_AppData JSON file: reads, deserializes, validates, and processes JSON content.
        /// </summary>
        private void ProcessAppDataFile(string filePath)
        {
            // Every rejection below deletes the source file. The exceptions caught at the end
            // split two ways: malformed JSON is deleted, and any other error leaves the file for a
            // retry. The checks run in a fixed order, so a file is logged under the first rule it
            // breaks.
            try
            {
                string jsonContent = File.ReadAllText(filePath);

                // Deserialize JSON to get header and para
                IUP_AppData appData = JsonConvert.DeserializeObject<IUP_AppData>(jsonContent);

                // Validate data and header are not null and have required fields
                if (appData == null
                  || appData.Header == null
                  || appData.Header.Id != HeaderId
                  || appData.Header.Command != CommandName)
                {
                    Log.InfoLog("AppData: Invalid header. Deleting: " + filePath);
                    DeleteFileSafe(filePath);
                    return;
                }

                // The 14 digits in the file name must equal HEADER.Seq exactly under ordinal
                // comparison, so a file renamed with another timestamp, or whose Seq has extra
                // characters, is rejected.
                string filenameTimestamp = ExtractTimestampFromFileName(Path.GetFileName(filePath));
                if (string.IsNullOrEmpty(filenameTimestamp)
                    || !string.Equals(filenameTimestamp, appData.Header.Sequence, StringComparison.Ordinal))
                {
                    Log.InfoLog("AppData: Filename timestamp and HEADER.Seq do not match. Deleting: " + filePath);
                    DeleteFileSafe(filePath);
                    return;
                }

                // Optionally validate response field if it should be "N"
                if (appData.Header.Response == null)
                {
                    Log.InfoLog("AppData: Response is null. Deleting: " + filePath);
                    DeleteFileSafe(filePath);
                    return;
                }

                // Only the exact, case-sensitive value N is accepted.
                if (appData.Header.Response != "N")
                {
                    Log.InfoLog("AppData: Response is not 'N'. Deleting: " + filePath);
                    DeleteFileSafe(filePath);
                    return;
                }

                // Validate PARA data
                if (appData.Para == null)
                {
                    Log.InfoLog("AppData: PARA is null. Deleting: " + filePath);
                    DeleteFileSafe(filePath);
                    return;
                }

                if (string.IsNullOrEmpty(appData.Para.ApplicationCode))
                {
                    Log.InfoLog("AppData: ApplicationCode is empty. Deleting: " + filePath);
                    DeleteFileSafe(filePath);
                    return;
                }

                if (string.IsNullOrEmpty(appData.Para.DataKind))
                {
                    Log.InfoLog("AppData: DataKind is empty. Deleting: " + filePath);
                    DeleteFileSafe(filePath);
                    return;
                }

                if (string.IsNullOrEmpty(appData.Para.AtData))
                {
                    Log.InfoLog("AppData: AtData is empty. Deleting: " + filePath);
                    DeleteFileSafe(filePath);
                    return;
                }

                // Parsed with the current culture, and a string without an offset is read as local
                // time. Duration makes the test symmetric, so a timestamp in the future is limited
                // in the same way as one in the past.
                if (!DateTimeOffset.TryParse(appData.Para.AtData, out DateTimeOffset atDataDateTimeOffset)
                    || (DateTimeOffset.Now - atDataDateTimeOffset).Duration() >= MaxAtDataSkew)
                {
                    Log.InfoLog("AppData: AtData is invalid or differs from the current time by 5 minutes or more. Deleting: " + filePath);
                    DeleteFileSafe(filePath);
                    return;
                }

                if (appData.Para.AppData == null)
                {
                    Log.InfoLog("AppData: AppData is null. Deleting: " + filePath);
                    DeleteFileSafe(filePath);
                    return;
                }

                // With no callback set, every pair of application code and data kind is allowed.
                if (IsAllowedAppData != null && !IsAllowedAppData(appData.Para.ApplicationCode, appData.Para.DataKind))
                {
                    Log.InfoLog("AppData: ApplicationCode '" + appData.Para.ApplicationCode
                      + "' / DataKind '" + appData.Para.DataKind
                      + "' is not allowed. Deleting: " + filePath);
                    DeleteFileSafe(filePath);
                    return;
                }

                Log.InfoLog("AppData: Validated OK (AppCode=" + appData.Para.ApplicationCode
                  + ", Kind=" + appData.Para.DataKind + ")");

                // The deserialized object is reserialized without indentation and this text is
                // what goes to the database; the raw jsonContent is what the transform callback
                // receives.
                string jsonDataWithEscapedQuotes = JsonConvert.SerializeObject(appData, Formatting.None);

                // If the database write fails, the source file is left in place and the whole file
                // is handled again on the next event or rescan.
                if (DB_Write.WriteIUPAppDataToDB(jsonDataWithEscapedQuotes, appData.Para))
                {
                    Log.InfoLog("AppData: Saved to database.");

                    // Move file to pending upload directory in RALTENIAUp-HEAD format with standard naming
                    if (TransformToRALTENIAUpFormat == null || CreateUploadFileName == null)
                    {
                        Log.InfoLog("AppData: Transform callback is not set. Cannot save to pending folder.");
                        return;
                    }

                    string ralteniaUpFormattedJson = TransformToRALTENIAUpFormat(jsonContent);
                    string destFileName = CreateUploadFileName(appData.Para.DataKind, appData.Para.ApplicationCode, appData.Para.AtData);

                    // The lookup uses the destination name, not the source name. A failed lookup
                    // keeps the source for a retry, while a name already marked as uploaded only
                    // removes the source.
                    if (!DB_Write.IsAppDataUploadFileMarkedAsUploaded(destFileName, out bool isUploaded))
                    {
                        Log.InfoLog("AppData: Failed to check uploaded state. Will retry: " + destFileName);
                        return;
                    }

                    if (isUploaded)
                    {
                        Log.InfoLog("AppData: File was already uploaded. Skipping: " + destFileName);
                        // Unlike DeleteFileSafe, File.Delete throws on failure; the outer catch
                        // then logs the failure as a read error and the file is retried.
                        File.Delete(filePath);
                        return;
                    }

                    string destFilePath = Path.Combine(_pendingUploadDirectory, destFileName);
                    // Overwrites any earlier pending copy that has the same name.
                    File.WriteAllText(destFilePath, ralteniaUpFormattedJson);

                    // The pending copy is registered by the hash of the bytes just written. If
                    // registration fails, the copy is removed so no unregistered file stays in the
                    // pending directory, and the source is kept.
                    if (!DB_Write.WriteAppDataUploadFileSignature(destFilePath))
                    {
                        Log.InfoLog("AppData: Failed to save pending upload file information. Will retry: " + destFilePath);
                        DeleteFileSafe(destFilePath);
                        return;
                    }

                    Log.InfoLog("AppData: Saved RALTENIAUp-formatted file to pending upload: " + destFilePath);
                    // The source is removed only after the copy has been written and registered.
                    File.Delete(filePath);

                    // Callback errors are logged here so they do not reach the outer catch, where
                    // the already deleted source would be reported as a read failure.
                    try { OnFileProcessed?.Invoke(); } catch (Exception cbEx) { Log.InfoLog("AppData: Upload callback error: " + cbEx.Message); }
                }
                else
                {
                    Log.InfoLog("AppData: Failed to save to database");
                }
            }
            catch (JsonException ex)
            {
                // Text that cannot be parsed as JSON will not succeed on a later attempt, so the
                // file is deleted.
                Log.InfoLog("AppData: JSON parse failed. Deleting: " + filePath);
                Log.InfoLog("AppData Error: " + ex.Message);
                DeleteFileSafe(filePath);
            }
            catch (Exception ex)
            {
                // Any other error, such as an IO failure or a failed File.Delete, leaves the file
                // in place for a retry.
                Log.InfoLog("AppData: Failed to read file (will retry): " + filePath);
                Log.InfoLog("AppData Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Re-enqueues every file currently present in the target directory so that files
        /// which were dropped between two eligibility checks
        /// are eventually re-evaluated without waiting for an OS-level change event.
        /// Safe to call from a background timer.
        /// </summary>
        public void RescanWatchDirectory()
        {
            // Applies the cheap name checks itself: files with a bad prefix or no matching
            // application code are deleted, files of disabled applications are skipped, and only
            // the rest are queued. Signature and content checks happen later in the drainer. The
            // method does nothing while not watching, and its errors are logged rather than
            // thrown.
            try
            {
                if (!_isWatching || !Directory.Exists(TargetDirectory))
                {
                    return;
                }

                string[] files = Directory.GetFiles(TargetDirectory, FileFilter);
                if (files.Length == 0)
                {
                    return;
                }

                int reenqueued = 0;
                foreach (string filePath in files)
                {
                    string fileName = Path.GetFileName(filePath);

                    if (!fileName.StartsWith(FileNamePrefix, StringComparison.OrdinalIgnoreCase))
                    {
                        Log.InfoLog("AppData: File name does not match prefix. Deleting: " + fileName);
                        DeleteFileSafe(filePath);
                        continue;
                    }

                    string applicationCodeFromName = ExtractApplicationCodeFromFileName(fileName);
                    if (string.IsNullOrEmpty(applicationCodeFromName))
                    {
                        Log.InfoLog("AppData: ApplicationCode not found in filename. Deleting: " + fileName);
                        DeleteFileSafe(filePath);
                        continue;
                    }

                    if (IsApplicationEnabled != null && !IsApplicationEnabled(applicationCodeFromName))
                    {
                        continue;
                    }

                    EnqueueFileSystemEvent(new FileSystemEventArgs(
                        WatcherChangeTypes.Created,
                        TargetDirectory,
                        fileName));
                    // Counts the queued files; the log below reports, for example, 3/5 when two of
                    // five files were deleted or skipped.
                    reenqueued++;
                }

                if (reenqueued > 0)
                {
                    Log.InfoLog(string.Format(
                        "AppData: Rescan re-enqueued {0}/{1} file(s).",
                        reenqueued, files.Length));
                }
            }
            catch (Exception ex)
            {
                Log.InfoLog("AppData: Rescan error: " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes a file safely without throwing exceptions.
        /// </summary>
        private void DeleteFileSafe(string filePath)
        {
            // Missing files are ignored and delete failures are only logged, so callers continue
            // as if the file were gone even when it remains.
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                Log.InfoLog("AppData: Failed to delete file: " + filePath + ", Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Waits until a file is accessible for reading, retrying if it is locked.
        /// </summary>
        private void WaitForFileAccess(string filePath)
        {
            // Opens the file with FileShare.None, which succeeds only when no other handle is open
            // on it. With, for example, 5 retries and a 200 ms delay, a file that stays locked
            // costs about 1 second before the IOException.
            for (int i = 0; i < _maxRetries; i++)
            {
                try
                {
                    using (FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        if (stream != null)
                        {
                            return;
                        }
                    }
                }
                catch (FileNotFoundException)
                {
                    // This catch must come before the IOException catch, because
                    // FileNotFoundException derives from IOException and would otherwise be
                    // retried instead of rethrown.
                    throw;
                }
                catch (IOException)
                {
                    Thread.Sleep(_retryDelayMs);
                }
            }

            throw new IOException($"File {filePath} is locked and could not be accessed.");
        }

        /// <summary>
        /// Dispose only stops watching; the static instance still refers to this object afterwards.
        /// </summary>
        public override void Dispose()
        {
            StopWatching();
        }
    }
}
