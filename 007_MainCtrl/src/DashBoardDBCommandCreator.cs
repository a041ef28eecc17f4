// DashBoard.dbのコマンドを生成するクラスです。

namespace MainCtrl
{
    public class DashBoardDBCommandCreator : SqliteCommandCreator
    {
        /// <summary>
        /// Column names are used both to build queries and as keys into returned rows.
        /// </summary>
        public const string CulumnNameFormatVersion = "FormatVersion";
        public const string CulumnNameMACAddress = "MACAddress";
        public const string TableName_ProcessLastRunTimes = "process_last_run_times";
    }
}
