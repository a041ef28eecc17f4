using System.IO;
using System.Xml.Serialization;

namespace TelriVikCom.XmlParam
{
    /// <summary>
    /// Saves and loads settings (AbXmlParam) as &lt;folder&gt;/&lt;class name&gt;.xml.
    /// </summary>
    public class XmlParamIO
    {
        private readonly string m_folder;

        public XmlParamIO(string folder)
        {
            m_folder = folder;
        }

        private string FilePath(System.Type type)
        {
            return Path.Combine(m_folder, type.Name + ".xml");
        }

        /// <summary>
        /// With createFolder the settings folder is made when it is missing. Errors are thrown to the caller.
        /// </summary>
        public void SaveXmlParam(AbXmlParam param, bool createFolder)
        {
            if (createFolder)
            {
                Directory.CreateDirectory(m_folder);
            }
            using (StreamWriter writer = new StreamWriter(FilePath(param.GetType())))
            {
                new XmlSerializer(param.GetType()).Serialize(writer, param);
            }
        }

        /// <summary>
        /// Settings never saved come with their defaults.
        /// </summary>
        public T LoadXmlParam<T>() where T : AbXmlParam, new()
        {
            string path = FilePath(typeof(T));
            if (!File.Exists(path))
            {
                return new T();
            }
            using (StreamReader reader = new StreamReader(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
