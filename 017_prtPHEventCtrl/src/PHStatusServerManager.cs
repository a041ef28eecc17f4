/*
 * Runs the TCP server that receives status requests and queues them into PHStatusEventManager.
 * Initialize builds the port server once and starts Run in the background; Run accepts connections
 * until its token is cancelled and hands each client to ManageSessionThread on a separate task. A
 * session reads one request and replies NAK and closes on bad framing; otherwise it replies ACK,
 * builds a StatusRequestEvent and adds it to the event manager's queue. Stop cancels the loop,
 * whose finally block stops and closes the port server; Dispose also disposes the server and
 * clears the field.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using prtPHPortMgr;
using prtPHCommandCreator;
using RecvResult = prtPHPortMgr.RecvResult;
using Galtenex.Common;
using prtPHCommandCreator.Common;
using System.Net.Sockets;

namespace prtPHEventCtrl
{
    /// <summary>
    /// Status Server 管理クラス
    /// </summary>
    public class PHStatusServerManager
    {

        /// <summary>
        /// Set by the first GetInstance call; later calls get the same object.
        /// </summary>
        static PHStatusServerManager _Instance = null;

        /// <summary>
        /// Set by Initialize and cleared only by Dispose; Initialize refuses to run while it is
        /// set.
        /// </summary>
        Mg2PortStatusServer _Mg2PortStatusSever = null;

        /// <summary>
        /// インスタンス生成
        /// </summary>
        /// <returns></returns>
        public static PHStatusServerManager GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new PHStatusServerManager();
            }

            return _Instance;
        }

        /// <summary>
        /// Never replaced, so after Stop, any Run started by this instance sees the cancellation at
        /// once.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();



        public PHStatusServerManager()
        {
        }

        /// <summary>
        /// TCP Server生成と初期化
        /// </summary>
        /// <param name="portNo"></param>
        /// <returns></returns>
        public bool Initialize(int portNo)
        {
            try
            {
                if (_Mg2PortStatusSever != null)
                {
                    return false;
                }


                _Mg2PortStatusSever = new Mg2PortStatusServer(null, portNo);

                _Mg2PortStatusSever.Initialize();

                // Fire-and-forget: the result of Initialize does not tell whether accepting later
                // succeeds.
                Task.Run(() => Run(_cancellationTokenSource.Token));
            }
            catch (Exception ex)
            {
                Log.InfoLog(ex.ToString());
                return false;
            }

            return true;
        }

        public async Task Run(CancellationToken cancellationToken)
        {
            MG2CommandCreator commandCreator = new MG2CommandCreator();

            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    // A null result, when no client arrived, loops back to check the token again.
                    TcpClient tcpClient = await _Mg2PortStatusSever.AcceptAsync(cancellationToken);
                    if (tcpClient == null)
                    {
                        Log.InfoLog($"No client connected.");
                        continue;
                    }


                    // Sessions are not awaited and share one MG2CommandCreator, so accepting
                    // continues while earlier clients are still being served.
                    Task.Run(() => ManageSessionThread(tcpClient, commandCreator, cancellationToken));
                }
            }
            catch (OperationCanceledException)
            {
                Log.InfoLog("Status Server canceled.");
            }
            catch (CommunicationException)
            {
                Log.InfoLog("Communication error occurred.");
            }
            catch (Exception ex)
            {
                Log.InfoLog(ex.ToString());
            }
            finally
            {
                // Executed on every exit path, including errors, so the port is shut even when the
                // loop stops on an exception.
                _Mg2PortStatusSever?.Stop();
                _Mg2PortStatusSever?.Close();
            }
        }

        void ManageSessionThread(
            TcpClient client,
            MG2CommandCreator commandCreator,
            CancellationToken cancellationToken)
        {
            try
            {

                // -------------------------------------
                // Receive Request
                // -------------------------------------

                byte[] bufferData = null;
                RecvResult result;
                if (!_Mg2PortStatusSever.Receive(client, out bufferData, out result))
                {
                    // A timeout is closed silently; other receive failures are logged before the
                    // close.
                    if (result != RecvResult.TimeOut)
                    {
                        Log.InfoLog($"Receive failed.");
                    }

                    client.Close();
                    return;
                }


                // -------------------------------------
                // 受信データ妥当性チェック
                // -------------------------------------
                byte[] dataBuffer;
                if (!MG2CommandUtility.ExtractDataPart(bufferData, out dataBuffer))
                {
                    Log.InfoLog($"Send Nak response.");

                    _Mg2PortStatusSever.Send(client, commandCreator.ResponseNakCommand());
                    client.Close();
                    return;
                }


                // -------------------------------------
                // ACK Send
                // -------------------------------------
                Log.InfoLog($"Send Ack response.");

                // The ACK is sent as soon as the framing is valid, before StatusEventFactory
                // parses the request.
                _Mg2PortStatusSever.Send(client, commandCreator.ResponseAckCommand());


                // -------------------------------------
                // EventRequest生成
                // -------------------------------------
                StatusEventFactory statusEventFactory = new StatusEventFactory(client);
                // On failure, the factory's failedData is sent after the ACK, and the client is
                // left open.
                if (!statusEventFactory.CreateFromCommand(bufferData, out StatusRequestEvent newEvent, out var failedData))
                {
                    Log.InfoLog($"Create request event failed.");

                    _Mg2PortStatusSever.Send(client, failedData);
                    return;
                }

                // -------------------------------------
                // Eventをキューに追加
                // -------------------------------------
                var mgr = PHStatusEventManager.GetInstance();
                // The event waits in PHStatusEventManager's queue until its Execute loop starts
                // it, so this session returns immediately.
                mgr.AddEvent(newEvent);
            }
            catch (Exception ex)
            {
                Log.InfoLog($"Error in client session: {ex}");
            }
        }


        /// <summary>
        /// Stop Server
        /// </summary>
        public void Stop()
        {
            _cancellationTokenSource.Cancel();
        }


        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Cancels first, so the accept loop starts to wind down before the server object is
            // disposed.
            Stop();

            _Mg2PortStatusSever?.Dispose();
            _Mg2PortStatusSever = null;
        }
    }
}
