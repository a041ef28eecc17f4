using System;
using System.Collections.Generic;
using System.Globalization;
using MainCtrl;

namespace Galtenex.Data.Settings
{
    /// <summary>
    /// RunningDataDB の process_last_run_times テーブル(Key, DateTime)の読み書き
    /// </summary>
    internal static class DashboardDB
    {
        private const string ColumnKey = "Key";
        private const string ColumnDateTime = "DateTime";
        private const string KeyDailyAggregateDate = "DailyAggregateDate";
        private const string KeyCurrentErrorExportDate = "CurrentErrorExportDate";
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        public static bool RetrieveProcessLastRunTimes(out ProcessLastRunTimes lastRunTimes)
        {
            lastRunTimes = null;
            DashBoardDBOperator db = DashBoardDBOperator.Instance;
            if (db == null || !db.SelectProcessLastRunTimesTable(ColumnKey + "," + ColumnDateTime, out List<Dictionary<string, object>> records))
                return false;

            var values = new Dictionary<string, DateTime>();
            foreach (Dictionary<string, object> record in records)
            {
                if (DateTime.TryParseExact(Convert.ToString(record[ColumnDateTime]), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime value))
                    values[Convert.ToString(record[ColumnKey])] = value;
            }

            if (!values.TryGetValue(KeyDailyAggregateDate, out DateTime dailyAggregateDate) ||
                !values.TryGetValue(KeyCurrentErrorExportDate, out DateTime currentErrorExportDate))
                return false;

            lastRunTimes = new ProcessLastRunTimes(dailyAggregateDate, currentErrorExportDate);
            return true;
        }

        public static bool DeleteProcessLastRunTimesToDB()
        {
            DashBoardDBOperator db = DashBoardDBOperator.Instance;
            return db != null && db.ExecuteCommand(new DashBoardDBCommandCreator().CreateDeleteCommand(DashBoardDBCommandCreator.TableName_ProcessLastRunTimes)) >= 0;
        }

        public static bool WriteProcessLastRunTimesToDB(ProcessLastRunTimes lastRunTimes)
        {
            DashBoardDBOperator db = DashBoardDBOperator.Instance;
            return db != null &&
                   Insert(db, KeyDailyAggregateDate, lastRunTimes.DailyAggregateDate) &&
                   Insert(db, KeyCurrentErrorExportDate, lastRunTimes.CurrentErrorExportDate);
        }

        private static bool Insert(DashBoardDBOperator db, string key, DateTime value)
        {
            var commandCreator = new DashBoardDBCommandCreator();
            string command = commandCreator.CreateInsertCommandToProcessLastRunTimes(
                new List<string> { key, value.ToString(DateFormat, CultureInfo.InvariantCulture) });
            return db.ExecuteCommand(command, commandCreator.Parameters) == 1;
        }
    }
}
