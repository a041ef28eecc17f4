/*
 * Keeps one process-wide connection to DashBoard.db. CreateInstance builds the instance, and its
 * constructor opens the file only if the file already exists. CreateNewDatabaseFile creates the
 * file, every table listed in DashBoardDBCommandCreator.Tables, and the device row. Most reads go
 * through the base class's ExecuteSelectCommand with SQL from one shared command creator.
 * SelectIUPJobDataJson instead runs its own parameterised query under the base lock and reopens
 * the connection on demand.
 */
using System.IO;
using Microsoft.Data.Sqlite;
using MainCtrl.Common;


/// <summary>
/// DashBoard.dbを操作するクラスです。
/// </summary>
namespace MainCtrl
{
    public class DashBoardDBOperator : SqliteDBOperator
    {
        /// <summary>
        /// Null until CreateInstance runs; each later call replaces it with a new instance.
        /// </summary>
        private static DashBoardDBOperator _instance;

        public static DashBoardDBOperator Instance
        {
            get
            {
                return _instance;
            }
        }

        public static DashBoardDBOperator CreateInstance(string databeseFilePath)
        {
            var password = CommonLiterals.DatabasePassword;
            _instance = new DashBoardDBOperator(databeseFilePath, password);
            return _instance;
        }

        /// <summary>
        /// One creator is shared by every call, so its Parameters always belong to the most
        /// recently built command.
        /// </summary>
        private DashBoardDBCommandCreator _CommandCreator = new DashBoardDBCommandCreator();

        private DashBoardDBOperator(string databeseFilePath, string password) : base(databeseFilePath, password)
        {
            _DatabaseFilePath = databeseFilePath;
            _Password = password;
            OpenDatabase();
        }

        /// <summary>
        /// データベースファイルが存在する場合に開きます。
        /// </summary>
        /// <returns>
        ///　成功:true 失敗:false
        /// </returns>
        private bool OpenDatabase()
        {
            // A missing file returns false without creating it, and the constructor ignores this
            // result, so the instance exists without a connection.
            if (!File.Exists(_DatabaseFilePath))
            {
                return false;
            }
            if (!Open())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// データベースを開きます。
        /// </summary>
        /// <returns>
        ///　成功:true 失敗:false
        /// </returns>
        public override bool Open()
        {
            // Repeated calls are harmless because an existing connection is reused as is.
            if (_Connection != null)
            {
                return true;
            }

            try
            {
                var sqliteCommadCreator = new SqliteCommandCreator();
                _Connection = new SqliteConnection(sqliteCommadCreator.CreateConnectCommand(_DatabaseFilePath, _Password));
                // Microsoft.Data.Sqlite counts DefaultTimeout in seconds, so commands on this
                // connection wait about one second before failing.
                _Connection.DefaultTimeout = 1;
                _Connection.Open();

                using var command = _Connection.CreateCommand();
                // The journal setting runs right after opening, so it is in force before any other
                // command on this connection.
                command.CommandText = _CommandCreator.CreateSettingJournalCommand();
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                // Resetting to null makes the next Open or SelectIUPJobDataJson try again rather
                // than reuse a half-opened connection.
                _Connection = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 新規でDBを作成し、テーブルを作成する
        /// </summary>
        public override bool CreateNewDatabaseFile(bool isOverride = false)
        {
            // Tables are created only after the base class has produced the file; if it fails,
            // nothing else runs.
            if (!base.CreateNewDatabaseFile(isOverride))
            {
                return false;
            }
            foreach (string[] table in DashBoardDBCommandCreator.Tables)
            {
                ExecuteCommand(_CommandCreator.CreateTableCommand(table[0], table[1], table[2]));
            }
            // This PC's device code, which the cloud calls read back (NetworkUtility.GetDeviceCodeFromDB).
            ExecuteCommand(_CommandCreator.CreateInsertCommandToDeviceInfo(NetworkUtility.GetClientDeviceMACAddress()), _CommandCreator.Parameters);
            return true;
        }

        public bool SelectProcessLastRunTimesTable(string selectCulumnName, out List<Dictionary<string, object>> result)
        {
            var sqlString = _CommandCreator.CreateSelectCommand(selectCulumnName, DashBoardDBCommandCreator.TableName_ProcessLastRunTimes);
            // selectCulumnName is passed twice: once into the SQL, and once to
            // ExecuteSelectCommand along with that text.
            return ExecuteSelectCommand(sqlString, selectCulumnName, out result);
        }

        public bool SelectUploadFileHashTable(string selectCulumnName, string where, out List<Dictionary<string, object>> result)
        {
            // The where text goes to CreateSelectCommand as given, with no parameters attached.
            var sqlString = _CommandCreator.CreateSelectCommand(selectCulumnName, DashBoardDBCommandCreator.TableName_UploadFileHash, where);
            return ExecuteSelectCommand(sqlString, selectCulumnName, out result);
        }

        /// <summary>The external job file (JsonData of iup_job_data) with the job id, or null.</summary>
        public string SelectIUPJobDataJson(string jobId)
        {
            // Opens on demand. If opening fails the caller gets null, the same result as an
            // unknown job id.
            if (_Connection == null && !Open())
            {
                return null;
            }
            lock (_Lock)
            {
                using var command = _Connection.CreateCommand();
                command.CommandText = "select JsonData from " + DashBoardDBCommandCreator.TableName_IUPJobData + " where JobId = @p0";
                command.Parameters.AddWithValue("@p0", jobId);
                // iup_job_data is keyed by JobId plus ApplicationCode, so one JobId can match
                // several rows. ExecuteScalar then returns the first row's JsonData, and "as
                // string" yields null for no row or a non-text value.
                return command.ExecuteScalar() as string;
            }
        }

        public bool SelectDeviceInfo(string selectCulumnName, out List<Dictionary<string, object>> result)
        {
            // This list is replaced by the out argument of ExecuteSelectCommand.
            result = new List<Dictionary<string, object>>();

            var sqlString = _CommandCreator.CreateSelectCommand(selectCulumnName, "device_information");
            return ExecuteSelectCommand(sqlString, selectCulumnName, out result);
        }
    }
}
