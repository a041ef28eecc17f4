/*
 * Holds one log record, made of an ID, date and time strings and four integer parameters, and can
 * copy itself or render a record as text through a format string.
 */
using System;
using Resources;

namespace prtSQLiteMgr
{
    public class LogData : IdentifiableItem, ICloneable
    {
        #region プロパティ
        public int ID { get; set; }
        /// <summary>
        /// Date and time start as empty strings, so an object made by a constructor that doesn't
        /// set them never holds null there.
        /// </summary>
        public string LogDate { get; set; } = "";
        public string LogTime { get; set; } = "";
        public int Param1 { get; set; }
        public int Param2 { get; set; }
        public int Param3 { get; set; }
        public int Param4 { get; set; }
        #endregion

        #region コンストラクタ
        public LogData()
        {
        }

        public LogData(int id, string logDate, string logTime, int param1, int param2, int param3, int param4)
        {
            this.ID = id;
            this.LogDate = logDate;
            this.LogTime = logTime;
            this.Param1 = param1;
            this.Param2 = param2;
            this.Param3 = param3;
            this.Param4 = param4;
        }

        public LogData(int id)
        {
            this.ID = id;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// MemberwiseClone copies every property; all of them are ints or immutable strings, so the
        /// copy shares no mutable state with the source.
        /// </summary>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Formats the given row's fields, not this instance's, and uses newId in place of row.ID
        /// as placeholder 0.
        /// </summary>
        public string CreateRowStringFromLogData(LogData row, int newId)
        {
            var cmd = String.Format(StringTable.Text16936Len54(),
                          newId,
                          row.LogDate,
                          row.LogTime,
                          row.Param1,
                          row.Param2,
                          row.Param3,
                          row.Param4
                          );
            return cmd;
        }
        #endregion
    }
}
