using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using prtPHCommandCreator;
using prtStatusPortMgr.SearchPrinter;

namespace prtPHEventCtrl
{
    /// <summary>
    /// Runs the operation requests of the hub and hands the ones RALTENIA Up's window decides
    /// (register, unregister, sign-in state, screens) to its handlers.
    /// </summary>
    public class PHOperationEventManager
    {
        public delegate bool AddPrinterFromRALTENIAHubHandler(SearchPrinter.ConnectionInfo cInfo, out RegisterResult result);
        public delegate bool DeletePrinterFromRALTENIAHubHandler(SearchPrinter.ConnectionInfo cInfo, out UnregisterResult result);
        public delegate bool ChangeAuthFromRALTENIAHubHandler(AuthConfig authConfig, out AuthChangeResult result);
        public delegate bool ShowScreenFromRALTENIAHubHandler(string type, string serial, string name, out ShowScreenResult result);

        public event AddPrinterFromRALTENIAHubHandler OnAddPrinterFromRALTENIAHub;
        public event DeletePrinterFromRALTENIAHubHandler OnDeletePrinterFromRALTENIAHub;
        public event ChangeAuthFromRALTENIAHubHandler OnChangeAuthFromRALTENIAHub;
        public event ShowScreenFromRALTENIAHubHandler OnShowScreenFromRALTENIAHub;

        private static readonly PHOperationEventManager _Instance = new PHOperationEventManager();

        /// <summary>Running events by EventID</summary>
        private readonly ConcurrentDictionary<int, OperationRequestEvent> _runQueue = new ConcurrentDictionary<int, OperationRequestEvent>();

        private readonly object _lockObject = new object();

        public static PHOperationEventManager GetInstance()
        {
            return _Instance;
        }

        /// <summary>
        /// Runs the event, then disposes it (which closes its connection). While a running event lists
        /// its type for the same serial, the event is answered as a duplicate instead.
        /// </summary>
        public bool AddEvent(OperationRequestEvent reqEvent)
        {
            if (reqEvent == null)
            {
                return false;
            }

            lock (_lockObject)
            {
                if (_runQueue.Values.Any(e => e.DupExecPreventionList.Contains(reqEvent.GetType()) && e.IsMatchSerial(reqEvent)))
                {
                    Common.Log.InfoLog("Already running. Skip this event.");
                    reqEvent.SendDuplicationResponse();
                    return false;
                }
                _runQueue[reqEvent.EventID] = reqEvent;
            }

            Task.Run(async () =>
            {
                try
                {
                    await reqEvent.Run();
                }
                finally
                {
                    _runQueue.TryRemove(reqEvent.EventID, out _);
                    reqEvent.Dispose();
                }
            });
            return true;
        }

        public bool AddPrinter(SearchPrinter.ConnectionInfo cInfo, out RegisterResult result)
        {
            result = RegisterResult.InternalError;
            var handler = OnAddPrinterFromRALTENIAHub;
            return handler != null && handler(cInfo, out result);
        }

        public bool DeletePrinter(SearchPrinter.ConnectionInfo cInfo, out UnregisterResult result)
        {
            result = UnregisterResult.InternalError;
            var handler = OnDeletePrinterFromRALTENIAHub;
            return handler != null && handler(cInfo, out result);
        }

        public bool ChangeAuth(AuthConfig authConfig, out AuthChangeResult result)
        {
            result = AuthChangeResult.InternalError;
            var handler = OnChangeAuthFromRALTENIAHub;
            return handler != null && handler(authConfig, out result);
        }

        public bool ProcessShowScreen(string type, string serial, string name, out ShowScreenResult result)
        {
            result = ShowScreenResult.InternalError;
            var handler = OnShowScreenFromRALTENIAHub;
            return handler != null && handler(type, serial, name, out result);
        }
    }
}
