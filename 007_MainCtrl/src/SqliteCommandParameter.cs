/*
 * Holds one named value, either binary or text, to be bound to a SQLite command parameter; the
 * SQLite type is fixed by which constructor was used. SqliteDBOperator.ExecuteCommand adds each
 * one to the command under ParameterName, with Type and the value from GetValue. ParameterName
 * must therefore match a placeholder in the SQL text, such as "@data".
 */
using System;
using Microsoft.Data.Sqlite;

namespace MainCtrl
{
    /// <summary>
    /// SQLコマンドのパラメータ(非SQL文の場合にパラメータ化してSQLコマンドに渡す必要があるもの)を保存するクラス
    /// </summary>
    public class SqliteCommandParameter
    {
        /// <summary>
        /// SQLiteの型
        /// </summary>
        internal SqliteType Type { get; }
        /// <summary>
        /// SQLパラメータ名
        /// </summary>
        internal string ParameterName { get; } = string.Empty;
        /// <summary>
        /// byte[]型の値
        /// </summary>
        private byte[] ValueByteArray = null;
        /// <summary>
        /// 文字列型の値
        /// </summary>
        private string ValueText = null;

        /// <summary>
        /// バイナリデータからパラメータを作成
        /// </summary>
        /// <param name="value">SQLコマンドに記述できない文言を含んだバイナリ(SQLコマンド中にNULL文字を記述した場合でも正しくデータベースに保存したい場合等)</param>
        /// <param name="parameterName">SQLコマンド中で使用するパラメータ名</param>
        public SqliteCommandParameter(byte[] value, string parameterName)
        {
            // Binding as Blob keeps bytes such as NUL intact, which a literal in the SQL text
            // could not carry.
            Type = SqliteType.Blob;
            ValueByteArray = value;
            ParameterName = parameterName;
        }

        /// <summary>
        /// 文字列からパラメータを作成
        /// </summary>
        public SqliteCommandParameter(string value, string parameterName)
        {
            Type = SqliteType.Text;
            ValueText = value;
            ParameterName = parameterName;
        }

        /// <summary>
        /// 値を取得
        /// </summary>
        /// <returns>Blobの場合はバイト配列、Textの場合は文字列</returns>
        public object GetValue()
        {
            // Each constructor sets only the field that matches Type, so the other field is always
            // null here.
            if (Type == SqliteType.Blob)
            {
                return ValueByteArray;
            }

            return ValueText;
        }
    }
}
