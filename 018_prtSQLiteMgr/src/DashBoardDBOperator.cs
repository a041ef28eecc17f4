using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;
using prtSQLiteMgr.Common;
using Resources;

namespace prtSQLiteMgr
{
    /// <summary>
    /// Relies on members inherited through SqliteDBOperator: the connection cv, the values cw and
    /// cx, the lock object cy, and the ExecuteCommand, ExecuteSelectCommand, IsTableExists,
    /// IsColumnExists and DeleteTable helpers.
    /// </summary>
    public class DashBoardDBOperator : SqliteDBOperator
    {
        const string CurrentFormatVersion = "2.5";
        /// <summary>
        /// Set only by CreateInstance; Instance returns null until that has run, and each further
        /// CreateInstance call replaces the stored object.
        /// </summary>
        static DashBoardDBOperator instance;
        /// <summary>
        /// Produces every SQL text this class runs; the class itself only executes what the creator
        /// returns.
        /// </summary>
        DashBoardDBCommandCreator commandCreator = new DashBoardDBCommandCreator();
        /// <summary>
        /// Rows seeded by InsertMasterMaintenanceIds: IDs 1 and 2, each paired with a name taken
        /// from StringTable.
        /// </summary>
        Dictionary<int, string> maintenanceIdNames = new Dictionary<int, string>() { { 1, StringTable.Ρ() }, { 2, StringTable.Σ() } };
        /// <summary>
        /// Seed rows for InsertMasterConsumablesIds; a single entry with ID 1.
        /// </summary>
        Dictionary<int, string> consumablesIdNames = new Dictionary<int, string>() { { 1, StringTable.Τ() } };
        /// <summary>
        /// Private, so instances come only from CreateInstance. The file path is copied into cw and
        /// the second argument into cx before Initialize, because Initialize and Open read both.
        /// </summary>
        DashBoardDBOperator(string a, string b) : base(a, b) { cw = a; cx = b; Initialize(); }
        public static DashBoardDBOperator Instance { get { return instance; } }
        /// <summary>
        /// Building the instance also creates and opens the database as a side effect; the second
        /// connection argument is taken from DatabaseSettings.cz.
        /// </summary>
        public static DashBoardDBOperator CreateInstance(string databeseFilePath)
        {
            var userName = DatabaseSettings.cz;
            instance = new DashBoardDBOperator(databeseFilePath, userName);
            return instance;
        }
        /// <summary>
        /// A missing file is built from scratch with the current schema. CreateNewDatabaseFile
        /// opens the connection itself, so the following Open finds cv set and returns true at
        /// once.
        /// </summary>
        bool Initialize() { if (!File.Exists(cw)) { CreateNewDatabaseFile(); } if (!Open()) { return false; } return true; }
        /// <summary>
        /// Opens the shared connection once and keeps it in cv; later calls reuse it.
        /// </summary>
        public override bool Open()
        {
            // A non-null cv means an earlier call succeeded, so nothing is reopened.
            if (cv != null) { return true; }
            // The connection string is built from cw and cx. DefaultTimeout of 1 gives each
            // command one second before it times out, and the journal-setting command runs right
            // after opening so that setting is in place before any other command on this
            // connection. Any failure is logged and cv is reset to null, so a later Open starts
            // again from scratch.
            try { var co = new SqliteCommandCreator(); cv = new SqliteConnection(co.CreateConnectCommand(cw, cx)); cv.DefaultTimeout = 1; cv.Open(); using (var command = cv.CreateCommand()) { command.CommandText = commandCreator.CreateSettingJournalCommand(); command.ExecuteNonQuery(); } }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); cv = null; return false; }
            return true;
        }
        /// <summary>
        /// Upgrades an existing file in place. Every step below compares against the version read
        /// before anything changes, and the steps are ordered by threshold, so an older file passes
        /// through every later step. Example: a stored "1.8" skips the steps up to 1.7 and runs the
        /// 1.8, 2.0, 2.1, 2.2, 2.3 and 2.4 steps in that order; a stored "1.9" starts at the 2.0
        /// step; a version above 2.4 runs none.
        /// </summary>
        public override bool TakeOverNewFormatVersion()
        {
            // Without a readable version row the method returns false and nothing is changed.
            string formatVersion = ""; string commandText = ""; if (!SelectFormatVersion(out formatVersion)) { return false; }
            // When the stored version differs from StringTable.Π(), every row of the table
            // SelectFormatVersion reads is deleted and one row holding Π is inserted, so the file
            // ends with a single version row. formatVersion itself keeps the old value, and that
            // old value is what the threshold checks below compare. An empty version leaves the
            // table as it is.
            if (!System.String.IsNullOrEmpty(formatVersion)) { if (formatVersion != StringTable.Π()) { commandText = commandCreator.CreateDeleteCommand(StringTable.Β()); ExecuteCommand(commandText); commandText = commandCreator.CreateInsertCommandToFormatVersion(new List<string>() { StringTable.Π() }); ExecuteCommand(commandText); } }
            // double.Parse runs on each line and throws if the version is empty or not a number;
            // it always reads '.' as the decimal separator, whatever the current culture.
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 1.0) { if (IsTableExists(StringTable.Text4958Len16())) { DeleteTable(StringTable.Text4958Len16()); } using (var command = cv.CreateCommand()) { commandText = commandCreator.BuildJobDataTable(); ExecuteCommand(commandText); } }
            // Step for 1.1 and older: creates the history tables and seeds their master ID rows.
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 1.1) { using (var command = cv.CreateCommand()) { CreateHistoryTables(); } }
            // For 1.2 and older, the table named by Text3820Len26 is removed with DeleteTable if
            // present and then built again with BuildErrorHistoryTable.
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 1.2) { if (IsTableExists(StringTable.Text3820Len26())) { DeleteTable(StringTable.Text3820Len26()); } using (var command = cv.CreateCommand()) { commandText = commandCreator.BuildErrorHistoryTable(); ExecuteCommand(commandText); } }
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 1.3) { using (var command = cv.CreateCommand()) { AddSerialIndexes(); } }
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 1.4) { using (var command = cv.CreateCommand()) { UpdateExchangeHistoryIndexes(); } }
            // Step for 1.5 and older: adds one guarded index.
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 1.5) { AddJobIdTimeIndex(); }
            // For 1.6 and older, the table named by Text15092Len42 is removed if present and
            // created again with BuildHeadExchangeTable.
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 1.6) { if (IsTableExists(StringTable.Text15092Len42())) { DeleteTable(StringTable.Text15092Len42()); } commandText = commandCreator.BuildHeadExchangeTable(); ExecuteCommand(commandText); }
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 1.7) { AddDeviceInfoTables(); }
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 1.8) { AddSubscriptionTables(); }
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 2.0) { AddInkExchangeSerialColumn(); }
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 2.1) { AddIupAndAggregateTables(); }
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 2.2) { AddSerialNoTimeColumns(); }
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 2.3) { AddIupAppDataTable(); }
            if (double.Parse(formatVersion, CultureInfo.InvariantCulture) <= 2.4) { AddUploadFileHashTable(); }
            // true here means the version was read; the step helpers log their own failures and
            // report them only through their own results.
            return true;
        }
        /// <summary>
        /// Builds the complete current schema in a new file, tagged with version StringTable.Π().
        /// With isOverride false an existing file is left alone and false is returned; with true
        /// the file is deleted first. Any exception is logged and turns into false.
        /// </summary>
        public override bool CreateNewDatabaseFile(bool isOverride = false)
        {
            try
            {
                if (File.Exists(cw)) { if (!isOverride) { return false; } File.Delete(cw); }
                // Open reuses the connection if cv is already set; otherwise it opens the path in
                // cw.
                if (!Open()) { return false; }
                using (var command = cv.CreateCommand())
                {
                    // The version table and its single row come first, so the file carries
                    // StringTable.Π() before any other table is made.
                    string commandText = commandCreator.BuildFormatVersionTable(); ExecuteCommand(commandText);
                    commandText = commandCreator.CreateInsertCommandToFormatVersion(new List<string>() { StringTable.Π() }); ExecuteCommand(commandText); commandText = commandCreator.BuildMasterPrinterIdTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildStatusDataTable(); ExecuteCommand(commandText);
                    commandText = commandCreator.BuildJobDataTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildPeriodicDataTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildStatusHistoryTable(); ExecuteCommand(commandText);
                    // UpdateExchangeHistoryIndexes runs after CreateHistoryTables, and besides its
                    // indexes it builds three more tables of its own.
                    CreateHistoryTables(); UpdateExchangeHistoryIndexes(); commandText = commandCreator.BuildDeviceInfoTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildCutJobDataTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildCautionHistoryTable(); ExecuteCommand(commandText);
                    commandText = commandCreator.BuildPrinterSubscriptionTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildErrorNotifyHistoryTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildOrganizationDataTable(); ExecuteCommand(commandText);
                    commandText = commandCreator.BuildIupJobDataTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildIupAppDataTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildCurrentErrorDataTable(); ExecuteCommand(commandText);
                    commandText = commandCreator.BuildDailyPrintAggregateTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildDailyInkAggregateTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildProcessLastRunTimesTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildUploadFileHashTable(); ExecuteCommand(commandText);
                }
            }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
        /// <summary>
        /// Creates the history tables and both master ID tables. Each master table is filled right
        /// after it is created, because the insert helpers need it to exist. Failed inserts are
        /// handled inside those helpers, so only a failed build command ends this method with
        /// false.
        /// </summary>
        bool CreateHistoryTables()
        {
            try
            {
                string commandText = commandCreator.BuildMachineStateHistoryTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildMaintenanceHistoryTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildConsumablesExchangeTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildInkExchangeTable();
                ExecuteCommand(commandText); commandText = commandCreator.BuildHeadExchangeTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildErrorHistoryTable(); ExecuteCommand(commandText); commandText = commandCreator.BuildMasterMaintenanceIdTable(); ExecuteCommand(commandText);
                InsertMasterMaintenanceIds(); commandText = commandCreator.BuildMasterConsumablesIdTable(); ExecuteCommand(commandText); InsertMasterConsumablesIds();
            }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
        /// <summary>
        /// Adds the serial index to each of seven tables. Each command runs only when
        /// IsColumnExists does not find StringTable.Ο() on that table, so tables that already have
        /// it are skipped. The first exception stops the remaining tables.
        /// </summary>
        bool AddSerialIndexes()
        {
            string cmd = "";
            try
            {
                if (!IsColumnExists(StringTable.Text14852Len22(), StringTable.Ο())) { cmd = commandCreator.BuildSerialIndexCommand(StringTable.Text14852Len22()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text4958Len16(), StringTable.Ο())) { cmd = commandCreator.BuildSerialIndexCommand(StringTable.Text4958Len16()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text686Len38(), StringTable.Ο())) { cmd = commandCreator.BuildSerialIndexCommand(StringTable.Text686Len38()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text15714Len56(), StringTable.Ο())) { cmd = commandCreator.BuildSerialIndexCommand(StringTable.Text15714Len56()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text1902Len40(), StringTable.Ο())) { cmd = commandCreator.BuildSerialIndexCommand(StringTable.Text1902Len40()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text15092Len42(), StringTable.Ο())) { cmd = commandCreator.BuildSerialIndexCommand(StringTable.Text15092Len42()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text3820Len26(), StringTable.Ο())) { cmd = commandCreator.BuildSerialIndexCommand(StringTable.Text3820Len26()); ExecuteCommand(cmd); }
            }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
        /// <summary>
        /// Adds four indexes, each guarded by IsColumnExists for its own name, then builds three
        /// tables without any check. Used by both the 1.4 upgrade step and CreateNewDatabaseFile.
        /// </summary>
        bool UpdateExchangeHistoryIndexes()
        {
            string cmd = "";
            try
            {
                // The two commands for Text1902Len40 are checked separately, so an existing entry
                // for one does not block the other.
                if (!IsColumnExists(StringTable.Text1902Len40(), StringTable.Λ())) { cmd = commandCreator.BuildSerialDescIndexCommand(StringTable.Text1902Len40()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text1902Len40(), StringTable.Μ())) { cmd = commandCreator.BuildSerialDateIndexCommand(StringTable.Text1902Len40()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text15092Len42(), StringTable.Ι())) { cmd = commandCreator.BuildSerialTimeIndexCommand(StringTable.Text15092Len42()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text15092Len42(), StringTable.Ξ())) { cmd = commandCreator.BuildJobIdIndexCommand(StringTable.Text15092Len42()); ExecuteCommand(cmd); }
                cmd = commandCreator.BuildVersionHistoryTable(); ExecuteCommand(cmd); cmd = commandCreator.BuildRunningHistoryTable(); ExecuteCommand(cmd); cmd = commandCreator.BuildHistoryAggregateTable(); ExecuteCommand(cmd);
            }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
        /// <summary>
        /// Upgrade step for 1.5 and older: one guarded index on the table named by Text4958Len16,
        /// which SelectJobDataTable also reads.
        /// </summary>
        bool AddJobIdTimeIndex()
        {
            string cmd = "";
            try
            {
                if (!IsColumnExists(StringTable.Text4958Len16(), StringTable.Κ())) { cmd = commandCreator.BuildJobIdTimeIndexCommand(StringTable.Text4958Len16()); ExecuteCommand(cmd); }
            }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
        /// <summary>
        /// Upgrade step for 1.7 and older: creates two tables, runs an update on Text1902Len40 only
        /// when Θ is absent there, then creates one more table. An exception skips whatever
        /// remains.
        /// </summary>
        bool AddDeviceInfoTables()
        {
            string cmd = "";
            try
            {
                cmd = commandCreator.BuildDeviceInfoTable(); ExecuteCommand(cmd); cmd = commandCreator.BuildCutJobDataTable(); ExecuteCommand(cmd); if (!IsColumnExists(StringTable.Text1902Len40(), StringTable.Θ())) { cmd = commandCreator.BuildSerialOnlyUpdateCommand(StringTable.Text1902Len40()); ExecuteCommand(cmd); }
                cmd = commandCreator.BuildCautionHistoryTable(); ExecuteCommand(cmd);
            }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
        /// <summary>
        /// Upgrade step for 1.8 and older; CreateNewDatabaseFile builds the same three tables.
        /// </summary>
        bool AddSubscriptionTables()
        {
            string cmd = "";
            try
            {
                cmd = commandCreator.BuildPrinterSubscriptionTable(); ExecuteCommand(cmd); cmd = commandCreator.BuildErrorNotifyHistoryTable(); ExecuteCommand(cmd); cmd = commandCreator.BuildOrganizationDataTable(); ExecuteCommand(cmd);
            }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
        /// <summary>
        /// Upgrade step for 2.0 and older: one update on Text1902Len40, skipped when IsColumnExists
        /// already finds Η.
        /// </summary>
        bool AddInkExchangeSerialColumn()
        {
            string cmd = "";
            try
            {
                if (!IsColumnExists(StringTable.Text1902Len40(), StringTable.Η())) { cmd = commandCreator.BuildSerialNoUpdateCommand(StringTable.Text1902Len40()); ExecuteCommand(cmd); }
            }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
        /// <summary>
        /// Upgrade step for 2.1 and older: five table builds in a fixed order. A throw stops at the
        /// failing one and returns false.
        /// </summary>
        bool AddIupAndAggregateTables()
        {
            string cmd = "";
            try
            {
                cmd = commandCreator.BuildIupJobDataTable(); ExecuteCommand(cmd); cmd = commandCreator.BuildCurrentErrorDataTable(); ExecuteCommand(cmd); cmd = commandCreator.BuildDailyPrintAggregateTable(); ExecuteCommand(cmd); cmd = commandCreator.BuildDailyInkAggregateTable(); ExecuteCommand(cmd);
                cmd = commandCreator.BuildProcessLastRunTimesTable(); ExecuteCommand(cmd);
            }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
        /// <summary>
        /// Upgrade step for 2.2 and older: the same update builder is applied to six tables, each
        /// only when Ζ is not yet found there, so a partly upgraded file gets only the missing
        /// ones.
        /// </summary>
        bool AddSerialNoTimeColumns()
        {
            string cmd = "";
            try
            {
                if (!IsColumnExists(StringTable.Text1902Len40(), StringTable.Ζ())) { cmd = commandCreator.BuildSerialNoTimeUpdateCommand(StringTable.Text1902Len40()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text686Len38(), StringTable.Ζ())) { cmd = commandCreator.BuildSerialNoTimeUpdateCommand(StringTable.Text686Len38()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text3820Len26(), StringTable.Ζ())) { cmd = commandCreator.BuildSerialNoTimeUpdateCommand(StringTable.Text3820Len26()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text18364Len30(), StringTable.Ζ())) { cmd = commandCreator.BuildSerialNoTimeUpdateCommand(StringTable.Text18364Len30()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text15092Len42(), StringTable.Ζ())) { cmd = commandCreator.BuildSerialNoTimeUpdateCommand(StringTable.Text15092Len42()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text15714Len56(), StringTable.Ζ())) { cmd = commandCreator.BuildSerialNoTimeUpdateCommand(StringTable.Text15714Len56()); ExecuteCommand(cmd); }
            }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
        /// <summary>
        /// Upgrade step for 2.3 and older; builds one table.
        /// </summary>
        bool AddIupAppDataTable()
        {
            string cmd = "";
            try
            {
                cmd = commandCreator.BuildIupAppDataTable(); ExecuteCommand(cmd);
            }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
        /// <summary>
        /// Upgrade step for 2.4 and older: builds one table, then adds up to three columns, each
        /// only when IsColumnExists does not find it. Two go on Text64Len42, which
        /// SelectDailyPrintAggregateTable reads, and one goes on Text1902Len40.
        /// </summary>
        bool AddUploadFileHashTable()
        {
            string cmd = "";
            try
            {
                cmd = commandCreator.BuildUploadFileHashTable(); ExecuteCommand(cmd);
                if (!IsColumnExists(StringTable.Text64Len42(), StringTable.Γ())) { cmd = commandCreator.CreateAddPrintVolumeColumnCommand(StringTable.Text64Len42()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text64Len42(), StringTable.Δ())) { cmd = commandCreator.CreateAddPrintHeightColumnCommand(StringTable.Text64Len42()); ExecuteCommand(cmd); }
                if (!IsColumnExists(StringTable.Text1902Len40(), StringTable.Ε())) { cmd = commandCreator.CreateAddTankTagColumnCommand(StringTable.Text1902Len40()); ExecuteCommand(cmd); }
            }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
        /// <summary>
        /// Inserts one row per entry of maintenanceIdNames. Each insert has its own try/catch, so a
        /// failing row is logged and the loop continues. The method returns true in every case.
        /// </summary>
        bool InsertMasterMaintenanceIds()
        {
            foreach (var row in maintenanceIdNames)
            {
                try
                {
                    string commandText = commandCreator.CreateInsertCommandToMasterMaintenanceId(row.Key, row.Value);
                    ExecuteCommand(commandText);
                }
                catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); }
            }
            return true;
        }
        /// <summary>
        /// Same pattern as InsertMasterMaintenanceIds, applied to consumablesIdNames: failures are
        /// logged per row and the result is always true.
        /// </summary>
        bool InsertMasterConsumablesIds()
        {
            foreach (var row in consumablesIdNames)
            {
                try
                {
                    string commandText = commandCreator.CreateInsertCommandToMasterConsumablesId(row.Key, row.Value);
                    ExecuteCommand(commandText);
                }
                catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); }
            }
            return true;
        }
        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for
        /// example, a'b becomes a''b. Null comes back as null. Only SelectStatusWithDate applies
        /// it; the other Select methods take their where text as given.
        /// </summary>
        static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Reads the stored format version as text. version starts as an empty string and stays
        /// that way on any failure. The method returns true only when some row carries the column.
        /// An empty result set gives false, which TakeOverNewFormatVersion treats as unreadable.
        /// </summary>
        public bool SelectFormatVersion(out string version)
        {
            version = "";
            try
            {
                var columnName = StringTable.Α();
                string commandText = commandCreator.CreateSelectCommand(columnName, StringTable.Β());
                var outList = new List<Dictionary<string, object>>();
                if (!ExecuteSelectCommand(commandText, columnName, out outList)) { return false; }
                foreach (var row in outList)
                {
                    object value;
                    // Only the first row that has the column is used; later rows are ignored.
                    if (row.TryGetValue(columnName, out value)) { version = value.ToString(); return true; }
                }
            }
            catch (System.Exception e)
            {
                prtSQLiteMgr.Common.Log.InfoLog(e.ToString());
                return false;
            }
            return false;
        }

        /// <summary>
        /// Builds a map from the value of column ΐ to the selected status value, using
        /// SelectNewestStatusDataRecord grouped by ΐ. The selected expression is the
        /// StringTable.Ό() format filled with Ύ plus the suffix Ώ, but rows are looked up by the
        /// formatted part alone. A duplicate key, or a value that is not a string, throws inside
        /// the loop; that is logged and returns false. No rows at all still returns true with an
        /// empty map.
        /// </summary>
        public bool SelectLatestStatusRecords(out Dictionary<string, string> results)
        {
            results = new Dictionary<string, string>();
            try
            {
                var outList = new List<Dictionary<string, object>>();
                string whereClause = System.String.Format(StringTable.Ό(), StringTable.Ύ()) + StringTable.Ώ();
                SelectNewestStatusDataRecord(whereClause, StringTable.ΐ(), out outList);
                foreach (var row in outList)
                {
                    // A row missing either column is skipped rather than causing a failure.
                    object bin; object serialNo; if (row.TryGetValue(System.String.Format(StringTable.Ό(), StringTable.Ύ()), out bin) && row.TryGetValue(StringTable.ΐ(), out serialNo)) { results.Add((string)serialNo, (string)bin); }
                }
            }
            catch (System.Exception e)
            {
                prtSQLiteMgr.Common.Log.InfoLog(e.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Collects every byte[] value of column Text8700Len32 from the Text14852Len22 table for
        /// one serialNo and date. Both values are escaped before they are formatted into the where
        /// clause. Zero matches are logged with both values and reported as false. Any exception,
        /// such as a value that is not byte[], also gives false.
        /// </summary>
        public bool SelectStatusWithDate(string serialNo, string date, out List<byte[]> statusBin)
        {
            statusBin = new List<byte[]>();
            try
            {
                var outList = new List<Dictionary<string, object>>();
                string whereClause = System.String.Format(StringTable.Text21158Len88(), EscapeSqlLiteral(serialNo), EscapeSqlLiteral(date));
                SelectStatusDataTable(StringTable.Text8700Len32(), whereClause, out outList);
                foreach (var row in outList)
                { object bin; if (row.TryGetValue(StringTable.Text8700Len32(), out bin)) { statusBin.Add((byte[])bin); } }
                if (statusBin.Count == 0) { Log.InfoLog(StringTable.Έ() + serialNo + StringTable.Ή() + date + StringTable.Ί()); return false; }
            }
            catch (System.Exception e)
            { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
        /// <summary>
        /// Runs a one-column SELECT on the Text14852Len22 table with the given where text. The
        /// column name is also the key under which each row's value appears in result. Exceptions
        /// are not caught here.
        /// </summary>
        public bool SelectStatusDataTable(string selectCulumnName, string where, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text14852Len22(), where);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        /// <summary>
        /// Same as SelectStatusDataTable, except the creator gets a group-by column instead of a
        /// filter.
        /// </summary>
        public bool SelectNewestStatusDataRecord(string selectCulumnName, string group, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommandGroupBy(selectCulumnName, StringTable.Text14852Len22(), group);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }

        /// <summary>
        /// A null or empty whereLike selects without a where clause; any other text goes to the
        /// creator as the filter.
        /// </summary>
        public bool SelectMasterPrinterIdTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText;
            if (System.String.IsNullOrEmpty(whereLike))
            {
                commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text14874Len58());
            }
            else
            {
                commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text14874Len58(), whereLike);
            }
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        /// <summary>
        /// Typical of the Select methods below: builds a one-column SELECT on a fixed table, passes
        /// the caller's where text unescaped, and returns whatever ExecuteSelectCommand reports,
        /// with rows keyed by the column name.
        /// </summary>
        public bool SelectStatusHistoryTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text5218Len28(), whereLike);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectMachineStateHistoryTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text15852Len42(), whereLike);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectMaintenanceHistoryTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text686Len38(), whereLike);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectInkExchangeHistoryTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text1902Len40(), whereLike);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectHeadExchangeHistoryTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text15092Len42(), whereLike);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectConsumableExchangeHistoryTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text15714Len56(), whereLike);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        /// <summary>
        /// Also writes the full command text to the info log before running it, as the cut-job and
        /// both IUP variants below do.
        /// </summary>
        public bool SelectJobDataTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text4958Len16(), whereLike);
            Log.InfoLog(commandText);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectCutJobDataTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text10550Len24(), whereLike);
            Log.InfoLog(commandText);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }

        public bool SelectIUPJobDataTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text21134Len24(), whereLike);
            Log.InfoLog(commandText);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectIUPAppDataTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text12244Len24(), whereLike);
            Log.InfoLog(commandText);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectErrorHistoryTable(string selectCulumnName, string where, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text3820Len26(), where);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectCautionHistoryTable(string selectCulumnName, string where, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text18364Len30(), where);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectRunningHistoryTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text16358Len30(), whereLike);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }

        public bool SelectHistoryAggregateTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text6812Len34(), whereLike);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectDailyPrintAggregateTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text64Len42(), whereLike);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectDailyInkAggregateTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text19894Len38(), whereLike);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectCurrentErrorDataTable(string selectCulumnName, string whereLike, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text16180Len36(), whereLike);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectVersionHistoryTable(string selectCulumnName, string where, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text18046Len30(), where);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        /// <summary>
        /// No where clause, so every row of the Text15000Len36 table is returned.
        /// </summary>
        public bool SelectDeviceInfo(string selectCulumnName, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text15000Len36());
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectMasterPrinterSubscriptionTable(string selectCulumnName, string where, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text2320Len54(), where);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectErrorNotifyHistoryTable(string selectCulumnName, string where, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text16122Len40(), where);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelecOrganizationDataTable(string selectCulumnName, string where, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text3144Len34(), where);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        /// <summary>
        /// Unfiltered, like SelectDeviceInfo.
        /// </summary>
        public bool SelectProcessLastRunTimesTable(string selectCulumnName, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text14932Len44());
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        /// <summary>
        /// Of the two overloads, this one returns all rows and the next filters with the caller's
        /// where text.
        /// </summary>
        public bool SelectUploadFileHashTable(string selectCulumnName, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text1552Len32());
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        public bool SelectUploadFileHashTable(string selectCulumnName, string where, out List<Dictionary<string, object>> result)
        {
            result = new List<Dictionary<string, object>>();
            string commandText = commandCreator.CreateSelectCommand(selectCulumnName, StringTable.Text1552Len32(), where);
            return ExecuteSelectCommand(commandText, selectCulumnName, out result);
        }
        /// <summary>
        /// Runs the vacuum command directly on cv while holding the lock on cy. If cv is null or
        /// the command fails, the exception is logged and false is returned.
        /// </summary>
        public bool VacuumDatabase()
        {
            try
            {
                lock (cy)
                {
                    using (var command = cv.CreateCommand())
                    { command.CommandText = commandCreator.CreateVacuumCommand(); command.ExecuteNonQuery(); }
                }
            }
            catch (System.Exception e) { prtSQLiteMgr.Common.Log.InfoLog(e.ToString()); return false; }
            return true;
        }
    }
}
