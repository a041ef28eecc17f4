using System;
using System.Text;
using System.Threading;
using Galtenex.Common;
using prtPHCommandCreator;

namespace prtPHPortMgr
{
    /// <summary>
    /// Hands a keep-alive frame (STS_keep_alive) to the action every interval ms; the next
    /// interval starts when the action returns.
    /// </summary>
    public class KeepAliveTimerManager : IDisposable
    {
        private readonly int _interval;
        private readonly Action<byte[]> _action;
        private readonly Timer _timer;
        private volatile bool _running;

        public KeepAliveTimerManager(int interval, Action<byte[]> action)
        {
            _interval = interval;
            _action = action;
            _timer = new Timer(OnTimer, null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Start()
        {
            _running = true;
            _timer.Change(_interval, Timeout.Infinite);
        }

        public void Stop()
        {
            _running = false;
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void Dispose()
        {
            _running = false;
            _timer.Dispose();
        }

        private void OnTimer(object state)
        {
            try
            {
                byte[] json = Encoding.ASCII.GetBytes(new KeepAliveRequest().SerializeJsonObject());
                _action(new MG2CommandCreator().RequestKeepAliveCommand(json));
                if (_running)
                {
                    _timer.Change(_interval, Timeout.Infinite);
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                Log.InfoLog(ex.ToString());
            }
        }
    }
}
