/*
 * Reads a printer's dashboard status over the network and turns it into notification data.
 * AcquitionStatusData chains the steps: AcquitionDashBoardStatus fetches the raw bytes with
 * retries, CreateDashBoardStatus parses them through DashBoardStatusCreator, and
 * JsonStatusData.Import converts the result for a model name. GetStatusInfo and GetPrintLockV2Info
 * start from an already parsed DashBoardStatus, and PHStatusEventManager uses them when it builds
 * machine status notifications. All methods are static and keep no state between calls.
 */
using prtDBDataCreator;
using prtDBStatPortMgr;
using prtStatusPortMgr.SearchPrinter;
using prtPHCommandCreator;
using System;
using System.Linq;
using System.Net;

namespace prtPHEventCtrl
{
    public class DashBoardStatusUtility
    {
        /// <summary>
        /// 現状態の取得
        /// </summary>
        /// <param name="address"></param>
        /// <param name="modelName"></param>
        /// <param name="jsonStatusData"></param>
        /// <returns></returns>
        public static bool AcquitionStatusData(IPAddress address, string modelName, out JsonStatusData jsonStatusData)
        {
            // Cleared first so the two early failure paths return null. Once Import has run, the
            // out value holds the new object whether or not Import succeeded, so callers must go
            // by the return value.
            jsonStatusData = null;

            try
            {
                // -------------------------------------
                // センターからの受信
                // -------------------------------------
                if (!AcquitionDashBoardStatus(address, out var statusBinary))
                {
                    Common.Log.InfoLog("Failed to get dashboard status.");

                    return false;
                }

                // -------------------------------------
                // DashBoardStatus取得
                // -------------------------------------
                if (!CreateDashBoardStatus(statusBinary, out var dashBoardStatus))
                {
                    return false;
                }

                // 取得したステータスから通知用データ作成
                jsonStatusData = new JsonStatusData();
                if (!jsonStatusData.Import(dashBoardStatus, "", modelName))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Common.Log.ExcepionLog(ex);

                return false;
            }

            return true;
        }


        /// <summary>
        /// 取得したステータスからDashBoardStatusの生成
        /// </summary>
        /// <param name="statusBinary"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public static bool CreateDashBoardStatus(byte[] statusBinary, out DashBoardStatus status)
        {
            // DashBoardStatusCreatorの生成
            var factory = new DashBoardStatusCreator();

            //  DashBoardStatus生成
            if (!factory.Create(statusBinary, out status))
            {
                return false;
            }

            return true;
        }




        /// <summary>
        /// ドライブライティングデーモンに対しDASHBOARD_STATUSの取得処理
        /// </summary>
        /// <param name="address"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public static bool AcquitionDashBoardStatus(IPAddress address, out byte[] status, int retryCnt = 3)
        {
            status = null;

            // Retry: retryCnt回
            for (int i = 1; i <= retryCnt; i++)
            {
                try
                {
                    using (var manager = new PrinterDashboardStatusManager(address))
                    {
                        if (!manager.AskDashBoardStatus(out status))
                        {
                            Common.Log.InfoLog($"Failed to get dashboard status.({i}): {address}");
                            continue;
                        }
                    }

                    // Reached only when AskDashBoardStatus succeeded, after the using block has
                    // already disposed the manager.
                    return true;
                }
                catch (Exception ex)
                {
                    Common.Log.ExcepionLog(ex);
                }

                // Only hit after an exception, because the continue path jumps straight to the
                // next attempt.
                System.Threading.Thread.Sleep(100);
            }

            return false;
        }


        /// <summary>
        /// プリンター状態取得
        /// </summary>
        /// <param name="isOffline"></param>
        /// <returns></returns>
        public static JsonStatusData GetStatusInfo(
                    DashBoardStatus dashBoardStatus,
                    string model,
                    bool isOffline = false)
        {
            try
            {
                // 取得したステータスから通知用データ作成
                var jsonStatusData = new JsonStatusData();
                if (!jsonStatusData.Import(dashBoardStatus, "", model))
                {
                    return null;
                }

                // オフラインの時は、MachineState項目を固定で”6”とする
                if (isOffline)
                {
                    // Set after Import so the fixed value replaces whatever Import filled in for
                    // MachineState.
                    jsonStatusData.MachineState = 6.ToString();
                }

                return jsonStatusData;
            }
            catch (Exception ex)
            {
                Common.Log.InfoLog(ex.ToString());

                return null;
            }
        }


        /// <summary>
        /// プリンターロック情報取得
        /// </summary>
        /// <param name="dashBoardStatus"></param>
        /// <returns></returns>
        public static PrintLockV2 GetPrintLockV2Info(DashBoardStatus dashBoardStatus)
        {
            try
            {
                // No lock information, or a status of -1, yields null. A null dashBoardStatus also
                // ends in null here, through the caught exception.
                if (dashBoardStatus.PrintLockInfo == null ||
                    dashBoardStatus.PrintLockInfo.PrintLockStatus == -1)
                {
                    return null;
                }

                // In a custom format string, "/" and ":" are the current culture's date and time
                // separators, so this text depends on the thread's culture.
                var expire = dashBoardStatus.PrintLockInfo.Expire.ToString("yyyy/MM/dd HH:mm:ss");

                // Only status values 0 and 1 count as locked. Any other value except -1 gives a
                // PrintLockV2 with locked false and the expire text still filled in.
                var locked = new[]
                {
                    0,
                    1,
                }.Contains(dashBoardStatus.PrintLockInfo.PrintLockStatus);

                return new PrintLockV2(locked, expire);
            }
            catch (Exception ex)
            {
                Common.Log.InfoLog(ex.ToString());
            }

            return null;
        }


        /// <summary>
        /// Copies the name, address and serial from the config; a null config gives null.
        /// </summary>
        public static SearchPrinter.ConnectionInfo GetConnectionInfo(MachineConfig machineConfig)
        {
            if (machineConfig == null)
            {
                return null;
            }

            return new SearchPrinter.ConnectionInfo()
            {
                modelName = machineConfig.Name,
                ipAddress = machineConfig.Ip_address,
                serialNo = machineConfig.Serial,
            };
        }
    }
}
