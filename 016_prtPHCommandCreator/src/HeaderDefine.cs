using System;

namespace prtPHCommandCreator
{
    /// <summary>
    /// コマンドヘッダの定数定義クラス
    /// </summary>
    public static class HeaderDefine
    {
        /// <summary>
        /// The first field of every header; responses built here use "FR", and the unsupported
        /// command reply uses "FE".
        /// </summary>
        public static class Id
        {
            /// <summary>
            /// リクエストJSONのID
            /// </summary>
            public const string RequestCommand = "FC";

            /// <summary>
            /// レスポンスJSONのID
            /// </summary>
            public const string Response = "FR";

            /// <summary>
            /// 通知JSONのID
            /// </summary>
            public const string NotificationData = "FN";

            /// <summary>
            /// エラーレスポンスJSONのID
            /// </summary>
            public const string Error = "FE";
        }

        /// <summary>
        /// Response validation accepts only "M" and "C".
        /// </summary>
        public static class Res
        {
            /// <summary>
            /// 正常レスポンス
            /// </summary>
            public const string Normal = "N";

            /// <summary>
            /// 処理完了
            /// </summary>
            public const string Completed = "C";

            /// <summary>
            /// 処理中
            /// </summary>
            public const string InProgress = "M";

            /// <summary>
            /// 定義されていないコマンド
            /// </summary>
            public const string Undefined = "R";
        }

        /// <summary>
        /// Response validation compares command names against these prefixes with StartsWith.
        /// </summary>
        public static class CmdPrefix
        {
            /// <summary>
            /// 機器にアクションを起こさせるために特化したコマンドが持つ
            /// </summary>
            public const string Action = "ACT";

            /// <summary>
            /// 機器の強制切り替えや、機器の設定（認証割り当て設定など）を行うために特化したコマンドが持つ
            /// </summary>
            public const string Setting = "SET";

            /// <summary>
            /// 機器の能力などを取得するために特化したコマンドが持つ
            /// </summary>
            public const string Information = "INF";

            /// <summary>
            /// テストコマンドが持つ
            /// </summary>
            public const string Test = "TES";

            /// <summary>
            /// 機器のステータスのみを取得するコマンドが持つ
            /// </summary>
            public const string Status = "STS";
        }

        /// <summary>
        /// Command names start with their category prefix, so prefix checks accept every command in
        /// that group.
        /// </summary>
        public static class Cmd
        {
            //---------
            //Action
            //---------
            /// <summary>
            /// 機器登録コマンド
            /// </summary>
            public const string MachineRegister = "ACT_machine_register";

            /// <summary>
            /// 認証状態変更通知要求コマンド
            /// </summary>
            public const string NotifyAuthStatus = "ACT_notify_auth_status";

            /// <summary>
            /// ステータス初期化コマンド
            /// </summary>
            public const string StatusInitialize = "ACT_status_init";

            //-------
            //Status
            //-------
            /// <summary>
            /// 定時送信コマンド
            /// </summary>
            public const string StatusKeepAlive = "STS_keep_alive";

            //-----------
            //Information
            //-----------
            /// <summary>
            /// 機器情報コマンド
            /// </summary>
            public const string MachineInfo = "INF_machine";

            /// <summary>
            /// 機器情報一覧コマンド
            /// </summary>
            public const string MachineInfoList = "INF_machine_list";

            /// <summary>
            /// 機器ステータスコマンド
            /// </summary>
            public const string MachineStatus = "STS_machine";

            /// <summary>
            /// 認証ステータス通知コマンド
            /// </summary>
            public const string AuthStatusNotify = "STS_notify_auth_status";

            /// <summary>
            /// ジョブステータスコマンド
            /// </summary>
            public const string JobInfo = "STS_job";

            //-------
            //Show
            //-------
            ///<summary>
            /// 操作画面起動コマンド
            /// </summary>
            public const string ShowScreen = "ACT_show_screen";

            /// <summary>
            /// 未対応コマンド用
            /// </summary>
            public const string NotCommand = "NOTCMD";
        }
    }

    /// <summary>
    /// 状態通知の種別を示すEnum
    /// </summary>
    public enum NotifyCommandType
    {
        /// <summary>
        /// Values follow declaration order from 0, so inserting a member shifts the numbers of the
        /// ones after it.
        /// </summary>
        MachineStatus = 0, // 機器ステータス通知
        JobInfo, // ジョブ情報通知
        AuthStatus, // 認証ステータス通知
        UIInfo, // 操作部情報通知

    }

    /// <summary>
    /// APIのレスポンス
    /// </summary>
    public static class Values
    {
        /// <summary>
        /// 成功
        /// </summary>
        public const string Success = "S";

        /// <summary>
        /// 別のコマンドを処理中の為処理できない
        /// </summary>
        public const string Busy = "B";

        /// <summary>
        /// 機器内部で何らかのエラーが発生して実行できない
        /// </summary>
        public const string Error = "E";
    }

    /// <summary>
    /// 処理結果
    /// </summary>
    public static class ResultCodes
    {
        /// <summary>
        /// 0:正常終了
        /// </summary>
        public const string Completed = "0";

        /// <summary>
        /// 1:異常終了
        /// </summary>
        public const string Failed = "1";

        /// <summary>
        /// 2:受付完了
        /// </summary>
        public const string Processed = "2";

        /// <summary>
        /// 8001:機器との通信エラー
        /// </summary>
        public const string ConnectionError = "8001";

        /// <summary>
        /// 8002:機器登録数超過エラー
        /// </summary>
        public const string RegistrationLimitExceeded = "8002";

        /// <summary>
        /// 8003:非対応の機器エラー
        /// </summary>
        public const string UnsupportedMachine = "8003";

        /// <summary>
        /// 8004:既に機器を登録済みエラー
        /// </summary>
        public const string AlreadyRegistered = "8004";

        /// <summary>
        /// 8005:機器が登録されていないエラー
        /// </summary>
        public const string NotRegistered = "8005";

        /// <summary>
        /// 8006:すでに同じコマンドを受け取っている
        /// </summary>
        public const string DuplicateRequest = "8006";
    }
}
