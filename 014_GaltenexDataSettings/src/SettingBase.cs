using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace Galtenex.Data.Settings
{
    /// <summary>
    /// 設定ファイル(XML、拡張子なし)の読み書きの基底クラス
    /// </summary>
    public abstract class SettingBase
    {
        [XmlIgnore]
        protected readonly ReaderWriterLockSlim ReadWriteLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        private string _directory;
        private string _fileName;

        /// <summary>
        /// ファイルからインスタンスを生成する。読めなかった場合は既定値のインスタンスを返し false を返す
        /// </summary>
        protected static bool CreateInstance<T>(string directory, string fileName, out T instance) where T : SettingBase, new()
        {
            bool isRead = false;
            instance = null;
            string path = Path.Combine(directory, fileName);
            try
            {
                if (File.Exists(path))
                {
                    using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        instance = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                    }
                    isRead = instance != null;
                }
            }
            catch (Exception ex)
            {
                Galtenex.Common.Log.ExcepionLog(ex);
            }

            if (instance == null)
                instance = new T();
            instance._directory = directory;
            instance._fileName = fileName;
            return isRead;
        }

        /// <summary>
        /// 設定をファイルに保存する
        /// </summary>
        protected void SaveSettingBase<T>() where T : SettingBase
        {
            Directory.CreateDirectory(_directory);
            using (var stream = new FileStream(Path.Combine(_directory, _fileName), FileMode.Create, FileAccess.Write))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, this);
            }
        }

        /// <summary>
        /// 設定ファイルを削除する
        /// </summary>
        protected void DeleteSettingBase()
        {
            string path = Path.Combine(_directory, _fileName);
            if (File.Exists(path))
                File.Delete(path);
        }
    }

    /// <summary>
    /// 言語ごとのメッセージ
    /// </summary>
    public class Message
    {
        public string jp = string.Empty;
        public string en = string.Empty;
        public string cn = string.Empty;
        public string fr = string.Empty;
        public string de = string.Empty;
        public string it = string.Empty;
    }

    /// <summary>
    /// クラウドの地域
    /// </summary>
    public enum BacketsEnum
    {
        None,
        Global,
        China
    }
}
