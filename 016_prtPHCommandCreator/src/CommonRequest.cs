/*
 * Generic request wrapper whose PARA has no members, so it serializes as an empty object. Its
 * header check only requires HEADER to be present and leaves Id, Cmd, Seq and Res unchecked.
 */
using Newtonsoft.Json;
using prtPHCommandCreator.Common;


namespace prtPHCommandCreator
{
    /// <summary>
    /// リクエスト用基本クラス
    /// </summary>
    public class CommonRequest : JsonData<CommonReqParam>
    {
        /// <summary>
        /// ヘッダー内容が有効性を保っているかを確認する
        /// </summary>
        /// <returns>有効性テスト結果</returns>
        public override bool IsHeaderValid()
        {
            return HEADER != null;
        }
    }

    /// <summary>
    /// 中身がないリクエストParameterクラス
    /// </summary>
    [JsonObject]
    public class CommonReqParam : IParameter
    {
        public CommonReqParam()
        {

        }
    }
}
