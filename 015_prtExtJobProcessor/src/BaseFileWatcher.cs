/*
 * Abstract contract for a directory watcher: a target path, a FileSystemWatcher, start and stop
 * controls, a new-file handler, and disposal.
 */
using System;
using System.IO;

namespace prtExtJobProcessor
{
    public abstract class BaseFileWatcher : IDisposable
    {
        protected abstract string TargetDirectory { get; set; }
        protected abstract System.IO.FileSystemWatcher Watcher { get; set; }

        public abstract void StartWatching();
        public abstract void StopWatching();
        protected abstract void OnNewFileDetected(object sender, FileSystemEventArgs e);
        public abstract void Dispose();
    }
}
