using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace prtDefinitionMgr
{
    /// <summary>
    /// 印刷結果
    /// </summary>
    public enum PrintResult
    {
        Completed,
        Canceled,
        Error
    }

    /// <summary>
    /// エラーの短いメッセージ
    /// </summary>
    public class ErrorMessage
    {
        public string Japanese { get; set; } = string.Empty;
        public string English { get; set; } = string.Empty;
    }

    /// <summary>
    /// エラー定義(通知対象か、短いメッセージ)
    /// </summary>
    public class ErrorDetail
    {
        public bool Notify { get; set; }
        public ErrorMessage MessageShort { get; set; } = new ErrorMessage();
    }

    /// <summary>
    /// インク色コードの定義(Definitions/ColorDefinition.json)
    /// </summary>
    public class ColorDefinition
    {
        public static ColorDefinition Instance { get; } = new ColorDefinition();

        private readonly Dictionary<string, string> _colorNames = Definitions.Load<Dictionary<string, string>>("ColorDefinition");

        /// <summary>色名を返す。定義のない色コードは空文字</summary>
        public string GetColorName(string colorCode)
        {
            return colorCode != null && _colorNames.TryGetValue(colorCode, out string name) ? name : string.Empty;
        }
    }

    /// <summary>
    /// エラーコードの定義(Definitions/ErrorDefinition.json)
    /// </summary>
    public class ErrorDefinition
    {
        public static ErrorDefinition Instance { get; } = new ErrorDefinition();

        private readonly Dictionary<string, ErrorDetail> _errors = Definitions.Load<Dictionary<string, ErrorDetail>>("ErrorDefinition");

        /// <summary>エラー定義を返す。定義のないコードは通知対象外</summary>
        public ErrorDetail GetErrorDetail(string errorCode)
        {
            return errorCode != null && _errors.TryGetValue(errorCode, out ErrorDetail detail) ? detail : new ErrorDetail();
        }
    }

    internal static class Definitions
    {
        internal static T Load<T>(string name)
        {
            using (Stream stream = typeof(Definitions).Assembly.GetManifestResourceStream("prtDefinitionMgr." + name + ".json"))
            using (var reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }
    }
}
