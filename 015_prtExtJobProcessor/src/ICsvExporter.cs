using System.Collections.Generic;

namespace prtExtJobProcessor
{
    /// <summary>
    /// CSV ファイルを出力するクラスの共通インターフェース
    /// </summary>
    public interface ICsvExporter
    {
        /// <summary>出力先フォルダに CSV ファイルを作成する</summary>
        void CreateCsv(string outputDir);

        /// <summary>ヘッダー行</summary>
        string[] GenerateHeaders();

        /// <summary>データ行</summary>
        List<string[]> GenerateRow();
    }
}
