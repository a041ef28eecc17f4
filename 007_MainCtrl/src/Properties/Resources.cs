namespace MainCtrl.Properties
{
    /// <summary>
    /// 埋め込みリソース
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// AES で暗号化した AWS 共有認証情報ファイル（<see cref="CloudUploadUtility"/> の鍵で暗号化。S3 スタンドイン用の値）
        /// </summary>
        internal static byte[] credentials
        {
            get
            {
                using var stream = typeof(Resources).Assembly.GetManifestResourceStream("MainCtrl.Properties.credentials");
                using var memory = new MemoryStream();
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
