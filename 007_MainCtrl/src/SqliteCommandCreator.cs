/*
 * Builds SQLite command texts and the connection string by inserting arguments into fixed format
 * strings with String.Format; nothing is executed here, and callers such as SqliteDBOperator run
 * the returned text. Arguments go in as raw SQL, so table names, column lists and conditions must
 * already be valid SQL; only CreatePragmaTableInfoCommand doubles single quotes. Other constants,
 * such as the transaction, insert, replace, alter, vacuum and checkpoint texts, are pieces that
 * callers combine themselves. The methods that wrap String.Format in try/catch return String.Empty
 * instead of throwing.
 */
using System;
using System.Linq;

namespace MainCtrl
{
    /// <summary>
    /// SQLite コマンドを生成するクラスを定義。
    /// </summary>
    public class SqliteCommandCreator
    {
        #region Constants
        /// <summary>
        /// テーブル名称（マスター）
        /// </summary>
        public const string TableName_SqliteMaster = "sqlite_master ";
        /// <summary>
        /// テーブル名称（バージョン管理）
        /// </summary>
        public const string TableName_FormatVersion = "format_version";
        /// <summary>
        /// テーブル名称（機器情報）
        /// </summary>
        public const string TableName_DeviceInfo = "device_information";

        /// <summary>
        /// カラム名称（マスター）
        /// </summary>
        public const string CulumnName_Name = "name";

        #endregion


        #region Constants
        /// <summary>
        /// 接続文字列のフォーマット
        /// </summary>
        protected const string _ConnectCommandFormat = "Data Source={0};Password={1};Foreign Keys=True;";
        /// <summary>
        /// 接続文字列のフォーマット(プーリング無し)
        /// </summary>
        protected const string _ConnectCommandFormatNoPooling = "Data Source={0};Password={1};Foreign Keys=True;Pooling=False;";
        /// <summary>
        /// 接続ジャーナル設定文字列
        /// </summary>
        protected const string _ConnectJournalCommand = "PRAGMA synchronous=NORMAL; PRAGMA journal_mode=WAL;";

        /// <summary>
        /// WALデータチェックポイント文字列
        /// </summary>
        protected const string _CheckPointCommand = "PRAGMA wal_checkpoint(FULL);";

        /// <summary>
        /// トランザクション開始宣言文
        /// </summary>
        protected const string _BeginTransactionCommand = "begin transaction; ";
        /// <summary>
        /// コミット文字列
        /// </summary>
        protected const string _CommitTransactionCommand = " commit;";

        /// <summary>
        /// 追加コマンド　開始文字列
        /// </summary>
        protected const string _InsertCommandHeaderFormat = "insert into {0} values";
        /// <summary>
        /// 置き換えコマンド開始文字列
        /// </summary>
        protected const string _ReplaceCommandHeaderFormat = "replace into {0} values";
        /// <summary>
        /// 更新コマンドフォーマット
        /// </summary>
        protected const string UpdateCommandFormat = "update {0} set {1} = {2} where {3} = '{4}'";
        /// <summary>
        /// Ends at "set", so the caller appends the column assignments.
        /// </summary>
        protected const string UpdateCommandHeaderFormat = "update {0} set";
        /// <summary>
        /// Selectコマンド為フォーマット
        /// </summary>
        protected const string SelectCommandFormat = "select {0} from {1}";
        /// <summary>
        /// Selectコマンド2番目以降用フォーマット
        /// </summary>
        protected const string SelectCommandWithLikeFormat = "select {0} from {1} where {2}";
        /// <summary>
        /// グループ化を行うSQLコマンド(EditStateの取得用)
        /// </summary>
        protected const string SelectCommandWithGroupBy = "select {0} from {1} Group by {2}";

        /// <summary>
        /// Deleteコマンドフォーマット
        /// </summary>
        protected const string DeleteCommandFormat = "delete from {0} where {1}";
        /// <summary>
        /// Has no where clause, so it removes every row of the table; the one-argument
        /// CreateDeleteCommand uses it.
        /// </summary>
        protected const string DeleteAllCommandFormat = "delete from {0}";

        /// <summary>
        /// Vacuumコマンド(DBからのデータを削除しただけだと全部消えてもデータベースの容量が変わらないため、不要領域の削除<圧縮>を行う必要がある)
        /// </summary>
        protected const string VacuumCommand = "vacuum";

        /// <summary>
        /// テーブル作成コマンドフォーマット(主キーが存在しない場合)
        /// </summary>
        protected const string CreateTableCommandNoPrimeFormat = "create table {0} ({1})";
        /// <summary>
        /// テーブル作成コマンドフォーマット
        /// </summary>
        protected const string CreateTableCommandFormat = "create table {0} ({1}, primary key({2}))";

        /// <summary>
        /// テーブル削除コマンドフォーマット
        /// </summary>
        protected const string DropTableCommnadFormat = "drop table if exists {0};";

        /// <summary>
        /// 外部キー指定付きテーブル作成コマンドフォーマット
        /// </summary>
        protected const string CreateTableCommandFormatWithForeignKey = "create table {0} ({1}, primary key({2}), FOREIGN KEY({3}) REFERENCES {4}({5}))";

        /// <summary>
        /// (Android用)テーブル削除コマンドフォーマット
        /// </summary>
        protected const string DropTableCommandFormat = "drop table {0}";

        /// <summary>
        /// テーブルに項目追加の為のSQL文
        /// </summary>
        protected const string AlterTableCommandFormat = "alter table {0} add column {1} {2}";

        /// <summary>
        /// SQLite Select TableInfoコマンド　テーブルの情報を取得するPragmaコマンド
        /// </summary>
        protected const string PragmaCommandFormat = "pragma table_info('{0}')";
        #endregion

        #region Constants for SQL Commands
        /// <summary>
        /// レコード数取得の為のSQLコマンドフォーマット
        /// </summary>
        public const string SelectCountRecordCulumnFormat = "count({0})";
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ(なにもしない)
        /// </summary>
        public SqliteCommandCreator()
        {
        }
        #endregion

        /// <summary>
        /// Connectコマンドを作成
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public string CreateConnectCommand(string sourceFilePath, string password = "")
        {
            // The path and password are inserted unquoted, so neither may contain ';'. Foreign
            // Keys=True turns on foreign key enforcement for the connection. For path "a.db" and
            // no password the result is "Data Source=a.db;Password=;Foreign Keys=True;".
            return string.Format(_ConnectCommandFormat, sourceFilePath, password);
        }

        /// <summary>
        /// ジャーナルモード設定コマンドを作成
        /// </summary>
        /// <returns></returns>
        public string CreateSettingJournalCommand()
        {
            return _ConnectJournalCommand;
        }

        /// <summary>
        /// Selectコマンドを作成(指定Culumnから全て読み出し)
        /// </summary>
        /// <param name="selectCulumnName">'*'を設定すれば全てのCulumnを取得</param>
        /// <param name="fromTableName"></param>
        /// <returns></returns>
        public string CreateSelectCommand(string selectCulumnName, string fromTableName)
        {
            // Passing "*" as the column list selects every column; ("*", "device_information")
            // gives "select * from device_information".
            return string.Format(SelectCommandFormat, selectCulumnName, fromTableName);
        }

        /// <summary>
        /// Selectコマンドを作成(2番目以降用)
        /// </summary>
        /// <param name="selectCulumnName"></param>
        /// <param name="fromTableName"></param>
        /// <param name="whereLike"></param>
        /// <returns></returns>
        public string CreateSelectCommand(string selectCulumnName, string fromTableName, string whereLike)
        {
            // The third argument is inserted after "where" as a whole condition, not only a LIKE
            // pattern. For example, ("count(*)", TableName_SqliteMaster, "type='table'") gives
            // "select count(*) from sqlite_master  where type='table'", and the doubled space
            // comes from the trailing space in TableName_SqliteMaster.
            return string.Format(SelectCommandWithLikeFormat, selectCulumnName, fromTableName, whereLike);
        }

        /// <summary>
        /// Deleteコマンドを作成(指定テーブルから全削除)
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns>作成されたコマンド</returns>
        public string CreateDeleteCommand(string tableName)
        {
            try
            {
                return string.Format(DeleteAllCommandFormat, tableName);
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Deleteコマンドを作成(指定テーブルから条件式)
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="conditionalExpression"></param>
        /// <returns></returns>
        public string CreateDeleteCommand(string tableName, string conditionalExpression)
        {
            try
            {
                // The condition is inserted after "where" as written; ("t", "id = 3") gives
                // "delete from t where id = 3".
                return string.Format(DeleteCommandFormat, tableName, conditionalExpression);
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// テーブル作成コマンド作成
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="culumns"></param>
        /// <returns></returns>
        public string CreateTableCommand(string tableName, string culumns)
        {
            try
            {
                // Column definitions are passed as one comma-separated text; ("t", "id integer,
                // name text") gives "create table t (id integer, name text)" with no primary key.
                return String.Format(CreateTableCommandNoPrimeFormat, tableName, culumns);
            }
            catch
            {
                return String.Empty;
            }

        }
        /// <summary>
        /// テーブル作成コマンド作成
        /// </summary>
        /// <param name="culumns"></param>
        /// <param name="primaryKeys"></param>
        /// <returns></returns>
        public string CreateTableCommand(string tableName, string culumns, string primaryKeys)
        {
            try
            {
                // primaryKeys may list several columns separated by commas, which gives a
                // composite key.
                return String.Format(CreateTableCommandFormat, tableName, culumns, primaryKeys);
            }
            catch
            {
                return String.Empty;
            }

        }

        /// <summary>
        /// foreignKey, masterTable and referenceCulumn give the foreign key column, the master
        /// table and the referenced column.
        /// </summary>
        public string CreateTableCommand(string tableName, string culumns, string primaryKeys, string foreignKey, string masterTable, string referenceCulumn)
        {
            try
            {
                // ("child", "id integer, pid integer", "id", "pid", "parent", "id") gives "create
                // table child (id integer, pid integer, primary key(id), FOREIGN KEY(pid)
                // REFERENCES parent(id))". The reference is enforced because the connection string
                // sets Foreign Keys=True.
                return String.Format(CreateTableCommandFormatWithForeignKey, tableName, culumns, primaryKeys,
                    foreignKey, masterTable, referenceCulumn);
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// テーブル削除コマンド作成
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns>作成されたコマンド</returns>
        public string DropTableCommand(string tableName)
        {
            try
            {
                // Uses the form without "if exists", so running the text fails when the table is
                // absent; DropTableCommnadFormat is the form that tolerates an absent table.
                return String.Format(DropTableCommandFormat, tableName);
            }
            catch
            {
                return String.Empty;
            }
        }

        public string CreatePragmaTableInfoCommand(string tableName)
        {
            try
            {
                return String.Format(PragmaCommandFormat, tableName?.Replace("'", "''"));
            }
            catch
            {
                return String.Empty;
            }
        }

    }
}
