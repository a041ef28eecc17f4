/*
 * Saves and loads objects as XML files and JSON text, and converts flat or nested string-keyed
 * dictionaries to and from JSON. XML goes through XmlSerializer, while JSON uses
 * DataContractJsonSerializer for object text, Newtonsoft's JsonSerializer for files and
 * JsonConvert for dictionaries. JsonSerializeByDictionary builds its text by hand and calls itself
 * for nested dictionaries. JsonDeserializeDictionary turns arrays back into
 * List<Dictionary<string, object>> or List<string>, the two list shapes the writer handles. The
 * methods keep no state, so they can be called in any order.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml.Serialization;

namespace VelmeVik
{
    public static class SerializeHelper
    {
        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <typeparam name="T">目标类型</typeparam>
        /// <param name="savePath">保存路径</param>
        /// <param name="obj">序列化目标</param>
        public static void XmlSerialize<T>(string savePath, T obj)
        {
            using StreamWriter sw = new StreamWriter(savePath, false, Encoding.UTF8);
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding the
            // default xmlns:xsi and xmlns:xsd declarations to the root element. The writer opened
            // above replaces any existing file at savePath rather than appending to it.
            XmlSerializerNamespaces xn = new XmlSerializerNamespaces();
            xn.Add(string.Empty, string.Empty);
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(sw, obj, xn);
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <typeparam name="T">目标类型</typeparam>
        /// <param name="loadPath">文件所在路径</param>
        /// <returns></returns>
        public static T? XmlDeserialize<T>(string loadPath)
        {
            // A missing file, an unreadable file or XML that does not match T is caught here and
            // returned as default(T), so callers cannot tell a failure apart from an empty result.
            try
            {
                using StreamReader sr = new StreamReader(loadPath);
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                var obj = serializer.Deserialize(sr);
                return obj != null ? (T)obj : default(T);
            }
            catch { return default(T); }
        }

        /// <summary>
        /// 序列化Json
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string JsonSerialize(object obj)
        {
            using MemoryStream stream = new MemoryStream();
            // UseSimpleDictionaryFormat writes dictionaries as plain JSON objects ({"k":v})
            // instead of arrays of Key/Value pairs. The serializer is built for obj's runtime
            // type, so a derived object is written with its own members.
            DataContractJsonSerializerSettings setting = new DataContractJsonSerializerSettings
            {
                UseSimpleDictionaryFormat = true
            };
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType(), setting);
            serializer.WriteObject(stream, obj);
            // The bytes are decoded as ASCII, so only ASCII characters come back unchanged in the
            // returned text.
            return Encoding.ASCII.GetString(stream.ToArray());
        }

        public static T? JsonDeserialize<T>(string message)
        {
            using MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(message));
            // Unlike JsonSerialize, no settings are passed here, so the text is read with
            // DataContractJsonSerializer's defaults.
            var ds = new DataContractJsonSerializer(typeof(T));
            var obj = ds.ReadObject(stream);
            return obj != null ? (T)obj : default(T);
        }

        /// <summary>
        /// 直接反列化Json文件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pFilePath"></param>
        /// <returns></returns>
        public static T? JsonDeserializeForFile<T>(string pFilePath)
        {
            using (StreamReader tReader = File.OpenText(pFilePath))
            {
                // The Newtonsoft serializer is used here with default settings, so member names
                // are matched by that library's rules rather than by data contracts.
                var tJsonSerializer = new JsonSerializer();
                var obj = tJsonSerializer.Deserialize(tReader, typeof(T));
                return obj != null ? (T)obj : default(T);
            }
        }

        /// <summary>
        /// 将字典序列化成Json
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public static string JsonSerializeByDictionary(Dictionary<string, object> para)
        {
            using MemoryStream stream = new MemoryStream();
            // Each entry is written with a leading comma and no surrounding braces, so the result
            // is the inside of a JSON object. For example, {a: 1, b: "x"} yields "a":1,"b":"x"
            // (with the keys quoted), and nested calls add the braces themselves.
            StreamWriter write = new StreamWriter(stream, Encoding.UTF8);
            foreach (KeyValuePair<string, object> p in para)
            {
                Type type = p.Value.GetType();
                if (!type.IsGenericType)
                {
                    // Floats and doubles are quoted like strings, so 1.5 is written as "1.5". A
                    // value whose type matches none of the branches below produces no output at
                    // all.
                    if (type.Equals(typeof(string)) || type.Equals(typeof(float)) || type.Equals(typeof(double)))
                    {
                        write.Write($",\"{p.Key}\":\"{p.Value?.ToString()}\"");
                    }
                    else if (type.Equals(typeof(bool)) || type.Equals(typeof(int)) || type.Equals(typeof(long)) || type.Equals(typeof(byte)))
                    {
                        // ToLower turns True and False into the JSON literals true and false.
                        // Integer types are written without quotes.
                        string str = p.Value.ToString() ?? "";
                        write.Write($",\"{p.Key}\":{str.ToLower()}");
                    }
                    else if (type.IsArray)
                    {
                        Type? itemType = p.Value.GetType().GetElementType();
                        string str = string.Empty;
                        if (itemType != null)
                        {
                            // Array elements follow the same quoting rule as single values. An
                            // array of any other element type leaves str empty and is written as
                            // [].
                            if (itemType.Equals(typeof(string)) || itemType.Equals(typeof(float)) || itemType.Equals(typeof(double)))
                            {
                                foreach (object s in (Array)p.Value)
                                {
                                    str += $",\"{s}\"";
                                }
                            }
                            else if (itemType.Equals(typeof(int)) || itemType.Equals(typeof(long)) || itemType.Equals(typeof(byte)))
                            {
                                foreach (object s in (Array)p.Value)
                                {
                                    str += $",{s}";
                                }
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(str))
                            str = str[1..];
                        write.Write($",\"{p.Key}\":[{str}]");
                    }
                }
                else
                {
                    Type definedType = type.GetGenericTypeDefinition();

                    // This exact type has to be tested before the general List<> branch, because
                    // that branch reads every element as a string.
                    if (type.Equals(typeof(List<Dictionary<string, object>>)))
                    {
                        string str1 = string.Empty;
                        foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)p.Value)
                        {
                            string str2 = string.Empty;
                            str2 += JsonSerializeByDictionary(item);
                            // Each nested dictionary comes back without braces, so they are added
                            // here, giving [{...},{...}].
                            str1 += ",{" + str2 + "}";
                        }
                        if (!string.IsNullOrWhiteSpace(str1))
                            str1 = str1[1..];
                        write.Write($",\"{p.Key}\":[{str1}]");
                    }
                    else if (definedType.Equals(typeof(List<>)))
                    {
                        string str_json = string.Empty;
                        foreach (string item in (List<string>)p.Value)
                        {
                            // Elements that parse as a 32-bit integer are written unquoted. For
                            // example, ["12","ab"] becomes [12,"ab"].
                            if (Int32.TryParse(item.ToString(), out int val))//数字判断
                            {
                                str_json += "," + item.ToString();
                            }
                            else
                            {
                                str_json += ",\"" + item.ToString() + "\"";
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(str_json))
                            str_json = str_json.Substring(1);
                        write.Write($",\"{p.Key}\":[{str_json}]");
                    }
                    else if (definedType.Equals(typeof(Dictionary<,>)))
                    {
                        string str = JsonSerializeByDictionary((Dictionary<string, object>)p.Value);
                        // The doubled braces in the interpolated string emit literal { and }
                        // around the nested dictionary's output.
                        write.Write($",\"{p.Key}\":{{{str}}}");
                    }
                }
            }
            // Closing the writer flushes its buffer into the stream, which ToArray then reads.
            write.Close();
            string mystr = Encoding.UTF8.GetString(stream.ToArray());
            // A StreamWriter built with Encoding.UTF8 writes a byte order mark first, and
            // GetString decodes it as U+FEFF. Removing two characters drops that mark and the
            // leading comma of the first entry.
            if (!string.IsNullOrWhiteSpace(mystr))
                mystr = mystr[2..];
            return mystr;
        }

        /// <summary>
        /// 将Json反序列化为Dictionary
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static Dictionary<string, object> JsonDeserializeDictionary(object message)
        {
            try
            {
                Dictionary<string, object> paraDic = new Dictionary<string, object>();
                if (message == null)
                {
                    return paraDic;
                }

                // Newtonsoft leaves nested objects as JObject and scalars as CLR primitives such
                // as long, double, string or bool. Only arrays are converted further below.
                var dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(message.ToString() ?? string.Empty);
                if (dic == null)
                {
                    return paraDic;
                }

                foreach (var item in dic)
                {
                    if (item.Value is JArray)
                    {
                        try
                        {
                            // An array of objects becomes a list of dictionaries. An array of
                            // scalars cannot be read that way and throws, which sends it to the
                            // catch below.
                            var objTypeByGenericType = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(item.Value.ToString() ?? string.Empty);
                            if (objTypeByGenericType != null)
                            {
                                paraDic.Add(item.Key, objTypeByGenericType);
                            }
                        }//异常当作字符串数组处理
                        catch
                        {
                            // The fallback keeps each element's ToString text, so [1,"a"] becomes
                            // the strings "1" and "a".
                            var strArr = new List<string>();
                            foreach (var jValue in ((JArray)item.Value))
                            {
                                strArr.Add(jValue.ToString());
                            }
                            paraDic.Add(item.Key, strArr);
                        }
                    }
                    else
                        paraDic.Add(item.Key, item.Value);
                }
                return paraDic;
            }
            catch (Exception)
            {
                // Malformed JSON or a duplicate key added above is caught here and returns an
                // empty dictionary, as a null message also does.
                return new Dictionary<string, object>();
            }
        }
    }
}
