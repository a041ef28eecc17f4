/*
 * Parameter block of the status notification: Machine_config, an optional status object and an
 * optional print-lock block. Two private flags, cleared by the constructors when a member is
 * missing, drive Newtonsoft.Json's ShouldSerialize hooks. Absent members are therefore left out
 * instead of written as null. The copy constructor builds the object that is sent from a stored
 * one.
 */
using Newtonsoft.Json;
using prtDBDataCreator;

namespace prtPHCommandCreator
{
    /// <summary>
    /// プリンターからホストへ状態通知要求param部クラス
    /// </summary>
    [JsonObject]
    public class MachineStatusNotifyParam : IParameter
    {
        /// <summary>
        /// Key order: Machine_config, RALTENIA_upload_status, Print_lock_V2.
        /// </summary>
        [JsonProperty(Order = 0)]
        public MachineConfig Machine_config { get; set; }
        [JsonProperty(Order = 1)]
        public JsonStatusData RALTENIA_upload_status { get; set; }
        [JsonProperty(Order = 2)]
        public PrintLockV2 Print_lock_V2 { get; set; }


        /// <summary>
        /// jsonプロパティ
        /// </summary>
        public bool ShouldSerializeRALTENIA_upload_status()
        {
            // The status flag is named shouldSerializeRALTENIA_upload_job but controls
            // RALTENIA_upload_status.
            return shouldSerializeRALTENIA_upload_job;
        }

        /// <summary>
        /// Print_lock_V2 is written only when both flags hold, so a missing status also removes the
        /// lock block. Example: with status and lock both present, both keys are written. With the
        /// status missing and the lock present, neither is written, leaving only Machine_config.
        /// </summary>
        public bool ShouldSerializePrint_lock_V2()
        {
            return shouldSerializeRALTENIA_upload_job && shouldSerializePrint_lock_V2;
        }

        /// <summary>
        /// Both flags start true and are cleared only by the constructors.
        /// </summary>
        private bool shouldSerializeRALTENIA_upload_job = true;
        private bool shouldSerializePrint_lock_V2 = true;

        /// <summary>
        /// 有効なパラメータで初期化する場合
        /// </summary>
        /// <param name="machineConfig">プリンター情報</param>
        /// <param name="ralteniaUploadStatus">状態情報</param>
        /// <param name="printLockV2">ロックパラメーター</param>
        public MachineStatusNotifyParam(MachineConfig machineConfig, JsonStatusData ralteniaUploadStatus, PrintLockV2 printLockV2)
        {
            // Machine_config and printLockV2 are stored as the caller's objects; only the status
            // goes through JsonDataFile.JsonSerializerClone.
            Machine_config = machineConfig;

            //状態情報はディープクローンして保持する
            RALTENIA_upload_status = JsonDataFile.JsonSerializerClone(ralteniaUploadStatus);
            // A null result from the clone hides the status key.
            if (RALTENIA_upload_status is null) shouldSerializeRALTENIA_upload_job = false;

            Print_lock_V2 = printLockV2;
            if (Print_lock_V2 == null) shouldSerializePrint_lock_V2 = false;
        }

        /// <summary>
        /// 通知情報保存用クラスは別に存在するので、ホストへ送信する際はこちらでコピーしてから発行する。
        /// </summary>
        /// <param name="machineStatusReqParam">コピー元</param>
        public MachineStatusNotifyParam(MachineStatusNotifyParam machineStatusReqParam)
        {
            // A null Machine_config in the source throws here, since the MachineConfig copy
            // constructor reads its fields.
            Machine_config = new MachineConfig(machineStatusReqParam.Machine_config);

            if(machineStatusReqParam.RALTENIA_upload_status is null)
            {
                shouldSerializeRALTENIA_upload_job = false;
            }
            else
            {
                // The status object is assigned as is, so it is the same instance as in the
                // source. Machine_config and Print_lock_V2, by contrast, get new objects.
                RALTENIA_upload_status = machineStatusReqParam.RALTENIA_upload_status;
            }

            if (machineStatusReqParam.Print_lock_V2 == null)
            {
                shouldSerializePrint_lock_V2 = false;
            }
            else
            {
                Print_lock_V2 = new PrintLockV2(machineStatusReqParam.Print_lock_V2);
            }
        }
    }
        

    /// <summary>
    /// ロックパラメーター
    /// </summary>
    [JsonObject]
    public class PrintLockV2
	{
        /// <summary>ロック有効無効</summary>
        [JsonProperty(Order = 0)]
		public bool Is_enable { get; set; }

        /// <summary>ロック期限</summary>
        [JsonProperty(Order = 1)]
		public string Expiration { get; set; } = string.Empty;

		/// <summary>
		/// Copies both fields, and a null argument throws. There is no parameterless constructor,
		/// so each new instance needs both values or a source object.
		/// </summary>
		public PrintLockV2(PrintLockV2 printLockV2)
		{
			Is_enable = printLockV2.Is_enable;
			Expiration = printLockV2.Expiration;
		}

		public PrintLockV2(bool is_enable, string expiration)
		{
			Is_enable = is_enable;
			Expiration = expiration;
		}
	}
}
