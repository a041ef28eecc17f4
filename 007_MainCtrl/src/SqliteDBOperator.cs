/*
 * Wraps one SQLite database file behind a connection that is opened on first use. Every execute
 * method first opens the connection if there is none, then runs its SQL inside its own transaction
 * while holding a lock. It commits on success, and on failure it rolls back, logs the error and
 * reports it through its return value (0 or false). The lock is static, so all instances share it
 * and commands against different files also run one at a time in this process. Command texts come
 * from SqliteCommandCreator, and Close or Dispose drops the connection so that a later call
 * reopens it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

namespace MainCtrl
{
    /// <summary>
    /// SQLite を操作するクラスを定義
    /// </summary>
    public class SqliteDBOperator : IDisposable
    {
        /// <summary>
        /// Null means not open; the execute methods call Open whenever they find it null.
        /// </summary>
        protected SqliteConnection _Connection = null; //データベースファイルへの接続
        protected string _DatabaseFilePath = String.Empty; //データベースファイルパス
        protected string _Password = String.Empty; //データベースファイルアクセスの為のパスワード

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="databeseFilePath">接続するファイルパス</param>
        /// <param name="password">パスワード(暗号化されていない場合は必要ない)</param>
        public SqliteDBOperator(string databeseFilePath, string password = "")
        {
            // Nothing is opened here; the first command or an explicit Open does that.
            _DatabaseFilePath = databeseFilePath; //対象データベースファイルパス
            _Password = password; //パスワード
        }

        public virtual void Dispose()
        {
            //リソースを開放する
            this.Close();
        }

        /// <summary>
        /// 接続を閉じる
        /// </summary>
        /// <returns></returns>
        public virtual void Close()
        {
            // Setting the field to null after disposing lets a later Open build a fresh
            // connection; calling Close again does nothing.
            if (_Connection != null)
            {
                _Connection.Close();
                _Connection.Dispose();
                _Connection = null;
            }
        }

        /// <summary>
        /// データベースへの接続を開く
        /// </summary>
        /// <returns></returns>
        public virtual bool Open()
        {
            // An existing connection is reused without further checks.
            if (_Connection != null)
            {
                return true;
            }

            try
            {
                SqliteCommandCreator creator = new SqliteCommandCreator();

                _Connection = new SqliteConnection(creator.CreateConnectCommand(_DatabaseFilePath, _Password));
                //コマンドのタイムアウトを１秒に設定
                _Connection.DefaultTimeout = 1;
                // Opening creates the file when it does not exist, and CreateNewDatabaseFile
                // relies on that.
                _Connection.Open();
            }
            catch (Exception err)
            {
                SystemLogger.Info(LogEventType.COMM, err.ToString());
                // Leaving the field null makes the next call try to open again.
                _Connection = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The base class reports false; derived classes can override it.
        /// </summary>
        public virtual bool TakeOverNewFormatVersion()
        {
            return false;
        }

        /// <summary>
        /// 非取得SQLコマンド(挿入、更新、削除等)を実行する
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public int ExecuteCommand(string command, int retryCnt = 0)
        {
            if (_Connection == null)
            {
                if (!this.Open())
                {
                    return 0;
                }
            }
            try
            {
                // The lock is taken inside the try, so a retry in the catch below runs only after
                // the lock is released.
                lock (_Lock)
                {
                    using (SqliteTransaction trans = _Connection.BeginTransaction())
                    {
                        using (SqliteCommand cmd = _Connection.CreateCommand())
                        {
                            try
                            {
                                cmd.CommandText = command;
                                int res = cmd.ExecuteNonQuery();
                                // Each call gets its own transaction, so a text with several
                                // statements either commits as a whole or, on error, is rolled
                                // back as a whole.
                                trans.Commit();
                                return res;
                            }
                            catch
                            {
                                trans.Rollback();
                                throw;
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Allows up to three retries, four attempts in all. If every attempt fails, the
                // innermost call (retryCnt 3) logs its error and returns 0, and each outer call
                // sees 0 >= 0 and returns it without logging, so one failure is logged once. A
                // retry that succeeds returns its row count instead.
                if (retryCnt < 3)
                {
                    int res2 = ExecuteCommand(command, retryCnt + 1);
                    if (res2 >= 0)
                    {
                        return res2;
                    }
                }

                SystemLogger.Info(LogEventType.COMM, err.ToString());
                // 0 is also the result for zero affected rows, so the value alone cannot tell a
                // failure from no change.
                return 0;
            }
        }

        /// <summary>
        /// 非取得SQLコマンド(挿入、更新、削除等)を実行する(パラメータ付きで実行)
        /// </summary>
        /// <param name="command">Sqlコマンド</param>
        /// <param name="parameters">パラメータ</param>
        /// <returns></returns>
        public int ExecuteCommand(string command, List<SqliteCommandParameter> parameters, int retryCnt = 0)
        {
            if (_Connection == null)
            {
                if (!this.Open())
                {
                    return 0;
                }
            }

            try
            {
                lock (_Lock)
                {
                    using (SqliteTransaction trans = _Connection.BeginTransaction())
                    {
                        using (SqliteCommand cmd = _Connection.CreateCommand())
                        {
                            try
                            {
                                cmd.CommandText = command;
                                foreach (SqliteCommandParameter parameter in parameters)
                                {
                                    // Each parameter is bound by name with its own SqliteType. A
                                    // null list throws inside the try, so after the retries the
                                    // call ends as a logged 0.
                                    cmd.Parameters.Add(parameter.ParameterName, parameter.Type).Value = parameter.GetValue();
                                }
                                int res = cmd.ExecuteNonQuery();
                                trans.Commit();
                                return res;
                            }
                            catch
                            {
                                trans.Rollback();
                                throw;
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                if (retryCnt < 3)
                {
                    // Retries reuse the same parameter list and bind every value again to a new
                    // command.
                    int res2 = ExecuteCommand(command, parameters, retryCnt + 1);
                    if (res2 >= 0)
                    {
                        return res2;
                    }
                }

                SystemLogger.Info(LogEventType.COMM, err.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Selectコマンドを実行し結果を出力
        /// </summary>
        /// <param name="selectCommand"></param>
        /// <param name="selectCulumnName"></param>
        /// <param name="readData"></param>
        /// <returns></returns>
        public bool ExecuteSelectCommand(string selectCommand, string selectCulumnName,
            out List<Dictionary<string, object>> readData)
        {
            // Created first so that readData is never null, even on failure; rows read before an
            // error stay in it although false is returned.
            readData = new List<Dictionary<string, object>>();

            if (_Connection == null)
            {
                if (!this.Open())
                {
                    return false;
                }
            }

            try
            {
                lock (_Lock)
                {
                    using (SqliteTransaction trans = _Connection.BeginTransaction())
                    {
                        using (SqliteCommand cmd = _Connection.CreateCommand())
                        {
                            try
                            {
                                cmd.CommandText = selectCommand;
                                // Names are split on ',' and used unchanged as both dictionary
                                // keys and column lookups, so the list must have no spaces around
                                // the commas, e.g. "id,name" and not "id, name".
                                string[] culumnNames = selectCulumnName.Split(new Char[] { ',' });
                                if (culumnNames.Length == 0)
                                {
                                    return false;
                                }

                                using (SqliteDataReader reader = cmd.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        Dictionary<string, object> data = new Dictionary<string, object>();
                                        // With "*", the columns are keyed Culumn1, Culumn2 and so
                                        // on by position, and every row is read.
                                        if (culumnNames[0] == "*")
                                        {
                                            for (int i = 0; i < reader.FieldCount; i++)
                                            {
                                                // Values are stored as the reader returns them, with
                                                // DBNull.Value for SQL NULL.
                                                data.Add("Culumn" + (i + 1).ToString(), reader[i]);
                                            }
                                            readData.Add(data);
                                            continue;
                                        }

                                        foreach (string name in culumnNames)
                                        {
                                            // The indexer looks the column up by name; a name that
                                            // is not in the result throws, which rolls back and
                                            // returns false.
                                            data.Add(name, reader[name]);
                                        }
                                        readData.Add(data);
                                    }
                                }
                                // The transaction only reads, so committing just ends it.
                                trans.Commit();
                            }
                            catch
                            {
                                trans.Rollback();
                                throw;
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                SystemLogger.Info(LogEventType.COMM, err.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// 最初の１行目の最初の１項目のみ取得する
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public object ExecuteScalar(string command)
        {
            if (_Connection == null)
            {
                if (!this.Open())
                {
                    // A connection failure returns the boxed int 0, the same value a failed query
                    // returns below, while a query with no rows yields null.
                    return 0;
                }
            }

            try
            {
                lock (_Lock)
                {
                    using (SqliteTransaction trans = _Connection.BeginTransaction())
                    {
                        using (SqliteCommand cmd = _Connection.CreateCommand())
                        {
                            try
                            {
                                cmd.CommandText = command;
                                object ret = cmd.ExecuteScalar();
                                trans.Commit();
                                return ret;
                            }
                            catch
                            {
                                trans.Rollback();
                                throw;
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                SystemLogger.Info(LogEventType.COMM, err.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 新規でDBを作成する
        /// </summary>
        /// <param name="isOverride"></param>
        /// <returns></returns>
        public virtual bool CreateNewDatabaseFile(bool isOverride = false)
        {
            try
            {
                if (File.Exists(_DatabaseFilePath))
                {
                    // 上書き指定が無い場合は作成しない
                    if (!isOverride) return false;
                    // Deleting first makes Open create an empty file in its place; if a connection
                    // is already open, Open returns true without touching the file.
                    File.Delete(_DatabaseFilePath);
                }
                if (!Open()) return false;
            }
            catch (Exception err)
            {
                SystemLogger.Info(LogEventType.COMM, err.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// DBファイル内にテーブルが存在するかチェック
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public bool IsTableExists(string tableName)
        {
            // Quotes are doubled because the name sits inside a literal. For device_information
            // the query becomes "select count(*) from sqlite_master  where type='table' AND
            // name='device_information'".
            string condLikeCommand = String.Format("type='table' AND name='{0}'", tableName?.Replace("'", "''"));
            SqliteCommandCreator creator = new SqliteCommandCreator();
            string command = creator.CreateSelectCommand(String.Format(SqliteCommandCreator.SelectCountRecordCulumnFormat, '*'),
                SqliteCommandCreator.TableName_SqliteMaster, condLikeCommand);
            // count returns a 64-bit integer, which is converted here; a failed query returns 0,
            // so errors read as "table absent".
            int cnt = Convert.ToInt32(this.ExecuteScalar(command));

            return (cnt > 0);
        }

        /// <summary>
        /// カラムが存在するか確認
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public bool IsColumnExists(string tableName, string columnName)
        {
            if (_Connection == null)
            {
                //新規にコネクション開始
                if (!Open())
                {
                    return false;
                }
            }

            SqliteCommandCreator creator = new SqliteCommandCreator();
            string command = creator.CreatePragmaTableInfoCommand(tableName);
            try
            {
                lock (_Lock)
                {
                    using (SqliteTransaction trans = _Connection.BeginTransaction())
                    {
                        using (SqliteCommand cmd = _Connection.CreateCommand())
                        {
                            try
                            {
                                cmd.CommandText = command;
                                using (SqliteDataReader reader = cmd.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        // table_info yields one row per column of the table, with
                                        // the column's name in "name"; an unknown table yields no
                                        // rows and therefore false.
                                        string name = reader.GetString(reader.GetOrdinal(SqliteCommandCreator.CulumnName_Name));
                                        // The match is exact and case-sensitive.
                                        if (name.Equals(columnName))
                                        {
                                            // Returning here disposes the transaction without a
                                            // commit, which only ends a read-only transaction.
                                            return true;
                                        }
                                    }
                                }

                                //正常終了
                                trans.Commit();
                            }
                            catch
                            {
                                trans.Rollback();
                                throw;
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                SystemLogger.Info(LogEventType.COMM, err.ToString());
            }

            // Reached when no row matched or when an error was logged.
            return false;
        }

        /// <summary>
        /// Androidでのテーブルのカラム変更はAlterコマンドが使用できない為、再度テーブルを作成する必要がある。
        /// その為、既存のテーブルを削除する必要がある。
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public bool DeleteTable(string tableName)
        {
            SqliteCommandCreator creator = new SqliteCommandCreator();
            string command = creator.DropTableCommand(tableName);
            // A DROP reports 0 affected rows, so success is judged by whether the table is gone.
            this.ExecuteCommand(command);
            // The drop text has no "if exists", so dropping a table that is already absent fails
            // and is logged after the retries. This check still finds no table, so the method
            // returns true.
            return !this.IsTableExists(tableName);
        }

        /// <summary>
        /// Static, so one lock serializes the commands of every instance; it guards command
        /// execution only, not Open or Close.
        /// </summary>
        protected static object _Lock = new object();
    }
}
