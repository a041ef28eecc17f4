/*
 * Host-to-printer request to show a screen. IsHeaderValid needs Id FC, a Cmd starting with
 * ACT_show_screen, a non-empty Seq and Res N. The parameter holds the target screen type and the
 * target machine. The two getters read them with null checks and return false when the part they
 * need is missing.
 */
using Newtonsoft.Json;
using System;

namespace prtPHCommandCreator
{
    [JsonObject]
    public class ShowScreenRequest : JsonData<ShowScreenReqParam>, IParameter
    {
        /// <summary>
        /// ヘッダー内容の有効性テストを行う。
        /// </summary>
        /// <returns>有効性テスト結果</returns>
        public override bool IsHeaderValid()
        {
            //Seqのみはシステムが順番に生成するため、このリクエストに対してイレギュラーを中イバリデーションはしない

            // HEADERがnullの場合は、不正なメッセージとしてFalse
            if (HEADER is null)
            {
                return false;
            }
            // IDがFCの場合は、ホストからプリンターへの要求メッセージのみ送信、認められているため、それ以外はFalse
            if (HEADER.Id != "FC")
            {
                return false;
            }

            // Cmdがリクエストコマンドでない場合は、ホストから何かで受け取るため、それ以外はFalse
            if (!HEADER.Cmd.StartsWith("ACT_show_screen"))
            {
                // This prefix is narrower than the plain ACT used by the other requests, so a Cmd
                // such as ACT_start_port fails here.
                return false;
            }

            //　Seqが無い場合エラー
            if (HEADER.Seq is null || HEADER.Seq == string.Empty)
            {
                return false;
            }
            if (HEADER.Res != "N")
            {
                return false;
            }
            return true;
        }


        /// <summary>ターゲット画面取得</summary>
        /// <param name="type">ターゲット画面情報</param>
        /// <returns>取得有無</returns>
        public bool GetScreenType(out string type)
        {
            type = string.Empty;
            // The null-conditional chain returns false if PARA, Screen or Type is null. An empty
            // Type still counts as found.
            if (PARA?.Screen?.Type == null)
            {
                return false;
            }

            type = PARA.Screen.Type;
            return true;
        }

        /// <summary>メイン画面端末情報取得</summary>
        /// <param name="serial">端末のシリアルナンバー</param>
        /// <param name="name">端末の名称</param>
        /// <returns>取得有無</returns>
        public bool GetTargetMachine(out string serial, out string name)
        {
            serial = string.Empty;
            name = string.Empty;
            // Only Target_machine itself is checked. When the Serial or Name keys are absent,
            // serial and name come back null while the method still returns true.
            if (PARA?.Target_machine == null)
            {
                return false;
            }

            serial = PARA.Target_machine.Serial;
            name = PARA.Target_machine.Name;
            return true;
        }

    }


    [JsonObject]
    public class ShowScreenReqParam : IParameter
    {
        /// <summary>ターゲット画面情報</summary>
        [JsonProperty(Order = 0)]
        public ScreenInfo Screen { get; set; }

        /// <summary>メイン画面端末情報</summary>
        [JsonProperty(Order = 1)]
        public TargetMachine Target_machine { get; set; }


        /// <summary>
        /// Both members start as empty objects, so JSON without Screen or Target_machine leaves
        /// them non-null with null fields. GetScreenType then returns false because Type is null,
        /// while GetTargetMachine returns true.
        /// </summary>
        public ShowScreenReqParam()
        {
            Screen = new ScreenInfo();
            Target_machine = new TargetMachine();
        }
    }

    [JsonObject]
    public class ScreenInfo
    {
        /// <summary>ターゲット画面種別</summary>
        [JsonProperty(Order = 0)]
        public string Type { get; set; }
    }

    [JsonObject]
    public class TargetMachine
    {
        /// <summary>端末のシリアルナンバー</summary>
        [JsonProperty(Order = 0)]
        public string Serial { get; set; }

        /// <summary>端末の名称</summary>
        [JsonProperty(Order = 1)]
        public string Name { get; set; }
    }
}
