using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using prtDBDataCreator;

namespace prtPHCommandCreator
{
    /// <summary>
    /// プリンターからホストへジョブ情報通知要求Pareameterクラス
    /// </summary>
    [JsonObject]
    public class JobInfoNotifyParam : IParameter
    {
        /// <summary>
        /// Machine_config is always serialized. RALTENIA_upload_job can be suppressed through
        /// ShouldSerializeRALTENIA_upload_job.
        /// </summary>
        [JsonProperty(Order = 0)]
        public MachineConfig Machine_config{ get; set; }
        [JsonProperty(Order = 1)]
        public JsonJobData RALTENIA_upload_job{ get; set; }

        /// <summary>
        /// Newtonsoft.Json convention hook: when this returns false, the RALTENIA_upload_job key is
        /// omitted instead of written as null.
        /// </summary>
        public bool ShouldSerializeRALTENIA_upload_job()
        {
            return shouldSerializeRALTENIA_upload_job;
        }

        private bool shouldSerializeRALTENIA_upload_job = true;


        /// <summary>
        /// 有効なパラメータで初期化する場合
        /// </summary>
        /// <param name="machineConfig">プリンター情報</param>
        /// <param name="ralteniaUploadJob">ジョブ情報</param>
        public JobInfoNotifyParam(MachineConfig machineConfig, JsonJobData ralteniaUploadJob)
        {
            Machine_config = machineConfig;

            // Keeps a clone made by JsonDataFile.JsonSerializerClone, so later changes to
            // ralteniaUploadJob do not reach this message.
            RALTENIA_upload_job = JsonDataFile.JsonSerializerClone(ralteniaUploadJob);
            // A null clone result suppresses the key rather than writing "RALTENIA_upload_job": null.
            if (RALTENIA_upload_job is null) shouldSerializeRALTENIA_upload_job = false;
        }

        /// <summary>
        /// 通知情報保存用クラスは別に存在するので、ホストへ送信する際はこちらでコピーしてから発行する。
        /// </summary>
        /// <param name="jobInfoReqParam">コピー元</param>
        public JobInfoNotifyParam(JobInfoNotifyParam jobInfoReqParam)
        {
            // MachineConfig is duplicated, so the copy can be changed without affecting the
            // source.
            Machine_config = new MachineConfig(jobInfoReqParam.Machine_config);

            if(jobInfoReqParam.RALTENIA_upload_job is null)
            {
                shouldSerializeRALTENIA_upload_job = false;
                // Returns early, leaving RALTENIA_upload_job null and excluded from serialization.
                return;
            }
            // Same reference as the source, so job data is shared with the original, unlike
            // Machine_config.
            RALTENIA_upload_job = jobInfoReqParam.RALTENIA_upload_job;
        }
    }
}
