// DashBoard.dbのコマンドを生成するクラスです。

using System.Collections.Generic;
using System.Linq;

namespace MainCtrl
{
    public class DashBoardDBCommandCreator : SqliteCommandCreator
    {
        /// <summary>
        /// Column names that other classes also use, such as ReadDatabaseUtility when it picks a
        /// value out of a select result by key.
        /// </summary>
        public const string CulumnNameFormatVersion = "FormatVersion";
        public const string CulumnNameMACAddress = "MACAddress";
        /// <summary>
        /// Each Tables row gives a table name, then its column definitions, then its primary-key
        /// columns. CreateNewDatabaseFile creates one table per row.
        /// </summary>
        public const string TableName_ProcessLastRunTimes = "process_last_run_times";
        public const string TableName_IUPJobData = "iup_job_data";
        public const string TableName_IUPAppData = "iup_app_data";
        public const string TableName_UploadFileHash = "upload_file_hash";

        /// <summary>
        /// RunningDataDB のテーブル名と列定義、主キー
        /// </summary>
        internal static readonly string[][] Tables =
        {
            new[] { TableName_ProcessLastRunTimes, "Key TEXT, DateTime TEXT", "Key" },
            new[] { TableName_IUPJobData, "JobId TEXT, ApplicationCode TEXT, ProductCount INTEGER, JobCount INTEGER, StartDateTime TEXT, MediaThickness REAL, ProductClass INTEGER, ProductName TEXT, JsonData TEXT", "JobId, ApplicationCode" },
            new[] { TableName_IUPAppData, "ApplicationCode TEXT, DataKind TEXT, AtData TEXT, JsonData TEXT, RegisteredDate TEXT", "ApplicationCode, DataKind, AtData" },
            new[] { TableName_UploadFileHash, "FileName TEXT, Salt TEXT, Signature TEXT, RegisteredDate TEXT", "FileName" },
            new[] { TableName_DeviceInfo, CulumnNameMACAddress + " TEXT", CulumnNameMACAddress },
        };

        /// <summary>
        /// 直前に作成したコマンドのパラメータ(@p0, @p1, ...)
        /// </summary>
        public List<SqliteCommandParameter> Parameters { get; private set; } = new List<SqliteCommandParameter>();

        public string CreateInsertCommandToProcessLastRunTimes(List<string> recordItems)
        {
            return CreateValuesCommand(_InsertCommandHeaderFormat, TableName_ProcessLastRunTimes, recordItems);
        }

        public string CreateReplaceCommandToIUPJobData(List<string> recordItems)
        {
            return CreateValuesCommand(_ReplaceCommandHeaderFormat, TableName_IUPJobData, recordItems);
        }

        public string CreateReplaceCommandToIUPAppData(List<string> recordItems)
        {
            return CreateValuesCommand(_ReplaceCommandHeaderFormat, TableName_IUPAppData, recordItems);
        }

        public string CreateInsertCommandToDeviceInfo(string macAddress)
        {
            return CreateValuesCommand(_InsertCommandHeaderFormat, TableName_DeviceInfo, new List<string> { macAddress });
        }

        public string CreateInsertUploadFileHashTableCommand(string fileName, string salt, string signature, string registeredDate)
        {
            // 同じファイル名で再度保留された場合は置き換える
            return CreateValuesCommand("insert or " + _ReplaceCommandHeaderFormat, TableName_UploadFileHash, new List<string> { fileName, salt, signature, registeredDate });
        }

        private string CreateValuesCommand(string headerFormat, string tableName, List<string> values)
        {
            // A fresh list is assigned on every call, so a list a caller already holds keeps the
            // earlier command's values. Example: values {"k", "t"} give @p0 = "k" and @p1 = "t".
            Parameters = values.Select((value, i) => new SqliteCommandParameter(value, "@p" + i)).ToList();
            // For that example the result is the header formatted with the table name, followed by
            // " (@p0, @p1)". An empty list yields " ()".
            return string.Format(headerFormat, tableName) + " (" + string.Join(", ", Parameters.Select(p => p.ParameterName)) + ")";
        }
    }
}
