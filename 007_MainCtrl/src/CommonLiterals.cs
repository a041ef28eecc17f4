namespace MainCtrl.Common
{
    public static class CommonLiterals
    {
        /// <summary>
        /// RunningDataDB を開く（暗号化する）パスワード。製品の本当の値ではなく、このプロジェクトが作り読む DB の値
        /// </summary>
        public const string DatabasePassword = "RunningDataDB-local";
    }
}
