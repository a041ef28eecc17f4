using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using prtPHCommandCreator;

namespace prtPHEventCtrl
{
    /// <summary>
    /// A hub request being processed: the received frame, the reply it builds and its progress.
    /// </summary>
    public abstract class BaseRequestEvent : IDisposable
    {
        private static int _lastEventID;

        /// <summary>The request frame as received</summary>
        protected byte[] recvCommand;

        /// <summary>The reply frame, set by RequestEvent</summary>
        protected byte[] sendCommand;

        /// <summary>Progress, sent with the processing replies</summary>
        protected Status response = new Status();

        protected CancellationTokenSource tokenSource = new CancellationTokenSource();

        /// <summary>True once the reply has gone out</summary>
        public bool IsFinish { get; protected set; }

        public int EventID { get; } = Interlocked.Increment(ref _lastEventID);

        /// <summary>Request types that may not run beside this one for the same target</summary>
        public abstract List<Type> DupExecPreventionList { get; }

        /// <summary>Number of progress steps</summary>
        protected abstract int m_Progress { get; }

        protected BaseRequestEvent(byte[] requestCommand)
        {
            recvCommand = requestCommand;
        }

        /// <summary>Processes the request and sets sendCommand</summary>
        public abstract void RequestEvent();

        public abstract void Cancel();

        /// <summary>Runs RequestEvent and sends its reply</summary>
        public abstract Task Run();

        /// <summary>Answers a request refused as a duplicate (8006)</summary>
        public abstract void SendDuplicationResponse();

        protected abstract void SetDuplicationResponse();

        /// <summary>Records that the given step has started.</summary>
        protected void ReportProgress<E>(E step, Dictionary<E, string> messages) where E : Enum
        {
            messages.TryGetValue(step, out string contents);
            response = new Status(Convert.ToInt32(step) * 100 / m_Progress, 0, contents ?? string.Empty);
        }

        public virtual void Dispose()
        {
            tokenSource.Dispose();
        }
    }
}
