/*
 * Runs a TCP server that accepts operation requests and hands each one to PHOperationEventManager.
 * Initialize creates the port server once and starts Run on a background task; Run accepts clients
 * until the token is cancelled and starts ManageSessionThread for each one. A session reads one
 * request, answers NAK and closes on bad framing, or otherwise answers ACK, turns the bytes into
 * an OperationRequestEvent and queues it. Stop cancels the accept loop, whose finally block stops
 * and closes the port server; Dispose also disposes the server and clears the field.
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
    /// Operation Servre 管理クラス
    /// </summary>
    public class PHOperationServerManager
    {

        /// <summary>
        /// Created on the first GetInstance call and then returned to every caller.
        /// </summary>
        static PHOperationServerManager _Instance = null;

        /// <summary>
        /// Non-null means Initialize has already built a server; only Dispose sets it back to null.
        /// </summary>
        Mg2PortOperationServer _Mg2PortOperationSever = null;

        /// <summary>
        /// インスタンス生成
        /// </summary>
        /// <returns></returns>
        public static PHOperationServerManager GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new PHOperationServerManager();
            }

            return _Instance;
        }

        /// <summary>
        /// Created once per instance and never replaced, so after Stop cancels it, every later Run
        /// of this instance starts with a cancelled token.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();



        public PHOperationServerManager()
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
                // A second call returns false and leaves the running server as it is.
                if (_Mg2PortOperationSever != null)
                {
                    return false;
                }


                _Mg2PortOperationSever = new Mg2PortOperationServer(null, portNo);

                _Mg2PortOperationSever.Initialize();

                // Not awaited, so Initialize returns true as soon as the server is set up; errors
                // inside Run are only logged.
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
                    // Passes the token to the accept call; a null result loops back and checks the
                    // token again.
                    TcpClient tcpClient = await _Mg2PortOperationSever.AcceptAsync(cancellationToken);
                    if (tcpClient == null)
                    {
                        Log.InfoLog($"No client connected.");
                        continue;
                    }


                    // Each session runs on its own task and is not awaited, so a slow client does
                    // not hold up accepting the next one. All sessions share the one
                    // commandCreator.
                    Task.Run(() => ManageSessionThread(tcpClient, commandCreator, cancellationToken));
                }
            }
            catch (OperationCanceledException)
            {
                Log.InfoLog("Operation Server canceled.");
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
                // Runs however the loop ends, so a server whose Run has finished accepts no more
                // clients. The field stays set, so Initialize still returns false afterwards.
                _Mg2PortOperationSever?.Stop();
                _Mg2PortOperationSever?.Close();
            }
        }

        /// <summary>
        /// Handles exactly one request per connection. The client is closed here only after a
        /// receive failure or a NAK; on the ACK paths it is given to OperationEventFactory and left
        /// open.
        /// </summary>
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
                if (!_Mg2PortOperationSever.Receive(client, out bufferData, out result))
                {
                    // A timeout is not logged; every receive failure closes the client.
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
                // Only the success of the extraction is used here; the factory below parses the
                // full bufferData.
                if (!MG2CommandUtility.ExtractDataPart(bufferData, out dataBuffer))
                {
                    Log.InfoLog($"Send Nak response.");

                    _Mg2PortOperationSever.Send(client, commandCreator.ResponseNakCommand());
                    client.Close();
                    return;
                }


                // -------------------------------------
                // ACK Send
                // -------------------------------------
                Log.InfoLog($"Send Ack response.");

                // The ACK goes out before the request is turned into an event, so a client can
                // receive an ACK followed by the factory's failure data.
                _Mg2PortOperationSever.Send(client, commandCreator.ResponseAckCommand());


                // -------------------------------------
                // EventRequest生成
                // -------------------------------------
                OperationEventFactory operationEventFactory = new OperationEventFactory(client);
                if (!operationEventFactory.CreateFromCommand(bufferData, out OperationRequestEvent newEvent, out var failedData))
                {
                    Log.InfoLog($"Create request event failed.");

                    _Mg2PortOperationSever.Send(client, failedData);
                    return;
                }

                // -------------------------------------
                // Eventをキューに追加
                // -------------------------------------
                var mgr = PHOperationEventManager.GetInstance();
                // Queued for PHOperationEventManager to run later; the session ends without
                // waiting for it.
                mgr.AddEvent(newEvent);
            }
            catch (Exception ex)
            {
                // Exceptions are logged only; the client is not closed on this path.
                Log.InfoLog($"Error in client session: {ex}");
            }
        }


        /// <summary>
        /// Stop Server
        /// </summary>
        public void Stop()
        {
            // Only cancels the token; the accept loop sees it, and its finally block stops and
            // closes the port server.
            _cancellationTokenSource.Cancel();
        }


        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Stop();

            // Clearing the field lets the Initialize guard pass again.
            _Mg2PortOperationSever?.Dispose();
            _Mg2PortOperationSever = null;
        }
    }
}
