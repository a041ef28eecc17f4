/*
 * Watches a directory for new JSON files and stores each one as job data in the database. Files
 * reach a shared queue from the watcher's Created events and from a scan done at start. A drain
 * loop waits until each file can be opened exclusively, deserializes it as IUP_JobData, writes it
 * through DB_Write, and deletes it only if the write succeeds. StartWatching and StopWatching
 * reset the watcher, the flags and the queue, so a restart rescans files left on disk.
 */
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Galtenex.Common;
using prtDBDataCreator;
using Newtonsoft.Json;

namespace prtExtJobProcessor
{
    public class ExtJobFileWatcher : BaseFileWatcher
    {
        /// <summary>
        /// A parsed file is stored only when its header Command equals this value.
        /// </summary>
        private const string _IUP_JOBDATA = "IUP_JOBDATA";
        /// <summary>
        /// The same pattern filters both the watcher and the startup directory scan.
        /// </summary>
        private const string _ExtJobFileExtension = "*.json";

        /// <summary>
        /// Set while a drain loop runs. While it is set, other calls to ProcessQueueAsync return
        /// immediately.
        /// </summary>
        private bool _isProcessing = false;
        private bool _isWatching = false;

        /// <summary>
        /// With 5 attempts and a 1-second sleep after each lock failure, a file can wait about 5
        /// seconds before it is given up.
        /// </summary>
        private const int MAX_RETRY_COUNT = 5;          // Maximum retry count
        private const int RETRY_INTERVAL_MS = 1000;      // Wait 1 second

        /// <summary>
        /// Returns null until CreateInstance has been called with a non-empty directory.
        /// </summary>
        private static ExtJobFileWatcher _instance;
        public static ExtJobFileWatcher GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Filled by watcher events and by the startup scan, and emptied by the drain loop and by
        /// StopWatching.
        /// </summary>
        private ConcurrentQueue<FileSystemEventArgs> _newFiles = new ConcurrentQueue<FileSystemEventArgs>();

        protected override string TargetDirectory { get; set; }
        protected override FileSystemWatcher Watcher { get; set; }

        /// <summary>
        /// Only stores the path. Nothing is watched until StartWatching is called.
        /// </summary>
        public ExtJobFileWatcher(string targetDirectory)
        {
            TargetDirectory = targetDirectory;
            Watcher = null;
        }

        /// <summary>
        /// The first call with a non-empty path creates the instance. Later calls return it and
        /// ignore targetDir; an empty path on the first call returns null.
        /// </summary>
        public static ExtJobFileWatcher CreateInstance(string targetDir)
        {
            if (_instance == null && !string.IsNullOrEmpty(targetDir))
            {
                _instance = new ExtJobFileWatcher(targetDir);
            }
            return _instance;
        }

        /// <summary>
        /// Calls StopWatching first, so calling this again replaces the old watcher and discards
        /// queued entries.
        /// </summary>
        public override void StartWatching()
        {
            StopWatching();

            if (!Directory.Exists(TargetDirectory))
            {
                Directory.CreateDirectory(TargetDirectory);
            }

            // Set to monitor only JSON files
            Watcher = new FileSystemWatcher(TargetDirectory, _ExtJobFileExtension)
            {
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite
            };

            // Created events run on watcher threads, and each one both enqueues the file and tries
            // to drain the queue on that thread.
            Watcher.Created += (sender, e) =>
            {
                EnqueueFile(e);  // Added file to queue
            };

            Watcher.EnableRaisingEvents = true;
            // Must be set before the scan below, because the drain loop refuses to run while this
            // is false.
            _isWatching = true;

            // Searches for files already present in the directory
            var existingFiles = Directory.GetFiles(TargetDirectory, _ExtJobFileExtension);
            // Each EnqueueFile also drains, so files already present are usually processed on the
            // calling thread as they are found. The Task.Run below picks up whatever is still
            // queued.
            foreach (var file in existingFiles)
            {
                // Builds Created event args so startup files take the same path as watcher events.
                // FullPath combines the directory and the file name.
                EnqueueFile(new FileSystemEventArgs(WatcherChangeTypes.Created, TargetDirectory, Path.GetFileName(file)));
            }

            // Process existing files asynchronously
            Task.Run(() => ProcessQueueAsync());
        }

        /// <summary>
        /// Processing runs synchronously on the caller's thread unless another drain loop has set
        /// _isProcessing.
        /// </summary>
        private void EnqueueFile(FileSystemEventArgs e)
        {
            _newFiles.Enqueue(e);  // Add to queue
            ProcessQueueAsync();  // Process the queue
        }

        // Process the queue of files
        private void ProcessQueueAsync()
        {

            // Returns when another loop is draining or when watching has stopped.
            if (_isProcessing || !_isWatching)
            {
                return;
            }
            _isProcessing = true;

            // Keeps dequeuing until the queue is empty, including entries added while the loop
            // runs.
            while (_newFiles.TryDequeue(out var eArgs))
            {
                try
                {
                    var fileName = Path.GetFileName(eArgs.FullPath);
                    Log.InfoLog($"New file detected: {fileName}");

                    // Throws IOException after the retries. The catch logs it, the entry is
                    // dropped, and the file stays on disk until the next startup scan.
                    WaitForFileReady(eArgs.FullPath);

                    // Reads and saves the file deleted from the queue
                    ProcessFile(eArgs.FullPath);
                }
                catch (Exception ex)
                {
                    Log.InfoLog($"Error: {ex.Message}");
                }
            }
            // Cleared so the next enqueue can start a new drain loop.
            _isProcessing = false;
        }

        /// <summary>
        /// Queued entries are discarded, but their files stay on disk, so the next StartWatching
        /// scan finds them again.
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

            while (_newFiles.TryDequeue(out _)) { }
        }

        /// <summary>
        /// Stops on session lock and restarts on unlock. The restart rescans the directory, so
        /// files that arrived in between are still processed.
        /// </summary>
        private void OnSessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            if (e.Reason == SessionSwitchReason.SessionLock)
            {
                       Log.InfoLog("Entered sleep mode.");
                StopWatching();
            }
            else if (e.Reason == SessionSwitchReason.SessionUnlock)
            {
                       Log.InfoLog("Recovered from sleep mode.");
                StartWatching();
            }
        }

        /// <summary>
        /// Handles a single file with the same wait-then-process steps as a queued entry, without
        /// going through the queue.
        /// </summary>
        protected override void OnNewFileDetected(object sender, FileSystemEventArgs e)
        {
            try
            {
                var fileName = Path.GetFileName(e.FullPath);
                Log.InfoLog($"New file detected: {fileName}");

                WaitForFileReady(e.FullPath);

                // Reads and saves a file
                ProcessFile(e.FullPath);
            }
            catch (Exception ex)
            {
                Log.InfoLog($"Error: {ex.Message}");
            }
        }

        /// <summary>
        /// Read, parse and database errors are all caught and logged here. A null Header also
        /// throws and is logged as a read failure.
        /// </summary>
        private void ProcessFile(string fileFullPath)
        {
            // Parsing the Json file
            try
            {
                var filedata = File.ReadAllText(fileFullPath);
                IUP_JobData data = JsonConvert.DeserializeObject<IUP_JobData>(filedata);

                // A file with a different command, or with JSON that yields null, is logged and
                // left on disk.
                if (data != null && data.Header.Command == _IUP_JOBDATA)
                {
                    Log.InfoLog("Saving to database...");

                    // The parsed object is serialized again, indented, and stored together with
                    // its Para field.
                    string jsonData = JsonConvert.SerializeObject(data, Formatting.Indented);
                    // The source file is deleted only after a successful write. On failure it
                    // stays and is picked up again by the next startup scan.
                    if (DB_Write.WriteIUPJobDataToDB(jsonData, data.Para))
                    {
                        File.Delete(fileFullPath);
                    }
                    else
                    {
                        Log.InfoLog("Failed to save to database");
                    }                    
                    Log.InfoLog("Saving to database completed.");
                }
                else
                {
                    Log.InfoLog("Failed to parse JSON :" + fileFullPath);
                }
            }
            catch (Exception ex)
            {
                Log.InfoLog("Failed to read Json file: " + fileFullPath);
                Log.InfoLog("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Tests readiness by opening the file with FileShare.None, which fails with IOException
        /// while another process still has it open.
        /// </summary>
        private void WaitForFileReady(string filePath)
        {
            for (int attempt = 0; attempt < MAX_RETRY_COUNT; attempt++)
            {
                try
                {
                    // Returns as soon as an exclusive open succeeds. The stream is closed before
                    // any processing starts.
                    using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        if (stream != null)
                            return;
                    }
                }
                catch (System.IO.IOException)
                {
                    // Waits if the file is locked.
                    Thread.Sleep(RETRY_INTERVAL_MS);
                }
            }
            // Raises an exception if the file is inaccessible after multiple retries
            throw new System.IO.IOException($"File {filePath} is locked and could not be accessed.");
        }

        /// <summary>
        /// Only stops watching, so StartWatching can still be called on this instance later.
        /// </summary>
        public override void Dispose()
        {
            StopWatching();
        }
    }
}
