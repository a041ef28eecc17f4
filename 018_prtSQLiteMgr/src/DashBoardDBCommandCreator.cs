/*
 * Builds the text of SQL commands as plain strings: table creation, inserts, replaces, upserts,
 * updates, deletes, and the index and column-add statements. It does so for a set of per-printer
 * tables named by the constants above. Most templates come from StringTable accessors and are
 * filled with string.Format or joined by concatenation. The list-based builders put the table name
 * at index 0 of the caller's list, so it becomes placeholder {0} and the caller's values follow as
 * {1} onward, already in the template's column order. The scalar builders pass the table name
 * first themselves. Every public builder catches all exceptions and returns string.Empty, so an
 * empty result means failure; the internal Build*Table methods have no catch and let exceptions
 * propagate.
 */
using System.Collections.Generic;
using System.Linq;
using Resources;

namespace prtSQLiteMgr
{
    /// <summary>
    /// Command string creator class for the dashboard plugin
    /// </summary>
    public class DashBoardDBCommandCreator : SqliteCommandCreator
    {
        /// <summary>
        /// Table name : "master_printer_identification"
        /// </summary>
        public const string TableName_MasterPrinterIdentification = "master_printer_identification";

        /// <summary>
        /// Table name : "master_maintenance_id"
        /// </summary>
        public const string TableName_MasterMaintenanceID = "master_maintenance_id";

        /// <summary>
        /// Table name : "master_consumables_id"
        /// </summary>
        public const string TableName_MasterConsumablesID = "master_consumables_id";

        /// <summary>
        /// Table name : "status_data"
        /// </summary>
        public const string TableName_StatusData = "status_data";

        /// <summary>
        /// Table name : "job_data"
        /// </summary>
        public const string TableName_JobData = "job_data";

        /// <summary>
        /// Table name : "job_data_cut"
        /// </summary>
        public const string TableName_CutJobData = "job_data_cut";

        /// <summary>
        /// Table name : "iup_job_data"
        /// </summary>
        public const string TableName_IUPJobData = "iup_job_data";

        /// <summary>
        /// Table name : "iup_app_data"
        /// </summary>
        public const string TableName_IUPAppData = "iup_app_data";

        /// <summary>
        /// Table name : "periodic_data"
        /// </summary>
        public const string TableName_PeriodicData = "periodic_data";

        /// <summary>
        /// Table name : "status_history"
        /// </summary>
        public const string TableName_StatusHistory = "status_history";

        /// <summary>
        /// Table name : "machine_state_history"
        /// </summary>
        public const string TableName_MachineStateHistory = "machine_state_history";

        /// <summary>
        /// Table name : "maintenance_history"
        /// </summary>
        public const string TableName_MaintenanceHistory = "maintenance_history";

        /// <summary>
        /// Table name : "consumables_exchange_history"
        /// </summary>
        public const string TableName_ConsumablesExchangeHistory = "consumables_exchange_history";

        /// <summary>
        /// Table name : "ink_exchange_history"
        /// </summary>
        public const string TableName_InkExchangeHistory = "ink_exchange_history";

        /// <summary>
        /// Table name : "head_exchange_history"
        /// </summary>
        public const string TableName_HeadExchangeHistory = "head_exchange_history";

        /// <summary>
        /// Table name : "error_history"
        /// </summary>
        public const string TableName_ErrorHistory = "error_history";

        /// <summary>
        /// Table name : "caution_history"
        /// </summary>
        public const string TableName_CautionHistory = "caution_history";

        /// <summary>
        /// Table name : "running_history"
        /// </summary>
        public const string TableName_Running_History = "running_history";

        /// <summary>
        /// Table name : "history_aggregate"
        /// </summary>
        public const string TableName_History_Aggregate = "history_aggregate";

        /// <summary>
        /// Table name : "daily_print_aggregate"
        /// </summary>
        public const string TableName_Daily_Print_Aggregate = "daily_print_aggregate";

        /// <summary>
        /// Table name : "daily_ink_aggregate"
        /// </summary>
        public const string TableName_Daily_Ink_Aggregate = "daily_ink_aggregate";

        /// <summary>
        /// Table name : "version_history"
        /// </summary>
        public const string TableName_Version_History = "version_history";

        /// <summary>
        /// Table name : "master_printer_subscription"
        /// </summary>
        public const string TableName_MasterPrinterSubscription = "master_printer_subscription";

        /// <summary>
        /// Table name : "error_notify_history"
        /// </summary>
        public const string TableName_ErrorNotifyHistory = "error_notify_history";

        /// <summary>
        /// Table name : "organization_data"
        /// </summary>
        public const string TableName_OrganizationData = "organization_data";

        /// <summary>
        /// Table name : "current_error_data"
        /// </summary>
        public const string TableName_CurrentErrorData = "current_error_data";

        /// <summary>
        /// Table name : "process_last_run_times"
        /// </summary>
        public const string TableName_ProcessLastRunTimes = "process_last_run_times";

        /// <summary>
        /// Table name : "upload_file_hash"
        /// </summary>
        public const string TableName_UploadFileHash = "upload_file_hash";

        /// <summary>
        /// Culumn name : "FormatVersion"
        /// </summary>
        public const string CulumnNameFormatVersion = "FormatVersion";

        /// <summary>
        /// Culumn name : "MACAddress"
        /// </summary>
        public const string CulumnNameMACAddress = "MACAddress";

        /// <summary>
        /// Culumn name : "AcquisitionDate"
        /// </summary>
        public const string CulumnNameAcquisitionDate = "AcquisitionDate";

        /// <summary>
        /// Culumn name : "StatusData"
        /// </summary>
        public const string CulumnNameStatusData = "StatusData";

        /// <summary>
        /// Culumn name : "UploadStatusData"
        /// </summary>
        public const string CulumnNameUploadStatusData = "UploadStatusData";

        /// <summary>
        /// Culumn name : "StatusBinaryData"
        /// </summary>
        public const string CulumnNameStatusBinaryData = "StatusBinaryData";

        /// <summary>
        /// Culumn name : "SerialNo"
        /// </summary>
        public const string CulumnNameSerialNo = "SerialNo";

        /// <summary>
        /// Culumn name : "ModelName"
        /// </summary>
        public const string CulumnModelName = "ModelName";

        /// <summary>
        /// Culumn name : "PrintDate"
        /// </summary>
        public const string CulumnNamePrintDate = "PrintDate";

        /// <summary>
        /// Culumn name : "PrintEndDate"
        /// </summary>
        public const string CulumnNamePrintEndDate = "PrintEndDate";

        /// <summary>
        /// Culumn name : "CutStartDate"
        /// </summary>
        public const string CulumnNameCutStartDate = "CutStartDate";

        /// <summary>
        /// Culumn name : "CutEndDate"
        /// </summary>
        public const string CulumnNameCutEndDate = "CutEndDate";

        /// <summary>
        /// Culumn name : "JobName"
        /// </summary>
        public const string CulumnNameJobName = "JobName";

        /// <summary>
        /// Culumn name : "JobID"
        /// </summary>
        public const string CulumnNameJobID = "JobID";

        /// <summary>
        /// Culumn name : "JobData"
        /// </summary>
        public const string CulumnNameJobData = "JobData";

        /// <summary>
        /// Culumn name : "NewestStatusBinary"
        /// </summary>
        public const string CulumnNameNewestStatusBinary = "NewestStatusBinary";

        /// <summary>
        /// Culumn name : "@NewestStatusBinary"
        /// </summary>
        public const string CulumnNameAtNewestStatusBinary = "@NewestStatusBinary";

        /// <summary>
        /// Culumn name : "LastAggregateStatusBinary"
        /// </summary>
        public const string CulumnNameLastAggregateStatusBinary = "LastAggregateStatusBinary";

        /// <summary>
        /// Culumn name : "@LastAggregateStatusBinary"
        /// </summary>
        public const string CulumnNameAtLastAggregateStatusBinary = "@LastAggregateStatusBinary";

        /// <summary>
        /// Culumn name : "@StatusBinaryData"
        /// </summary>
        public const string CulumnAtStatusBinary = "@StatusBinaryData";

        /// <summary>
        /// Culumn name : "ErrorLevel"
        /// </summary>
        public const string CulumnNameErrorLevel = "ErrorLevel";

        /// <summary>
        /// Culumn name : "ErrorCode"
        /// </summary>
        public const string CulumnNameErrorCode = "ErrorCode";

        /// <summary>
        /// Culumn name : "@ErrorCode"
        /// </summary>
        public const string CulumnNameAtErrorCode = "@ErrorCode";

        /// <summary>
        /// Culumn name : "ErrorDetail"
        /// </summary>
        public const string CulumnNameErrorDetail = "ErrorDetail";

        /// <summary>
        /// Culumn name : "@ErrorDetail"
        /// </summary>
        public const string CulumnNameAtErrorDetail = "@ErrorDetail";

        /// <summary>
        /// Culumn name : "DateTime"
        /// </summary>
        public const string CulumnNameDateTime = "DateTime";

        /// <summary>
        /// Culumn name : "CautionInfo"
        /// </summary>
        public const string CulumnNameCautionInfo = "CautionInfo";

        /// <summary>
        /// Culumn name : "@CautionInfo"
        /// </summary>
        public const string CulumnNameAtCautionInfo = "@CautionInfo";

        /// <summary>
        /// Culumn name : "MachineState"
        /// </summary>
        public const string CulumnNameMachineState = "MachineState";

        /// <summary>
        /// Culumn name : "PrinterOffsetTime"
        /// </summary>
        public const string CulumnPrinterOffsetTime = "PrinterOffsetTime";

        /// <summary>
        /// Culumn name : "UploadDateTime"
        /// </summary>
        public const string CulumnUploadDateTime = "UploadDateTime";

        /// <summary>
        /// Culumn name : "InkExpiryDate"
        /// </summary>
        public const string CulumnInkExpiryDateTime = "InkExpiryDate";

        /// <summary>
        /// Culumn name : "InkSlotNo"
        /// </summary>
        public const string CulumnInkSlotNo = "InkSlotNo";

        /// <summary>
        /// Culumn name : "InkColor"
        /// </summary>
        public const string CulumnInkColor = "InkColor";

        /// <summary>
        /// Culumn name : "LotNo"
        /// </summary>
        public const string CulumnLotNo = "LotNo";

        /// <summary>
        /// Culumn name : "IsThirdPartyInk"
        /// </summary>
        public const string CulumnThirdPartyInk = "IsThirdPartyInk";

        /// <summary>
        /// Culumn name : "UissTag"
        /// </summary>
        public const string CulumnUissTag = "UissTag";

        /// <summary>
        /// Culumn name : "HybridTag"
        /// </summary>
        public const string CulumnHybridTag = "HybridTag";

        /// <summary>
        /// Culumn name : "StartDateTime"
        /// </summary>
        public const string CulumnStartDateTime = "StartDateTime";

        /// <summary>
        /// Culumn name : "EndDateTime"
        /// </summary>
        public const string CulumnEndDateTime = "EndDateTime";

        /// <summary>
        /// Culumn name : "MaintenanceID"
        /// </summary>
        public const string CulumnMaintenanceID = "MaintenanceID";

        /// <summary>
        /// Culumn name : "ConsumablesID"
        /// </summary>
        public const string CulumnConsumablesID = "ConsumablesID";

        /// <summary>
        /// Culumn name : "Result"
        /// </summary>
        public const string CulumnResult = "Result";

        /// <summary>
        /// Culumn name : "HeadNo"
        /// </summary>
        public const string CulumnHeadNo = "HeadNo";

        /// <summary>
        /// Culumn name : "HeadSerial"
        /// </summary>
        public const string CulumnHeadSerial = "HeadSerial";

        /// <summary>
        /// Culumn name : "ShotCount"
        /// </summary>
        public const string CulumnShotCount = "ShotCount";

        /// <summary>
        /// Culumn name : "FirmwareNo"
        /// </summary>
        public const string CulumnFirmwareNo = "FirmwareNo";

        /// <summary>
        /// Culumn name : "CompareStatusBinaryData"
        /// </summary>
        public const string CulumnNameCompareStatusBinaryData = "CompareStatusBinaryData";

        /// <summary>
        /// Culumn name : "@CompareStatusBinaryData"
        /// </summary>
        public const string CulumnNameAtCompareStatusBinaryData = "@CompareStatusBinaryData";

        /// <summary>
        /// Culumn name : "AggregateDate"
        /// </summary>
        public const string CulumnNameAggregateDate = "AggregateDate";

        /// <summary>
        /// Culumn name : "RecordDateTime"
        /// </summary>
        public const string CulumnNameRecordDateTime = "RecordDateTime";

        /// <summary>
        /// Culumn name : "FWVersion"
        /// </summary>
        public const string CulumnNameFWVersion = "FWVersion";

        /// <summary>
        /// Culumn name : "PreviousFWVersion"
        /// </summary>
        public const string CulumnNamePreviousFWVersion = "PreviousFWVersion";

        /// <summary>
        /// Culumn name : "Status"
        /// </summary>
        public const string CulumnNamePrintLockFunctionStatus = "Status";

        /// <summary>
        /// Culumn name : "Type"
        /// </summary>
        public const string CulumnNamePrintLockStatusType = "Type";

        /// <summary>
        /// Culumn name : "MacAddress"
        /// </summary>
        public const string CulumnNameMacAddress = "MacAddress";

        /// <summary>
        /// Culumn name : "EncryptVersion"
        /// </summary>
        public const string CulumnNameEncryptVersion = "EncryptVersion";

        /// <summary>
        /// Culumn name : "PrintLockCount"
        /// </summary>
        public const string CulumnNamePrintLockCount = "PrintLockCount";

        /// <summary>
        /// Culumn name : "Expire"
        /// </summary>
        public const string CulumnNamePrintLockExpire = "Expire";

        /// <summary>
        /// Culumn name : "PasskeyAppliedTimestamp"
        /// </summary>
        public const string CulumnNamePasskeyAppliedTime = "PasskeyAppliedTimestamp";

        /// <summary>
        /// Culumn name : "PasskeyAppliedNotify"
        /// </summary>
        public const string CulumnNamePasskeyAppliedNotify = "PasskeyAppliedNotify";

        /// <summary>
        /// Culumn name : "PasskeyCheckedTimestamp"
        /// </summary>
        public const string CulumnNamePasskeyCheckTime = "PasskeyCheckedTimestamp";

        /// <summary>
        /// Culumn name : "Passkey"
        /// </summary>
        public const string CulumnNamePasskey = "Passkey";

        /// <summary>
        /// Culumn name : "LastErrorNotifyDateTime"
        /// </summary>
        public const string CulumnNameLastErrorNotifyDateTime = "LastErrorNotifyDateTime";

        /// <summary>
        /// Culumn name : "OrganizationId"
        /// </summary>
        public const string CulumnNameOrganizationId = "OrganizationId";

        /// <summary>
        /// Culumn name : "OrganizationData"
        /// </summary>
        public const string CulumnNameOrganizationData = "OrganizationData";

        /// <summary>
        /// Culumn name : "UpdateDateTime"
        /// </summary>
        public const string CulumnNameUpdateDateTime = "UpdateDateTime";

        /// <summary>
        /// Culumn name : "ApplicationCode"
        /// </summary>
        public const string CulumnNameApplicationCode = "ApplicationCode";

        /// <summary>
        /// Culumn name : "ProductCount"
        /// </summary>
        public const string CulumnNameProductCount = "ProductCount";

        /// <summary>
        /// Culumn name : "JobCount"
        /// </summary>
        public const string CulumnNameJobCount = "JobCount";

        /// <summary>
        /// Culumn name : "MediaThickness"
        /// </summary>
        public const string CulumnNameMediaThickness = "MediaThickness";

        /// <summary>
        /// Culumn name : "ProductClass"
        /// </summary>
        public const string CulumnNameProductClass = "ProductClass";

        /// <summary>
        /// Culumn name : "ProductName"
        /// </summary>
        public const string CulumnNameProductName = "ProductName";

        /// <summary>
        /// Culumn name : "IUP_JobData"
        /// </summary>
        public const string CulumnNameIupJobData = "IUP_JobData";

        /// <summary>
        /// Culumn name : "DataKind"
        /// </summary>
        public const string CulumnNameDataKind = "DataKind";

        /// <summary>
        /// Culumn name : "AtData"
        /// </summary>
        public const string CulumnNameAtData = "AtData";

        /// <summary>
        /// Culumn name : "IUP_AppData"
        /// </summary>
        public const string CulumnNameIupAppData = "IUP_AppData";

        /// <summary>
        /// Culumn name : "CreatedAt"
        /// </summary>
        public const string CulumnNameCreatedAt = "CreatedAt";

        /// <summary>
        /// Culumn name : "MediaName"
        /// </summary>
        public const string CulumnNameMediaName = "MediaName";

        /// <summary>
        /// Culumn name : "MaterialID"
        /// </summary>
        public const string CulumnNameMaterialID = "MaterialID";

        /// <summary>
        /// Culumn name : "PrintCount"
        /// </summary>
        public const string CulumnNamePrintCount = "PrintCount";

        /// <summary>
        /// Culumn name : "PrintArea"
        /// </summary>
        public const string CulumnNamePrintArea = "PrintArea";

        /// <summary>
        /// Culumn name : "PrintLength"
        /// </summary>
        public const string CulumnNamePrintLength = "PrintLength";

        /// <summary>
        /// Culumn name : "InksetCode"
        /// </summary>
        public const string CulumnNameInksetCode = "InksetCode";

        /// <summary>
        /// Culumn name : "InkUsage"
        /// </summary>
        public const string CulumnNameInkUsage = "InkUsage";

        /// <summary>
        /// Culumn name : "CurrentErrorData"
        /// </summary>
        public const string CulumnNameCurrentErrorData = "CurrentErrorData";

        /// <summary>
        /// Culumn name : "DailyAggregateDate"
        /// </summary>
        public const string CulumnNameDailyAggregateDate = "DailyAggregateDate";

        /// <summary>
        /// Culumn name : "CurrentErrorExportDate"
        /// </summary>
        public const string CulumnNameCurrentErrorExportDate = "CurrentErrorExportDate";

        /// <summary>
        /// Culumn name : "FileName"
        /// </summary>
        public const string CulumnNameFileName = "FileName";

        /// <summary>
        /// Culumn name : "Salt"
        /// </summary>
        public const string CulumnNameSalt = "Salt";

        /// <summary>
        /// Culumn name : "FileHash"
        /// </summary>
        public const string CulumnNameHash = "FileHash";

        /// <summary>
        /// Culumn name : "PrintVolume"
        /// </summary>
        public const string CulumnNamePrintVolume = "PrintVolume";

        /// <summary>
        /// Culumn name : "PrintHeight"
        /// </summary>
        public const string CulumnNamePrintHeight = "PrintHeight";

        /// <summary>
        /// Culumn name : "TankTag"
        /// </summary>
        public const string CulumnNameTankTag = "TankTag";

        /// <summary>
        /// Command condition format : "SerialNo = '{0}'"
        /// </summary>
        public const string CommandConditionFormat = "SerialNo = '{0}'";

        /// <summary>
        /// Where format to search status with like
        /// </summary>
        public const string WhereLikeFormatSearchStatus = " {0} like '{1}' and SerialNo = '{2}'";

        /// <summary>
        /// Where format to search latest record with like
        /// </summary>
        public const string WhereLikeFormatSearchLatest = " {0} like '{1}' and SerialNo = '{2}'";

        /// <summary>
        /// Where format to search the latest status before the given month
        /// </summary>
        public const string WhereFormatSearchLatestStatusBeforeMonth = "SerialNo = '{0}' and substr({1}, 1, 6) < '{2}' order by {3} desc limit 1";

        /// <summary>
        /// Where format to search records after the last aggregate date time
        /// </summary>
        public const string WhereFormatSearchAfterLastAggregateDateTime = "SerialNo = '{0}' and {1} >= '{2}'";

        /// <summary>
        /// Where format to search records before the last aggregate date time
        /// </summary>
        public const string WhereFormatSearchBeforeLastAggregateDateTime = "SerialNo = '{0}' and '{1}' >= {2}";

        /// <summary>
        /// Where format to search records in a date time range
        /// </summary>
        public const string WhereFormatRangeSearchDateTime = "SerialNo = '{0}' and '{1}' <= {2} and {2} <= '{3}'";

        /// <summary>
        /// Where format to search records in a previous date time range
        /// </summary>
        public const string WhereFormatPreviousRangeSearchDateTime = "SerialNo = '{0}' and ({1}) <= {2} and {2} <= '{3}'";

        /// <summary>
        /// Where format to search status by acquisition date
        /// </summary>
        public const string WhereFormatSearchStatus = "SerialNo = '{0}' and AcquisitionDate = '{1}'";

        /// <summary>
        /// Where format to search records matching one condition
        /// </summary>
        public const string WhereFormatSearchMatchOneCondition = "SerialNo = '{0}' and {1} = '{2}'";

        /// <summary>
        /// Where format to search records matching two string conditions
        /// </summary>
        public const string WhereFormatSearchStringMatchCondition = "SerialNo = '{0}' and {1} = '{2}' and {3} = '{4}'";

        /// <summary>
        /// Where format to search by JobID
        /// </summary>
        public const string WhereFormatSearchByJobID = "JobID = '{0}'";

        /// <summary>
        /// Where format to search serials after the last date time
        /// </summary>
        public const string WhereFormatSearchSerialsAndAfterLastDateTime = "SerialNo in ({0}) and {1} >= '{2}'";

        /// <summary>
        /// Where format to search the latest consumables replace history
        /// </summary>
        public const string WhereFormatSearchLatestConsumablesReplaceHistory = "SerialNo = '{0}' and ConsumablesID={1} order by {2} desc limit 1";

        /// <summary>
        /// Where format to search the newest error history record
        /// </summary>
        public const string WhereFormatSearchErrorHistoryNewestRecord = "SerialNo = '{0}' and ErrorCode = X'{1}' order by DateTime desc limit 1";

        /// <summary>
        /// Where format to search the newest status record
        /// </summary>
        public const string WhereFormatSearchStatusNewestRecord = "SerialNo = '{0}' order by AcquisitionDate desc limit 1";

        /// <summary>
        /// Select format : "max({0})"
        /// </summary>
        public const string SelectMaxRecordCulumnFormat = "max({0})";

        /// <summary>
        /// Select format : "min({0})"
        /// </summary>
        public const string SelectMinRecordCulumnFormat = "min({0})";

        /// <summary>
        /// Order format : " order by {0} desc limit 1"
        /// </summary>
        public const string OrderByDescLimitFormat = " order by {0} desc limit 1";

        /// <summary>
        /// Upsert command format to table "printer_subscription"
        /// </summary>
        public readonly string UpsertCommandFormatPrinterSubscription =
            string.Format(StringTable.ε(), 0, 1, 2, 3, 4, 5, 6, 7) +
            string.Format(StringTable.ζ(), 1, 2, 3, 4, 5, 6, 7) +
            StringTable.η() +
            string.Format(StringTable.θ(),
            StringTable.ι(),
            StringTable.κ(),
            2) +
            string.Format(StringTable.λ(),
            StringTable.μ(),
            3) +
            string.Format(StringTable.λ(),
            StringTable.ν(),
            4) +
            string.Format(StringTable.λ(),
            StringTable.ξ(),
            5) +
            string.Format(StringTable.ο(),
            StringTable.π(),
            6) +
            string.Format(StringTable.λ(),
            StringTable.ρ(),
            7);

        /// <summary>
        /// Update command format to table "printer_subscription"
        /// </summary>
        public readonly string UpdateCommandFormatPrinterSubscription = string.Format(StringTable.ς(),
            StringTable.έ(),
            1,
            2,
            3,
            4,
            5,
            6,
            7,
            StringTable.ΐ(),
            StringTable.ι(),
            StringTable.κ(),
            2,
            StringTable.μ(),
            3,
            StringTable.ν(),
            4,
            StringTable.ξ(),
            5,
            StringTable.π(),
            6,
            StringTable.ρ(),
            7,
            StringTable.σ(),
            8);

        /// <summary>
        /// Upsert command format for aggregating daily print data
        /// </summary>
        public readonly string UpsertCommandFormatDailyPrintAggregate = StringTable.τ();

        /// <summary>
        /// Upsert command format for aggregating daily ink data
        /// </summary>
        public readonly string UpsertCommandFormatDailyInkAggregate = StringTable.υ();

        /// <summary>
        /// Update command format to table "current_error_data"
        /// </summary>
        public readonly string UpdateCommandFormatCurrentErrorData = StringTable.φ();

        /// <summary>
        /// Returns command string to insert the format version value
        /// </summary>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToFormatVersion(List<string> recordItems)
        {
            // Placeholder {0} of the StringTable.Һ() template receives StringTable.Β(), the same
            // value BuildFormatVersionTable passes to CreateTableCommand as its table name, so
            // this insert targets the table that builder creates; caller items follow as {1}, {2}
            // and so on in list order.
            try
            {
                // Inserting at index 0 changes the caller's own list, which holds one extra
                // element after the call; a list passed in a second time would carry two leading
                // entries and every value would shift one placeholder further.
                recordItems.Insert(0, StringTable.Β());
                // ToArray yields a string[], which binds directly to the params object[] parameter
                // of string.Format, so each element becomes its own argument: items ["x","y"] give
                // {0}=Β(), {1}="x", {2}="y". A template placeholder numbered past the end of the
                // array throws FormatException.
                return string.Format(StringTable.Һ(), recordItems.ToArray());
            }
            catch
            {
                // Any exception is swallowed, whether from a null list, a null template or a
                // placeholder/argument mismatch, and is reported only as an empty string; callers
                // must check for string.Empty before executing the result.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string to delete old uploaded appdata file signature
        /// </summary>
        /// <param name="days">Days</param>
        /// <returns>Command string</returns>
        public string CreateDeleteOldUploadedAppDataFileSignatureCommand(int days)
        {
            // The command is two parts joined together: a fixed prefix from StringTable.һ() and a
            // condition formatted from StringTable.Ә() with StringTable.ώ() and the day count.
            try
            {
                string command = StringTable.һ();

                // StringTable.ώ() fills {0} and days fills {1}, written as a decimal integer so 30
                // becomes "30". CreateDeleteOldUploadFileHashTableCommand passes the same ώ()
                // piece, so both age-based deletes share it. Zero or negative days are formatted
                // like any other value, since nothing here checks the range.
                return command + string.Format(StringTable.Ә(), StringTable.ώ(), days);
            }
            catch
            {
                // The return happens only after both parts are joined, so a failure yields
                // string.Empty and never the prefix alone.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string to insert the device information
        /// </summary>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToDeviceInfo(List<string> recordItems)
        {
            // Same shape as CreateInsertCommandToFormatVersion: the caller's list is modified in
            // place and gains one leading element.
            try
            {
                // StringTable.Text15000Len36() goes in front as {0}; BuildDeviceInfoTable uses the
                // same accessor as its table name, which keeps the create and insert commands
                // paired.
                recordItems.Insert(0, StringTable.Text15000Len36());
                // Shares the StringTable.Һ() template with the format version insert, so only the
                // leading {0} value differs; the count and order of caller items must match what
                // that template expects, or string.Format throws.
                return string.Format(StringTable.Һ(), recordItems.ToArray());
            }
            catch
            {
                // On failure the caller's list may already contain the inserted leading element,
                // because Insert runs before Format.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "insert or replace into `master_printer_identification` values ('(MAC address value)')"
        /// </summary>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToPrinterIdMaster(List<string> recordItems)
        {
            // The caller supplies the row values; this method only adds the table name and picks
            // the template.
            try
            {
                // With one caller item, for example a serial "ABC123", the argument array becomes
                // [master_printer_identification, "ABC123"], so {1} is the serial. The caller's
                // list keeps the table name afterwards.
                recordItems.Insert(0, TableName_MasterPrinterIdentification);
                // StringTable.Ґ() is also the template for
                // CreateInsertCommandToProcessLastRunTimes, which differs only in the table name
                // placed at {0}.
                return string.Format(StringTable.Ґ(), recordItems.ToArray());
            }
            catch
            {
                // An empty string signals failure; nothing partial is returned.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "insert into `status_data` values ('[format_version]', '[AcquisitionDate]', '[StatusData]', '[NewestStatusBinary]', '[LastAggregateStatusBinary]')"
        /// </summary>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToStatusData(List<string> recordItems)
        {
            // Caller items must already be in the column order the StringTable.ҹ() template
            // expects, because this method does not reorder them.
            try
            {
                // The status_data constant becomes {0} and pushes each caller item one index up:
                // the caller's first item is {1}.
                recordItems.Insert(0, TableName_StatusData);
                // A list shorter than the template's highest placeholder makes string.Format throw
                // FormatException, which ends in the empty-string path below.
                return string.Format(StringTable.ҹ(), recordItems.ToArray());
            }
            catch
            {
                // Callers receive string.Empty instead of an exception for null lists or
                // mismatched templates.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "insert into `status_history` values ('(format version value)')"
        /// </summary>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToStatusHistory(List<string> recordItems)
        {
            // Same pattern as the status_data insert but with the StringTable.Ҹ() template and
            // status_history as {0}.
            try
            {
                // Mutates the caller's list; after return it starts with "status_history".
                recordItems.Insert(0, TableName_StatusHistory);
                // Each caller item maps to the placeholder one higher than its list index.
                return string.Format(StringTable.Ҹ(), recordItems.ToArray());
            }
            catch
            {
                // Failure is reported only as string.Empty.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "replace into `status_data` values ('[format_version]', '[AcquisitionDate]', '[StatusData]', (UploadDateTime value), @StatusBinaryData)"
        /// </summary>
        /// <param name="offsetTime">Offset time</param>
        /// <returns>Command string</returns>
        public string CreateReplaceCommandToStatusData(List<string> recordItems, int offsetTime)
        {
            // Two insertions happen before formatting, and their order matters: the table name
            // must go in first so that index 5 is counted after it.
            try
            {
                // Placing the table name at 0 first shifts the caller's items to indices 1 to 4
                // and beyond, which is what makes the following index 5 fall right after the
                // caller's fourth item.
                recordItems.Insert(0, TableName_StatusData);
                // Needs at least four caller items, otherwise index 5 is past the end and Insert
                // throws ArgumentOutOfRangeException, caught below. For example, items [a,b,c,d]
                // with offsetTime -540 give [status_data,a,b,c,d,"-540"], so the offset lands at
                // {5}; a fifth caller item e would move to {6}.
                recordItems.Insert(5, offsetTime.ToString());
                // The StringTable.ҳ() template is filled from the combined array, so the offset
                // sits at {5} regardless of how many caller items follow.
                return string.Format(StringTable.ҳ(), recordItems.ToArray());
            }
            catch
            {
                // Both an index error from Insert and a format error end here as an empty string,
                // and the list may already be partly modified.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "update `status_history` set [culmnName] = [atTag] where SerialNo='[serialNo]'"
        /// </summary>
        public string CreateUpdateCommandToStatusHistory(string serialNo, string culumnName, string atTag)
        {
            // Takes scalar arguments, so unlike the list builders it leaves no side effects on
            // caller data.
            try
            {
                // Arguments in order: {0} the status_history table, {1} the caller's column name,
                // {2} atTag, {3} the SerialNo column constant, {4} serialNo. atTag is written as
                // given; the class's "@..." constants such as CulumnNameAtNewestStatusBinary are
                // values of that shape. StringTable.έ() also heads
                // UpdateCommandFormatPrinterSubscription.
                return string.Format(StringTable.έ(),
                    TableName_StatusHistory, culumnName, atTag, CulumnNameSerialNo, serialNo);
            }
            catch
            {
                // Returns string.Empty if formatting throws, for example on a null StringTable.έ()
                // template.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "insert into `job_data` values ('[format_version]', '[SerialNo]', '[ModelName]', '[PrintDate]', '[PrintEndDate]', '[CutStartDate]', '[CutEndDate]', '[JobName]', '[JobID]', '[JobData]', (UploadDateTime value))"
        /// </summary>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToJobData(List<string> recordItems)
        {
            // The list is used positionally, so its element order decides which column each value
            // fills.
            try
            {
                // After this insert, the caller's first item is {1}; the list keeps the extra
                // element after the call.
                recordItems.Insert(0, TableName_JobData);
                // Uses the StringTable.Ҳ() template, which is distinct from the replace template
                // used by CreateReplaceCommandToJobData.
                return string.Format(StringTable.Ҳ(), recordItems.ToArray());
            }
            catch
            {
                // Failure gives string.Empty.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "replace into `job_data` values ('[format_version]', '[SerialNo]', '[JobID]', '[PrintDate]', '[PrintEndDate]', '[JobData]', (UploadDateTime value))"
        /// </summary>
        /// <param name="offsetTime">Offset time</param>
        /// <returns>Command string</returns>
        public string CreateReplaceCommandToJobData(List<string> recordItems, int offsetTime, string printEndTime)
        {
            // Three insertions run in sequence and each index refers to the list as it stands
            // after the previous one.
            try
            {
                // The table name at 0 shifts the caller's items up by one, so caller index k
                // becomes k+1 before the next two inserts.
                recordItems.Insert(0, TableName_JobData);
                // Requires at least seven caller items; with items i0..i6 the list becomes
                // [job_data,i0..i6,offset] and the offset sits at {8}.
                recordItems.Insert(8, offsetTime.ToString());
                // Inserted after the offset so it lands at {9}; doing the two inserts in the
                // opposite order would put printEndTime at {8} and the offset at {9}. A caller
                // item originally at index 7 ends up at {10}.
                recordItems.Insert(9, printEndTime);
                // The StringTable.ұ() template is filled from the combined array.
                return string.Format(StringTable.ұ(), recordItems.ToArray());
            }
            catch
            {
                // A list too short for index 8 or 9 throws ArgumentOutOfRangeException, which is
                // reported here as an empty string.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "replace into `job_data_cut` values ('[format_version]', '[SerialNo]', '[ModelName]', '[PrintDate]', '[PrintEndDate]', '[CutStartDate]', '[CutEndDate]', '[JobName]', '[JobID]', '[JobData]', [UploadDateTime])"
        /// </summary>
        public string CreateReplaceCommandToCutJobData(List<string> recordItems)
        {
            // No extra values are injected, so the caller's items alone must cover every
            // placeholder after {0}.
            try
            {
                // The job_data_cut constant becomes {0}; the caller's list is modified in place.
                recordItems.Insert(0, TableName_CutJobData);
                // Uses the StringTable.Ұ() template.
                return string.Format(StringTable.Ұ(), recordItems.ToArray());
            }
            catch
            {
                // Empty string on any failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "replace into `iup_job_data` values ('[ModelName]', '[SerialNo]', '[MediaThickness]', '[ProductClass]', '[ProductName]', N'[Data]'))"
        /// </summary>
        public string CreateReplaceCommandToIUPJobData(List<string> recordItems)
        {
            // Escapes the caller's values before formatting and works on a copy.
            try
            {
                // Builds a new list, so unlike the other list-based builders this one leaves the
                // caller's list unchanged; ToList runs the Select immediately rather than lazily.
                var escapedTargetRecords = recordItems.Select((record) =>
                {
                    // Doubles each single quote so a value like Joe's becomes Joe''s inside a
                    // quoted SQL literal; a null item becomes an empty string instead of throwing.
                    return record?.Replace("'", "''") ?? string.Empty;

                }).ToList();
                
                // The table name is added after escaping, so it is never altered and still takes
                // {0}.
                escapedTargetRecords.Insert(0, TableName_IUPJobData);
                // Fills the StringTable.ү() template with the escaped values, so the caller's
                // first item becomes {1}.
                return string.Format(StringTable.ү(), escapedTargetRecords.ToArray());
            }
            catch
            {
                // A null recordItems list throws inside Select and ends here as an empty string.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "replace into `iup_app_data` values ('[ModelName]', '[SerialNo]', '[MediaName]', '[MediaThickness]', '[MaterialID]', '[MediaThickness]', '[PrintCount]', '[PrintArea]', '[PrintLength]', '[Timestamp]', N'[Data]')"
        /// </summary>
        public string CreateReplaceCommandToIUPAppData(List<string> recordItems)
        {
            // Mirrors CreateReplaceCommandToIUPJobData, differing only in the table and template.
            try
            {
                // A fresh list is built; the caller's list is not touched, and the projection runs
                // eagerly because of ToList.
                var escapedTargetRecords = recordItems.Select((record) =>
                {
                    // Every quote is doubled, so it'sn't becomes it''sn''t; a null element becomes
                    // "" rather than failing the whole command.
                    return record?.Replace("'", "''") ?? string.Empty;

                }).ToList();
                // Inserted into the escaped copy, so the caller never sees the table name in its
                // own list.
                escapedTargetRecords.Insert(0, TableName_IUPAppData);
                // Uses StringTable.Ү(), the upper-case counterpart accessor of the job-data
                // template.
                return string.Format(StringTable.Ү(), escapedTargetRecords.ToArray());
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string :
        /// "insert into `periodic_data` values ('[format_version]', '[SerialNo]', '[UploadDateTime]', '[PrinterOffsetTime]', '[PrintEndDate]', '[CutStartDate]', '[CutEndDate]', '[JobName]', '[JobID]', '[JobData]', '[JobLog]')"
        /// </summary>
        public string CreateInsertCommandToPeriodicData(List<string> recordItems)
        {
            // Positional fill of the StringTable.ң() template; the caller's list gains the table
            // name in front.
            try
            {
                // The periodic_data constant goes to {0}, so caller item k becomes placeholder
                // k+1.
                recordItems.Insert(0, TableName_PeriodicData);
                // Throws FormatException if the template references more placeholders than the
                // list supplies; that is caught below.
                return string.Format(StringTable.ң(), recordItems.ToArray());
            }
            catch
            {
                // Empty string signals failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string :
        /// "replace into `periodic_data` values ('[format_version]', '[SerialNo]', '[UploadDateTime]', '[PrinterOffsetTime]', '[PrintEndDate]', '[CutStartDate]', '[CutEndDate]', '[JobName]', '[JobID]', '[JobData]', '[JobLog]')"
        /// </summary>
        public string CreateReplaceCommandToPeriodicData(List<string> recordItems)
        {
            // Same table and argument layout as the insert above, but with the StringTable.ґ()
            // template.
            try
            {
                // Modifies the caller's list in place.
                recordItems.Insert(0, TableName_PeriodicData);
                // StringTable.ґ() is also used by CreateReplaceCommandToVersionHistory, so the two
                // differ only in the table name at {0}.
                return string.Format(StringTable.ґ(), recordItems.ToArray());
            }
            catch
            {
                // Failure gives string.Empty.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "insert into `machine_state_history` values ('(SerialNo value)', (DateTime value), (MachineState value))"
        /// </summary>
        /// <param name="serialNo">SerialNo</param>
        /// <param name="date">DateTime</param>
        /// <param name="state">MachineState</param>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToMachineStateHistory(string serialNo, string date, int state)
        {
            // Scalar arguments mean the placeholder layout is fixed here rather than by the
            // caller's list order.
            try
            {
                // {0} table, {1} serialNo, {2} date, {3} state. state is an int written in
                // decimal, so 3 becomes "3"; date is inserted exactly as given.
                return string.Format(StringTable.Ң(),
                    TableName_MachineStateHistory, serialNo, date, state);
            }
            catch
            {
                // On failure returns string.Empty.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "insert into `maintenance_history` values ('(SerialNo value)', '(DateTime value)', '(MaintenanceID value)', '(EndDateTime value)', '(Result value)', (PrinterOffsetTime value), (UploadDateTime value))"
        /// </summary>
        /// <param name="serialNo">SerialNo</param>
        /// <param name="date">DateTime</param>
        /// <param name="id">MaintenanceID</param>
        /// <param name="endDate">EndDateTime</param>
        /// <param name="result">Result</param>
        /// <param name="offsetTime">Offset time</param>
        /// <param name="recordedDate">Recorded time</param>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToMaintenanceHistory(string serialNo, string date, int id, string endDate, int result, int offsetTime, string recordedDate)
        {
            // The arguments go into the StringTable.ҝ() template in parameter order.
            try
            {
                // {0} table, {1} serialNo, {2} date, {3} id, {4} endDate, {5} result, {6}
                // offsetTime, {7} recordedDate. For example, id 12 and offsetTime -540 appear as
                // "12" and "-540".
                return string.Format(StringTable.ҝ(),
                    TableName_MaintenanceHistory, serialNo, date, id, endDate, result, offsetTime, recordedDate);
            }
            catch
            {
                // Empty string signals failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "insert into `consumables_exchange_history` values ('(SerialNo value)', '(DateTime value)', '(ConsumablesID value)', (PrinterOffsetTime value), (UploadDateTime value))"
        /// </summary>
        /// <param name="serialNo">SerialNo</param>
        /// <param name="date">DateTime</param>
        /// <param name="id">ConsumablesID</param>
        /// <param name="offsetTime">Offset time</param>
        /// <param name="recordedDate">Recorded time</param>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToConsumablesExchangeHistory(string serialNo, string date, int id, int offsetTime, string recordedDate)
        {
            // Placeholders follow parameter order, with the table at {0}.
            try
            {
                // {1} serialNo, {2} date, {3} id, {4} offsetTime, {5} recordedDate in the
                // StringTable.Ҝ() template.
                return string.Format(StringTable.Ҝ(),
                    TableName_ConsumablesExchangeHistory, serialNo, date, id, offsetTime, recordedDate);
            }
            catch
            {
                // On failure returns string.Empty.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string :
        /// "insert into `ink_exchange_history` values ('(SerialNo value)', '(DateTime value)', (InkSlotNo value), (InkColor value), '(LotNo value)', (PrinterOffsetTime value), '(InkExpiryDate value)', (ThirdPartyInkTag value), (UissTag value), (HybridTag value),(TankTag value) , (UploadDateTime value))"
        /// </summary>
        /// <param name="serialNo">SerialNo</param>
        /// <param name="date">DateTime</param>
        /// <param name="slotNo">InkSlotNo</param>
        /// <param name="inkColor">InkColorNo</param>
        /// <param name="inkLotNumber">InkLotNo</param>
        /// <param name="offsetTime">Offset time</param>
        /// <param name="recordedDate">Recorded time</param>
        /// <param name="inkExpiryDate">InkExpiryDate</param>
        /// <param name="thirdPartyInk">ThirdPartyInk</param>
        /// <param name="uissTag">UissTag</param>
        /// <param name="hybridTag">HybridTag</param>
        /// <param name="tankTag">TankTag</param>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToInkExchangeHistory(string serialNo, string date, int slotNo, int inkColor, string inkLotNumber, int offsetTime,
                                                              string inkExpiryDate, int thirdPartyInk, int uissTag, int hybridTag, int tankTag, string recordedDate)
        {
            // Twelve values plus the table name make thirteen arguments, {0} through {12}.
            try
            {
                // Argument order matches the parameter list: {3} slotNo, {4} inkColor, {5}
                // inkLotNumber, {6} offsetTime, {7} inkExpiryDate, {8} thirdPartyInk, {9} uissTag,
                // {10} hybridTag, {11} tankTag, {12} recordedDate. recordedDate is last in the
                // signature and therefore highest.
                return string.Format(StringTable.қ(),
                    TableName_InkExchangeHistory, serialNo, date, slotNo, inkColor, inkLotNumber, offsetTime, inkExpiryDate, thirdPartyInk, uissTag, hybridTag, tankTag, recordedDate);
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string :
        /// "insert into `head_exchange_history` values ('(SerialNo value)', '(DateTime value)', (HeadNo value), '(HeadSerial value)', (PrinterOffsetTime value), '(ShotCount value)' , '(FirmwareNo value)' , (UploadDateTime value))"
        /// </summary>
        public string CreateInsertCommandToHeadExchangeHistory(string serialNo, string date, int headNo, string headSerialNo, int offsetTime,
                                                                string shotCount, string FirmwareNo, string recordedDate)
        {
            // Head exchange values are mapped positionally into the StringTable.Қ() template.
            try
            {
                // {1} serialNo, {2} date, {3} headNo, {4} headSerialNo, {5} offsetTime, {6}
                // shotCount, {7} FirmwareNo, {8} recordedDate. shotCount is a string here, so it
                // is inserted verbatim with no numeric formatting.
                return string.Format(StringTable.Қ(),
                    TableName_HeadExchangeHistory, serialNo, date, headNo, headSerialNo, offsetTime, shotCount, FirmwareNo, recordedDate);
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "insert into `error_history` values ('(SerialNo value)', '(DateTime value)', (ErrorLevel value), (PrinterOffsetTime value), (UploadDateTime value))"
        /// </summary>
        /// <param name="serialNo">SerialNo</param>
        /// <param name="date">DateTime</param>
        /// <param name="errorLevel">ErrorLevel</param>
        /// <param name="offsetTime">Offset time</param>
        /// <param name="recordedDate">Recorded time</param>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToErrorHistory(string serialNo, string date, int errorLevel, int offsetTime, string recordedDate)
        {
            // Five values follow the table name in the StringTable.җ() template.
            try
            {
                // {1} serialNo, {2} date, {3} errorLevel, {4} offsetTime, {5} recordedDate; the
                // ints are written in decimal.
                return string.Format(StringTable.җ(),
                    TableName_ErrorHistory, serialNo, date, errorLevel, offsetTime, recordedDate);
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string : "insert into `caution_history` values ('(SerialNo value)', '(DateTime value)', (PrinterOffsetTime value), (UploadDateTime value))"
        /// </summary>
        /// <param name="serialNo">SerialNo</param>
        /// <param name="date">DateTime</param>
        /// <param name="offsetTime">Offset time</param>
        /// <param name="recordedDate">Recorded time</param>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToCautionHistory(string serialNo, string date, int offsetTime, string recordedDate)
        {
            // Fewest arguments among the history inserts: table plus four values.
            try
            {
                // {1} serialNo, {2} date, {3} offsetTime, {4} recordedDate in the StringTable.Җ()
                // template.
                return string.Format(StringTable.Җ(),
                    TableName_CautionHistory, serialNo, date, offsetTime, recordedDate);
            }
            catch
            {
                // On failure returns string.Empty.
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a replace command for running_history from caller items already in column order,
        /// using the StringTable.ғ() template; the table name is put in front as {0}, and any
        /// exception yields string.Empty.
        /// </summary>
        public string CreateReplaceCommandToRunningHistory(List<string> recordItems)
        {
            try
            {
                // Mutates the caller's list, which starts with "running_history" after the call.
                recordItems.Insert(0, TableName_Running_History);
                // Caller item k becomes placeholder k+1.
                return string.Format(StringTable.ғ(), recordItems.ToArray());
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a replace command for history_aggregate the same way, with the StringTable.Ғ()
        /// template and the table name prepended as {0}.
        /// </summary>
        public string CreateReplaceCommandToHistoryAggregate(List<string> recordItems)
        {
            try
            {
                // The caller's list gains the table name at index 0.
                recordItems.Insert(0, TableName_History_Aggregate);
                // A placeholder beyond the list's length throws FormatException, which is caught
                // below.
                return string.Format(StringTable.Ғ(), recordItems.ToArray());
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string for aggregating daily print data
        /// </summary>
        public string CreateUpsertCommandToDailyPrintAggregate(List<string> recordItems)
        {
            // Formats with an instance field rather than a StringTable call, so the template is
            // fixed once the object exists.
            try
            {
                // daily_print_aggregate becomes {0}; the caller's list is modified in place.
                recordItems.Insert(0, TableName_Daily_Print_Aggregate);
                // UpsertCommandFormatDailyPrintAggregate is readonly and set during construction.
                return string.Format(UpsertCommandFormatDailyPrintAggregate, recordItems.ToArray());
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string for aggregating daily ink data
        /// </summary>
        public string CreateUpsertCommandToDailyInkAggregate(List<string> recordItems)
        {
            // Parallel to the daily print upsert, with its own table and field template.
            try
            {
                // daily_ink_aggregate becomes {0} and caller items shift up by one.
                recordItems.Insert(0, TableName_Daily_Ink_Aggregate);
                // UpsertCommandFormatDailyInkAggregate is filled with the combined array.
                return string.Format(UpsertCommandFormatDailyInkAggregate, recordItems.ToArray());
            }
            catch
            {
                // On failure returns string.Empty.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string :
        /// "replace into `version_history` values ('(serialNo value)', '(format version value)', '(current firmware version value)', '(last firmware version value)', '(uploaded at value)')"
        /// </summary>
        public string CreateReplaceCommandToVersionHistory(List<string> recordItems)
        {
            // Caller items must come in the order the shared template expects.
            try
            {
                // version_history becomes {0}; the caller's list keeps it afterwards.
                recordItems.Insert(0, TableName_Version_History);
                // Uses the same StringTable.ґ() template as CreateReplaceCommandToPeriodicData, so
                // only the {0} table name tells the two apart.
                return string.Format(StringTable.ґ(), recordItems.ToArray());
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string :
        /// "replace into `current_error_data` values ('(serialNo value)', '(format version value)', '(current ErrorData value)', '(jsonedCurrentErrors value)', '(uploaded at value)')"
        /// </summary>
        public string CreateUpsertCommandToCurrentErrorData(List<string> recordItems)
        {
            // Uses the readonly field UpdateCommandFormatCurrentErrorData as the template.
            try
            {
                // current_error_data becomes {0}, pushing the caller's first item to {1}.
                recordItems.Insert(0, TableName_CurrentErrorData);
                // A shortfall of caller items relative to the template's placeholders throws
                // FormatException and is caught.
                return string.Format(UpdateCommandFormatCurrentErrorData, recordItems.ToArray());
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string :
        /// "insert into `process_last_run_times` values ('(key value)', '(date and time value)')"
        /// </summary>
        public string CreateInsertCommandToProcessLastRunTimes(List<string> recordItems)
        {
            // Shares its template with the printer-id master insert.
            try
            {
                // process_last_run_times becomes {0}; the caller's list is mutated.
                recordItems.Insert(0, TableName_ProcessLastRunTimes);
                // StringTable.Ґ() is the same template CreateInsertCommandToPrinterIdMaster fills,
                // with a different {0}.
                return string.Format(StringTable.Ґ(), recordItems.ToArray());
            }
            catch
            {
                // On failure returns string.Empty.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string to create the format version table.
        /// </summary>
        internal string BuildFormatVersionTable()
        {
            // Column definitions come from StringTable; no try block, so any exception propagates
            // to the caller instead of becoming an empty string.
            string column1 = StringTable.џ();
            string column2 = StringTable.Α();
            // The table name StringTable.Β() is the value CreateInsertCommandToFormatVersion puts
            // at {0}, which keeps the created table and its insert aligned. No master-table
            // arguments are passed, unlike the per-printer builders below.
            return CreateTableCommand(StringTable.Β(),
                column1, column2);
        }

        /// <summary>
        /// Returns command string to create the device information table.
        /// </summary>
        internal string BuildDeviceInfoTable()
        {
            // One column string only; exceptions propagate because there is no catch.
            string column1 = StringTable.ў();
            // Uses StringTable.Text15000Len36() as the table name, matching
            // CreateInsertCommandToDeviceInfo.
            return CreateTableCommand(StringTable.Text15000Len36(), column1);
        }

        /// <summary>
        /// Returns command string to create "status_data" table.<br/>
        /// Column 1 : "FormatVersion"<br/>
        /// Column 2 : "AcquisitionDate"<br/>
        /// Column 3 : "StatusData"<br/>
        /// Column 4 : "UploadStatusData"<br/>
        /// etc.
        /// </summary>
        internal string BuildStatusDataTable()
        {
            // column2 comes from StringTable.і(), which BuildPeriodicDataTable also uses as its
            // second column piece.
            string column1 = StringTable.ќ();
            string column2 = StringTable.і();
            // The option piece from StringTable.ΐ() is passed by nearly every per-printer table
            // builder.
            string option = StringTable.ΐ();
            // The last two arguments, master_printer_identification and the SerialNo column, are
            // the same pair every per-printer builder passes to CreateTableCommand.
            return CreateTableCommand(TableName_StatusData, column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "job_data" table.<br/>
        /// Column 1 : "FormatVersion"<br/>
        /// Column 2 : "SerialNo"<br/>
        /// Column 3 : "ModelName"<br/>
        /// Column 4 : "PrintDate"<br/>
        /// etc.
        /// </summary>
        internal string BuildJobDataTable()
        {
            // Column pieces come from StringTable.њ() and ћ().
            string column1 = StringTable.њ();
            string column2 = StringTable.ћ();
            string option = StringTable.ΐ();
            // Same master-table and SerialNo pair as the other per-printer tables.
            return CreateTableCommand(TableName_JobData, column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "job_data_cut" table.<br/>
        /// Column 1 : "FormatVersion"<br/>
        /// Column 2 : "SerialNo"<br/>
        /// Column 3 : "ModelName"<br/>
        /// Column 4 : "PrintDate"<br/>
        /// etc.
        /// </summary>
        internal string BuildCutJobDataTable()
        {
            // Its own column pieces, separate from the job_data table.
            string column1 = StringTable.ј();
            string column2 = StringTable.љ();
            string option = StringTable.ΐ();
            // Passes the master table and SerialNo like the other per-printer builders.
            return CreateTableCommand(TableName_CutJobData, column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns the create command for periodic_data, reusing StringTable.і() as its second
        /// column piece, as the status_data builder does, and tying to the master table by SerialNo
        /// arguments; exceptions propagate.
        /// </summary>
        internal string BuildPeriodicDataTable()
        {
            string column1 = StringTable.ѕ();
            string column2 = StringTable.і();
            string option = StringTable.ΐ();
            // Six-argument CreateTableCommand overload, as used for every per-printer table.
            return CreateTableCommand(TableName_PeriodicData, column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "master_printer_identification" table.<br/>
        /// Column 1 : "SerialNo"
        /// </summary>
        internal string BuildMasterPrinterIdTable()
        {
            // The master table itself gets only a column piece and an option, with no master-table
            // reference to itself.
            string column1 = StringTable.є();
            string option = StringTable.ΐ();
            // Three-argument call, unlike the six-argument form used for the dependent tables.
            return CreateTableCommand(TableName_MasterPrinterIdentification,
                column1, option);
        }

        /// <summary>
        /// Returns command string to delete data with a matching serial number from master_printer_identification table
        /// </summary>
        public string CreateDeleteCommandFromMasterPrinterIdTable(string targetSerial)
        {
            // No try block here, so exceptions from StringTable or string.Format reach the caller;
            // targetSerial fills {0} of the StringTable.ѓ() condition verbatim.
            var condition = string.Format(StringTable.ѓ(), targetSerial);
            // The base class CreateDeleteCommand combines the table name with the condition.
            return CreateDeleteCommand(TableName_MasterPrinterIdentification, condition);
        }

        /// <summary>
        /// Returns command string to create "status_history" table.<br/>
        /// Column 1 : "FormatVersion"<br/>
        /// Column 2 : "SerialNo"<br/>
        /// Column 3 : "AcquisitionDate"<br/>
        /// Column 4 : "NewestStatusBinary"<br/>
        /// etc.
        /// </summary>
        internal string BuildStatusHistoryTable()
        {
            // column2 and option both come from StringTable.ΐ(), the same accessor.
            string column1 = StringTable.ђ();
            string column2 = StringTable.ΐ();
            string option = StringTable.ΐ();
            // Per-printer table: master table and SerialNo are passed last.
            return CreateTableCommand(TableName_StatusHistory, column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "machine_state_history" table.<br/>
        /// Column 1 : "SerialNo"<br/>
        /// Column 2 : "DateTime"<br/>
        /// Column 3 : "MachineState"<br/>
        /// etc.
        /// </summary>
        internal string BuildMachineStateHistoryTable()
        {
            // column2 from StringTable.ц() is shared with the consumables and caution history
            // builders.
            string column1 = StringTable.ё();
            string column2 = StringTable.ц();
            string option = StringTable.ΐ();
            // Six-argument call with the master-table pair.
            return CreateTableCommand(TableName_MachineStateHistory,
                column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "maintenance_history" table.<br/>
        /// Column 1 : "SerialNo"<br/>
        /// Column 2 : "DateTime"<br/>
        /// Column 3 : "MaintenanceID"<br/>
        /// Column 4 : "EndDateTime"<br/>
        /// Column 5 : "Result"<br/>
        /// Column 6 : "PrinterOffsetTime"<br/>
        /// Column 7 : "UploadDateTime"<br/>
        /// etc.
        /// </summary>
        internal string BuildMaintenanceHistoryTable()
        {
            // Column pieces from StringTable.ю() and я().
            string column1 = StringTable.ю();
            string column2 = StringTable.я();
            string option = StringTable.ΐ();
            // Tied to the master table arguments like the other history tables.
            return CreateTableCommand(TableName_MaintenanceHistory,
                column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "consumables_exchange_history" table.<br/>
        /// Column 1 : "SerialNo"<br/>
        /// Column 2 : "DateTime"<br/>
        /// Column 3 : "ConsumablesID"<br/>
        /// Column 4 : "PrinterOffsetTime"<br/>
        /// Column 5 : "UploadDateTime"<br/>
        /// </summary>
        internal string BuildConsumablesExchangeTable()
        {
            // Shares StringTable.ц() as column2 with machine_state_history and caution_history.
            string column1 = StringTable.э();
            string column2 = StringTable.ц();
            string option = StringTable.ΐ();
            // Same master-table and SerialNo pair.
            return CreateTableCommand(TableName_ConsumablesExchangeHistory,
                column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "ink_exchange_history" table.<br/>
        /// Column 1 : "SerialNo"<br/>
        /// Column 2 : "DateTime"<br/>
        /// Column 3 : "InkSlotNo"<br/>
        /// Column 4 : "InkColor"<br/>
        /// Column 5 : "LotNo"<br/>
        /// Column 6 : "PrinterOffsetTime"<br/>
        /// Column 7 : "UploadDateTime"<br/>
        /// etc.
        /// </summary>
        internal string BuildInkExchangeTable()
        {
            // Column pieces from StringTable.ы() and ь(); the TankTag column is added separately
            // by CreateAddTankTagColumnCommand.
            string column1 = StringTable.ы();
            string column2 = StringTable.ь();
            string option = StringTable.ΐ();
            // Per-printer six-argument call.
            return CreateTableCommand(TableName_InkExchangeHistory,
                column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "head_exchange_history" table.<br/>
        /// Column 1 : "SerialNo"<br/>
        /// Column 2 : "DateTime"<br/>
        /// Column 3 : "HeadNo"<br/>
        /// Column 4 : "HeadSerial"<br/>
        /// Column 5 : "PrinterOffsetTime"<br/>
        /// Column 6 : "ShotCount"<br/>
        /// Column 7 : "UploadDateTime"<br/>
        /// etc.
        /// </summary>
        internal string BuildHeadExchangeTable()
        {
            // Column pieces from StringTable.щ() and ъ().
            string column1 = StringTable.щ();
            string column2 = StringTable.ъ();
            string option = StringTable.ΐ();
            // Master-table pair passed last.
            return CreateTableCommand(TableName_HeadExchangeHistory,
                column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "error_history" table.<br/>
        /// Column 1 : "SerialNo"<br/>
        /// Column 2 : "DateTime"<br/>
        /// Column 3 : "ErrorLevel"<br/>
        /// Column 4 : "PrinterOffsetTime"<br/>
        /// Column 5 : "UploadDateTime"<br/>
        /// </summary>
        internal string BuildErrorHistoryTable()
        {
            // column1 comes from StringTable.Text12712Len260(), used as it stands.
            string column1 = StringTable.Text12712Len260();
            string column2 = StringTable.ш();
            string option = StringTable.ΐ();
            // Per-printer six-argument call.
            return CreateTableCommand(TableName_ErrorHistory,
                column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "caution_history" table.<br/>
        /// Column 1 : "SerialNo"<br/>
        /// Column 2 : "DateTime"<br/>
        /// Column 3 : "PrinterOffsetTime"<br/>
        /// Column 4 : "UploadDateTime"<br/>
        /// Column 5 : "CautionInfo"
        /// </summary>
        internal string BuildCautionHistoryTable()
        {
            // Again uses StringTable.ц() as column2.
            string column1 = StringTable.ч();
            string column2 = StringTable.ц();
            string option = StringTable.ΐ();
            // Master-table and SerialNo arguments, as for the other history tables.
            return CreateTableCommand(TableName_CautionHistory,
                column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns the create command for running_history from StringTable.у() and ф(), with the
        /// master table and SerialNo passed last; exceptions propagate.
        /// </summary>
        internal string BuildRunningHistoryTable()
        {
            string column1 = StringTable.у();
            string column2 = StringTable.ф();
            string option = StringTable.ΐ();
            // Six-argument form like the other per-printer tables.
            return CreateTableCommand(TableName_Running_History,
                column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns the create command for history_aggregate from StringTable.с() and т(), with the
        /// same master-table pair; no catch.
        /// </summary>
        internal string BuildHistoryAggregateTable()
        {
            string column1 = StringTable.с();
            string column2 = StringTable.т();
            string option = StringTable.ΐ();
            // Six-argument CreateTableCommand call.
            return CreateTableCommand(TableName_History_Aggregate,
                column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "version_history" table.<br/>
        /// Column 1 : "SerialNo"<br/>
        /// Column 2 : "FormatVersion"<br/>
        /// Column 3 : "FWVersion"<br/>
        /// Column 4 : "PreviousFWVersion"<br/>
        /// Column 5 : "UploadDateTime"<br/>
        /// </summary>
        internal string BuildVersionHistoryTable()
        {
            // Column pieces from StringTable.п() and р().
            string column1 = StringTable.п();
            string column2 = StringTable.р();
            string option = StringTable.ΐ();
            // Master-table and SerialNo arguments passed last.
            return CreateTableCommand(TableName_Version_History,
                column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns the create command for master_maintenance_id from two column pieces, without a
        /// master-table reference or option; exceptions propagate.
        /// </summary>
        internal string BuildMasterMaintenanceIdTable()
        {
            string column1 = StringTable.н();
            string column2 = StringTable.о();
            // Three-argument call with two columns.
            return CreateTableCommand(TableName_MasterMaintenanceID,
                column1, column2);
        }

        /// <summary>
        /// Returns the create command for master_consumables_id, built like the maintenance master
        /// with two column pieces and no master-table arguments.
        /// </summary>
        internal string BuildMasterConsumablesIdTable()
        {
            string column1 = StringTable.л();
            string column2 = StringTable.м();
            // Three-argument call.
            return CreateTableCommand(TableName_MasterConsumablesID,
                column1, column2);
        }

        /// <summary>
        /// Returns the create command for iup_job_data from two column pieces, with no master-table
        /// arguments, unlike job_data.
        /// </summary>
        internal string BuildIupJobDataTable()
        {
            string column1 = StringTable.й();
            string column2 = StringTable.к();
            // Two-column call, no option.
            return CreateTableCommand(TableName_IUPJobData,
                column1, column2);
        }

        /// <summary>
        /// Returns the create command for iup_app_data from StringTable.з() and и(), without
        /// master-table arguments.
        /// </summary>
        internal string BuildIupAppDataTable()
        {
            string column1 = StringTable.з();
            string column2 = StringTable.и();
            // Two-column call.
            return CreateTableCommand(TableName_IUPAppData,
                column1, column2);
        }

        /// <summary>
        /// Returns command string to create "current_error_data" table.<br/>
        /// Column 1 : "SerialNo"<br/>
        /// Column 2 : "FormatVersion"<br/>
        /// Column 3 : "CurrentErrorData"<br/>
        /// Column 4 : "JsonedCurrentErrors"<br/>
        /// Column 5 : "UploadDateTime"<br/>
        /// </summary>
        internal string BuildCurrentErrorDataTable()
        {
            // column2 and option both come from StringTable.ΐ(), as in BuildStatusHistoryTable.
            string column1 = StringTable.ж();
            string column2 = StringTable.ΐ();
            string option = StringTable.ΐ();
            // Per-printer six-argument call.
            return CreateTableCommand(TableName_CurrentErrorData,
                column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "daily_print_aggregate" table.<br/>
        /// </summary>
        internal string BuildDailyPrintAggregateTable()
        {
            // Column pieces from StringTable.д() and е().
            string column1 = StringTable.д();
            string column2 = StringTable.е();
            string option = StringTable.ΐ();
            // Master-table and SerialNo pair passed last.
            return CreateTableCommand(TableName_Daily_Print_Aggregate,
                column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "daily_ink_aggregate" table.<br/>
        /// </summary>
        internal string BuildDailyInkAggregateTable()
        {
            // Column pieces from StringTable.в() and г().
            string column1 = StringTable.в();
            string column2 = StringTable.г();
            string option = StringTable.ΐ();
            // Same six-argument shape as the daily print table.
            return CreateTableCommand(TableName_Daily_Ink_Aggregate,
                column1, column2, option,
                TableName_MasterPrinterIdentification, CulumnNameSerialNo);
        }

        /// <summary>
        /// Returns command string to create "process_last_run_times" table.<br/>
        /// Column 1 : "Key"<br/>
        /// Column 2 : "DateTime"
        /// </summary>
        internal string BuildProcessLastRunTimesTable()
        {
            // A single column piece; no option or master-table arguments.
            string column1 = StringTable.б();
            // Two-argument CreateTableCommand call.
            return CreateTableCommand(TableName_ProcessLastRunTimes,
                column1);
        }

        /// <summary>
        /// Returns command string to create "upload_file_hash" table.<br/>
        /// Column 1 : "FileName"<br/>
        /// Column 2 : "Salt"<br/>
        /// Column 3 : "FileHash"<br/>
        /// Column 4 : "CreatedAt"
        /// </summary>
        internal string BuildUploadFileHashTable()
        {
            // Two column pieces from StringTable.Я() and а().
            string column1 = StringTable.Я();
            string column2 = StringTable.а();
            // No master-table reference, since this table is keyed by file name, not serial.
            return CreateTableCommand(TableName_UploadFileHash,
                column1, column2);
        }

        /// <summary>
        /// Returns command string to insert into "master_maintenance_id" table
        /// </summary>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToMasterMaintenanceId(int id, string name)
        {
            // id and name are formatted into the StringTable.Ь() template.
            try
            {
                // {0} table, {1} id in decimal, {2} name verbatim; StringTable.Ь() is shared with
                // the consumables master insert.
                return string.Format(StringTable.Ь(),
                    TableName_MasterMaintenanceID, id, name);
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string to insert into "master_consumables_id" table
        /// </summary>
        /// <returns>Command string</returns>
        public string CreateInsertCommandToMasterConsumablesId(int id, string name)
        {
            // Same template as the maintenance master insert, with a different table.
            try
            {
                // {0} master_consumables_id, {1} id, {2} name.
                return string.Format(StringTable.Ь(),
                    TableName_MasterConsumablesID, id, name);
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// The index and column-add builders all fill StringTable.χ() with the table name and two
        /// further pieces, and some append a suffix; this one uses Ο() and ψ() and appends Ы().
        /// </summary>
        internal string BuildSerialIndexCommand(string tableName)
        {
            try
            {
                // The suffix from StringTable.Ы() is concatenated after formatting, so it is never
                // scanned for placeholders.
                return string.Format(StringTable.χ(), tableName, StringTable.Ο(), StringTable.ψ()) + StringTable.Ы();
            }
            catch
            {
                // Returns string.Empty on any exception, such as a null χ() template.
                return string.Empty;
            }
        }

        /// <summary>
        /// Same χ() template with Λ() and Щ(), then Ъ() appended; the Щ()/Ъ() pairing also appears
        /// in the job-id builders.
        /// </summary>
        internal string BuildSerialDescIndexCommand(string tableName)
        {
            try
            {
                // {0} tableName, {1} Λ(), {2} Щ(); Ъ() is joined after formatting.
                return string.Format(StringTable.χ(), tableName, StringTable.Λ(), StringTable.Щ()) + StringTable.Ъ();
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Differs from BuildSerialIndexCommand only in the second piece, Μ() instead of Ο().
        /// </summary>
        internal string BuildSerialDateIndexCommand(string tableName)
        {
            try
            {
                // ψ() and Ы() pair as in the serial index builder.
                return string.Format(StringTable.χ(), tableName, StringTable.Μ(), StringTable.ψ()) + StringTable.Ы();
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Differs from BuildSerialIndexCommand only in the second piece, Ι().
        /// </summary>
        internal string BuildSerialTimeIndexCommand(string tableName)
        {
            try
            {
                // Filled with tableName, Ι() and ψ(), then Ы() appended.
                return string.Format(StringTable.χ(), tableName, StringTable.Ι(), StringTable.ψ()) + StringTable.Ы();
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Uses Ξ() as the second piece with the Щ()/Ъ() pairing.
        /// </summary>
        internal string BuildJobIdIndexCommand(string tableName)
        {
            try
            {
                // Ъ() is appended outside string.Format.
                return string.Format(StringTable.χ(), tableName, StringTable.Ξ(), StringTable.Щ()) + StringTable.Ъ();
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Like BuildJobIdIndexCommand but with Κ() as the second piece.
        /// </summary>
        internal string BuildJobIdTimeIndexCommand(string tableName)
        {
            try
            {
                // Filled with tableName, Κ(), Щ(), then Ъ() appended.
                return string.Format(StringTable.χ(), tableName, StringTable.Κ(), StringTable.Щ()) + StringTable.Ъ();
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// No suffix is appended here; the result is only the filled χ() template with Θ() and ψ().
        /// </summary>
        internal string BuildSerialOnlyUpdateCommand(string tableName)
        {
            try
            {
                // Three arguments and nothing concatenated afterwards.
                return string.Format(StringTable.χ(), tableName, StringTable.Θ(), StringTable.ψ());
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Like BuildSerialOnlyUpdateCommand but with Η() as the second piece; no suffix.
        /// </summary>
        internal string BuildSerialNoUpdateCommand(string tableName)
        {
            try
            {
                // Filled with tableName, Η() and ψ().
                return string.Format(StringTable.χ(), tableName, StringTable.Η(), StringTable.ψ());
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Uses Ζ() and Щ() with no suffix.
        /// </summary>
        internal string BuildSerialNoTimeUpdateCommand(string tableName)
        {
            try
            {
                // Only the χ() template is filled; nothing follows.
                return string.Format(StringTable.χ(), tableName, StringTable.Ζ(), StringTable.Щ());
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Fills the single-placeholder StringTable.Υ() template with the table name; the name is
        /// inserted verbatim.
        /// </summary>
        internal string BuildDropTableCommand(string tableName)
        {
            try
            {
                // tableName goes into {0}.
                return string.Format(StringTable.Υ(), tableName);
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string to create "error_notify_history" table.<br/>
        /// Column 1 : "SerialNo"<br/>
        /// Column 2 : "ErrorCode"<br/>
        /// Column 3 : "LastErrorNotifyDateTime"
        /// </summary>
        internal string BuildErrorNotifyHistoryTable()
        {
            // Two column pieces from StringTable.А() and Б(); no master-table reference.
            string column1 = StringTable.А();
            string column2 = StringTable.Б();
            // Two-column CreateTableCommand call.
            return CreateTableCommand(TableName_ErrorNotifyHistory,
                column1, column2);
        }

        /// <summary>
        /// Returns command string to create "organization_data" table.<br/>
        /// Column 1 : "OrganizationId"<br/>
        /// Column 2 : "OrganizationData"<br/>
        /// Column 3 : "UpdateDateTime"
        /// </summary>
        internal string BuildOrganizationDataTable()
        {
            // Column pieces from StringTable.Ћ() and Ќ().
            string column1 = StringTable.Ћ();
            string column2 = StringTable.Ќ();
            // Keyed independently of the printer master table; no master-table arguments.
            return CreateTableCommand(TableName_OrganizationData,
                column1, column2);
        }

        /// <summary>
        /// Returns command string to create "master_printer_subscription" table.<br/>
        /// Column 1 : "SerialNo"<br/>
        /// Column 2 : "Status"<br/>
        /// Column 3 : "Type"<br/>
        /// Column 4 : "MacAddress"<br/>
        /// Column 5 : "EncryptVersion"<br/>
        /// Column 6 : "PrintLockCount"<br/>
        /// Column 7 : "Expire"<br/>
        /// Column 8 : "Passkey"<br/>
        /// etc.
        /// </summary>
        internal string BuildPrinterSubscriptionTable()
        {
            // column2 is StringTable.ΐ(), the value used as the option piece elsewhere.
            string column1 = StringTable.Ш();
            string column2 = StringTable.ΐ();
            // Two-column call without the master-table pair.
            return CreateTableCommand(TableName_MasterPrinterSubscription,
                column1, column2);
        }

        /// <summary>
        /// Returns command string to upsert in "master_printer_subscription" table
        /// </summary>
        public string CreateUpsertCommandToMasterPrinterSubscription(string serialNo,
            string status, string type, string macAddress, string encryptVersion,
            int printLockCount, string expire)
        {
            // The command is one formatted block followed by a chain of literal pieces and raw
            // values; string concatenation treats null as empty, so a null value drops out
            // silently rather than throwing.
            try
            {
                // StringTable.ζ() is the piece that UpsertCommandFormatPrinterSubscription fills
                // with the integers 1 to 7; here it gets the seven record values as {0} to {6}.
                // status, type, macAddress and encryptVersion then appear a second time, joined
                // after the У(), Ф(), Ч() and Ц() pieces. printLockCount is formatted through ο()
                // with π(), and expire follows Text42Len22(). Ђ() ends the command.
                return StringTable.Т() +
                    string.Format(StringTable.ζ(), new object[]
                    {
                        serialNo, status, type, macAddress, encryptVersion, printLockCount,
                        expire
                    }) +
                StringTable.У() + status + StringTable.Ф() +
                type + StringTable.Ч() +
                macAddress + StringTable.Ц() +
                encryptVersion + StringTable.П() +
                string.Format(StringTable.ο(), StringTable.π(), printLockCount) +
                StringTable.Text42Len22() + expire +
                StringTable.Ђ();
            }
            catch
            {
                // Returns string.Empty if formatting throws.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string to upsert in "master_printer_subscription" table
        /// </summary>
        public string CreateUpdateCommandToPasskeyCheckTime(string serialNo, string passkeyCheckedTime)
        {
            // A single concatenation in which each literal piece is followed by a raw value.
            try
            {
                // Order: С() piece, passkeyCheckedTime, Ж() piece, serialNo, Ђ() terminator. Ж()
                // and Ђ() close the serial-number part in the notify-status builders too.
                return StringTable.С() + passkeyCheckedTime + StringTable.Ж() + serialNo + StringTable.Ђ();
            }
            catch
            {
                // Concatenation does not throw on null, so this path is reached only if a
                // StringTable call throws.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string to upsert in "master_printer_subscription" table
        /// </summary>
        public string CreateUpdateCommandToPasskeyApplitedAndCheckedTime(string serialNo,
            string passkey, string passkeyApplitedAndCheckedTime, string expireDate, bool isNotify)
        {
            // One timestamp argument is written in two places.
            try
            {
                // passkeyApplitedAndCheckedTime is inserted twice, after М() and after Н(), so
                // both slots get the same instant. isNotify.ToString() yields "True" or "False"
                // and fills {1} of the Р() piece next to the PasskeyAppliedNotify column name at
                // {0}. serialNo follows К() and Ђ() ends the text.
                return StringTable.Л() + passkey + StringTable.М() +
                    passkeyApplitedAndCheckedTime + StringTable.Н() +
                    passkeyApplitedAndCheckedTime + StringTable.О() +
                    expireDate + StringTable.П() +
                    string.Format(StringTable.Р(),
                        CulumnNamePasskeyAppliedNotify,
                        isNotify.ToString()) +
                    StringTable.К() + serialNo + StringTable.Ђ();
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string to upsert in "master_printer_subscription" table
        /// </summary>
        public string CreateUpdateCommandToPasskeyApplitedNotify(string serialNo,
            bool isNotify)
        {
            // A shorter form of the previous builder that only sets the notify flag.
            try
            {
                // Formats the И() piece with the PasskeyAppliedNotify column name at {0} and
                // "True" or "False" at {1}, then joins К(), serialNo and Ђ(), the same tail as the
                // applied-and-checked update.
                return StringTable.З() +
                    string.Format(StringTable.И(),
                        CulumnNamePasskeyAppliedNotify,
                        isNotify.ToString()) +
                    StringTable.К() + serialNo + StringTable.Ђ();
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string to upsert in "master_printer_subscription" table
        /// </summary>
        public string CreateUpdateCommandToPasskeyApplitedNotifyStatus(string serialNo,
            bool passkeyApplitedNotifyStatus)
        {
            // The flag is turned into one of two StringTable pieces before the try block; that
            // choice cannot throw.
            string notificationStatus = string.Empty;
            if (passkeyApplitedNotifyStatus)
            {
                // true selects StringTable.Г().
                notificationStatus = StringTable.Г();
            }
            else
            {
                // false selects StringTable.Д().
                notificationStatus = StringTable.Д();
            }

            try
            {
                // Joins Е(), the chosen piece, Ж(), serialNo and Ђ().
                return StringTable.Е() + notificationStatus + StringTable.Ж() + serialNo + StringTable.Ђ();
            }
            catch
            {
                // Returns string.Empty if any piece throws.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string to upsert in "master_printer_subscription" table
        /// </summary>
        public string CreateGetCommandToPasskeyApplitedNotifyStatus(string serialNo,
            bool passkeyApplitedNotifyStatus)
        {
            // The body matches CreateUpdateCommandToPasskeyApplitedNotifyStatus exactly, so for
            // the same inputs both return identical text.
            string notificationStatus = string.Empty;
            if (passkeyApplitedNotifyStatus)
            {
                // true selects StringTable.Г().
                notificationStatus = StringTable.Г();
            }
            else
            {
                // false selects StringTable.Д().
                notificationStatus = StringTable.Д();
            }

            try
            {
                // Same Е() + piece + Ж() + serialNo + Ђ() sequence as the update builder.
                return StringTable.Е() + notificationStatus + StringTable.Ж() + serialNo + StringTable.Ђ();
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string to delete in "master_printer_subscription" table
        /// </summary>
        public string CreateDeleteCommandToPrinterSubscription(string serialNo)
        {
            // The serial number is placed between the В() piece and the Ђ() terminator, with no
            // other values.
            try
            {
                // serialNo is joined verbatim; a null serial becomes empty text.
                return StringTable.В() + serialNo + StringTable.Ђ();
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string to upsert in "error_notify_history" table
        /// </summary>
        public string CreateUpsertCommandToErrorNotifyHistory(string serialNo,
            int errorCode, string notifyDateTime)
        {
            // A formatted head followed by a concatenated tail, with notifyDateTime appearing in
            // both.
            try
            {
                // The new string[] binds as the params argument array: {0} table, {1} serialNo,
                // {2} errorCode as decimal text (1234 gives "1234"), {3} notifyDateTime. Џ() plus
                // notifyDateTime is then appended, so the timestamp appears twice.
                return string.Format(StringTable.Ў(), new string[]
                {
                    TableName_ErrorNotifyHistory,
                    serialNo,
                    errorCode.ToString(),
                    notifyDateTime
                }) +
                StringTable.Џ() + notifyDateTime + StringTable.Ђ();
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns command string to upsert in "organization_data" table
        /// </summary>
        public string CreateUpsertCommandToOrganizationLinkageStatus(string organizationId,
            string data, string timestamp)
        {
            // Only data has its quotes doubled; organizationId and timestamp are joined unchanged.
            try
            {
                // Doubling turns a'b into a''b; if data is null, the ?. yields null, which
                // concatenation treats as empty text.
                string escapedData = data?.Replace("'", "''");
                // escapedData and timestamp each appear twice, once after the Є() separators and
                // again after Љ() and Њ(); organizationId appears once, right after Ј().
                return StringTable.Ј() + organizationId + StringTable.Є() + escapedData + StringTable.Є() + timestamp +
                    StringTable.Љ() + escapedData + StringTable.Њ() + timestamp + StringTable.Ђ();
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates insert command to upload file hash table.
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="salt">salt</param>
        /// <param name="hash">hash</param>
        /// <param name="createdAt">CreatedAt(Last uploaded time)</param>
        /// <returns>upload file hash table - Insert command</returns>
        public string CreateInsertUploadFileHashTableCommand(string fileName,
            string salt, string hash, string createdAt)
        {
            // fileName appears once, while salt, hash and createdAt each appear twice.
            try
            {
                // First part: Ѓ(), then fileName, salt, hash and createdAt separated by Є().
                // Second part: salt after Ѕ(), hash after І(), createdAt after Ї(), then Ђ().
                return StringTable.Ѓ() + fileName + StringTable.Є() + salt + StringTable.Є() + hash + StringTable.Є() +
                    createdAt + StringTable.Ѕ() + salt + StringTable.І() + hash + StringTable.Ї() + createdAt + StringTable.Ђ();
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates delete command to upload file hash table.
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <returns>upload file hash table - Delete command</returns>
        public string CreateDeleteUploadFileHashTableCommand(string fileName)
        {
            // Only the file name is variable.
            try
            {
                // fileName sits between Ё() and the Ђ() terminator.
                return StringTable.Ё() + fileName + StringTable.Ђ();
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates delete command to old upload file hash table items.
        /// </summary>
        /// <param name="days">days</param>
        /// <returns>delete command</returns>
        public string CreateDeleteOldUploadFileHashTableCommand(int days)
        {
            // Built from the same StringTable.ώ() piece as
            // CreateDeleteOldUploadedAppDataFileSignatureCommand, but with upload_file_hash passed
            // in as {0}.
            try
            {
                // {0} upload_file_hash, {1} ώ(), {2} days in decimal; 7 gives "7".
                return string.Format(StringTable.ύ(),
                    TableName_UploadFileHash, StringTable.ώ(), days);
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates alter table command to add PrintVolume culumn.
        /// </summary>
        /// <param name="tableName">table name</param>
        /// <returns>alter table command to add PrintVolume culumn</returns>
        public string CreateAddPrintVolumeColumnCommand(string tableName)
        {
            // Reuses the χ() template shared with the index builders, here with Γ() and ϋ().
            try
            {
                // ό() is appended after formatting.
                return string.Format(StringTable.χ(), tableName, StringTable.Γ(), StringTable.ϋ()) + StringTable.ό();
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates alter table command to add PrintHeight culumn.
        /// </summary>
        /// <param name="tableName">table name</param>
        /// <returns>alter table command to add PrintHeight culumn</returns>
        public string CreateAddPrintHeightColumnCommand(string tableName)
        {
            // Same χ() template with Δ() and ψ(), then ϊ() appended.
            try
            {
                // tableName fills {0}, so the caller chooses which table gets the column.
                return string.Format(StringTable.χ(), tableName, StringTable.Δ(), StringTable.ψ()) + StringTable.ϊ();
            }
            catch
            {
                // Empty string on failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates alter table command to add TankTag culumn.
        /// </summary>
        /// <param name="tableName">table name</param>
        /// <returns>alter table command to add TankTag culumn</returns>
        public string CreateAddTankTagColumnCommand(string tableName)
        {
            // Same χ() template with Ε() and ψ(), then ω() appended.
            try
            {
                // The ψ() piece here is also the one the serial index builders use.
                return string.Format(StringTable.χ(), tableName, StringTable.Ε(), StringTable.ψ()) + StringTable.ω();
            }
            catch
            {
                // Returns string.Empty on any exception.
                return string.Empty;
            }
        }
    }
}
