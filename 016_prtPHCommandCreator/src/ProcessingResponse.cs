/*
 * Builds the in-progress reply from a header and a status parameter, stamping it as a response
 * with Res "M".
 */
using Newtonsoft.Json;
using prtPHCommandCreator;

namespace prtPHCommandCreator
{
    /// <summary>
    /// 処理中レスポンスクラス
    /// </summary>
    public class ProcessingResponse : JsonData<ProcessingResParam>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="jsonHeader"></param>
        /// <param name="processingResParam"></param>
        public ProcessingResponse(JsonHeader jsonHeader, ProcessingResParam processingResParam)
        {
            HEADER = new JsonHeader(jsonHeader);
            PARA = new ProcessingResParam(processingResParam);

            // Id and Res are set after construction, replacing whatever the passed header held;
            // PARA gets a new Status through the copy constructor.
            HEADER.Id = HeaderDefine.Id.Response;
            HEADER.Res = HeaderDefine.Res.InProgress;
        }


        /// <inheritdoc />
        public override bool IsHeaderValid()
        {
            return (HEADER is not null);
        }
    }
}
