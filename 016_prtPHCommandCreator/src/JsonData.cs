/*
 * Base for every message of the form {"HEADER":...,"PARA":...}. Subclasses fix the parameter type
 * T and their own header rules, while this class serializes with Newtonsoft.Json and turns strings
 * or UTF-8 bytes back into a typed message. Deserializing returns a new object rather than filling
 * the current one. Parse failures are logged and reported as null or false instead of thrown. PARA
 * can be left out of the output through SetShouldSerializeParameter, which feeds the
 * ShouldSerializePARA hook.
 */
using System;
using Newtonsoft.Json;

namespace prtPHCommandCreator
{
    /// <summary>
    /// ホストないしプリンタ操作で使用するJsonデータコア
    /// </summary>
    [JsonObject]
    public abstract class JsonData<T> where T : IParameter
    {
        /// <summary>値の有効性を判断する。</summary>
        public abstract bool IsHeaderValid();

        /// <summary>
        /// Set only by the instance Deserialize overload, to the bytes it was given.
        /// </summary>
        private byte[] _source { get; set; }

        /// <summary>ヘッダー情報</summary>
        [JsonProperty(Order = 0)]
        public JsonHeader HEADER { get; set; }

        /// <summary>各種informationパラメータのバインディング対象</summary>
        [JsonProperty(Order = 1)]
        public T PARA { get; set; }

        /// <summary>PARA欄をシリアライズするかどうか</summary>
        public bool ShouldSerializePARA()
        {
            // Newtonsoft.Json calls ShouldSerializePARA by naming convention. False drops the PARA
            // key entirely, leaving only HEADER in the output.
            return shouldSerializeParameter;
        }

        /// <summary>
        /// 自身をJsonシリアライズする
        /// </summary>
        /// <param name="indented">インデント有無</param>
        /// <returns>Json文字列</returns>
        public string SerializeJsonObject(bool indented = false)
        {
            return SerializeJsonObject(this, indented);
        }

        /// <summary>
        /// 指定オブジェクトをJsonシリアライズする
        /// </summary>
        /// <param name="targetJson">シリアライズ対象</param>
        /// <param name="indented">インデント有無</param>
        /// <returns>Json文字列</returns>
        public string SerializeJsonObject(object targetJson, bool indented = false)
        {
            // The Order attributes put HEADER before PARA. With indented false, the text is on a
            // single line.
            return JsonConvert.SerializeObject(targetJson, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>Json文字列からオブジェクト取得</summary>
        public static U Deserialize<U>(string jsonString) where U : JsonData<T>
        {
            try
            {
                // A parse failure is logged and yields default(U), which is null for these class
                // types, so callers must null-check.
                return JsonConvert.DeserializeObject<U>(jsonString);
            }
            catch (Exception ex)
            {
                Galtenex.Common.Log.InfoLog(ex.ToString());
            }
            return default(U);
        }

        /// <summary>Json文字列からオブジェクト取得</summary>
        public static bool Deserialize<U>(string jsonString, out U result) where U : JsonData<T>
        {
            try
            {
                // Success is reported through the return value, but result can still be null when
                // the input is the JSON literal null.
                result = JsonConvert.DeserializeObject<U>(jsonString);
                return true;
            }
            catch (Exception ex)
            {
                Galtenex.Common.Log.InfoLog(ex.ToString());
                result = default(U);
                return false;
            }
        }

        /// <summary>バイナリjsonからオブジェクト取得</summary>
        public bool Deserialize<U>(byte[] source, out U result) where U : JsonData<T>
        {
            try
            {
                // The bytes are stored before decoding, so _source holds the input even when
                // parsing then fails.
                _source = source;
                // UTF-8 decoding keeps non-ASCII text in the payload intact; ASCII-only payloads
                // decode the same as before.
                string jsonString = System.Text.Encoding.UTF8.GetString(source);
                result = JsonConvert.DeserializeObject<U>(jsonString);
                return true;
            }
            catch (Exception ex)
            {
                Galtenex.Common.Log.InfoLog(ex.ToString());
                result = default(U);
                return false;
            }
        }

        /// <summary>PARA欄のシリアライズ有無を設定する</summary>
        /// <param name="shouldSerialize">シリアライズする場合はtrue</param>
        public void SetShouldSerializeParameter(bool shouldSerialize)
        {
            // Takes effect at the next serialization and does not change PARA itself.
            shouldSerializeParameter = shouldSerialize;
        }

        private bool shouldSerializeParameter = true;

        protected JsonData()
        {

        }
    }
}
