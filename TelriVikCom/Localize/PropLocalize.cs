using System.Resources;

namespace TelriVikCom.Localize
{
    /// <summary>
    /// The localized texts: screen literals (Literal.restext) and message texts by code (Message.restext),
    /// shipped in this assembly for the user's UI culture (neutral texts are English).
    /// </summary>
    public static class PropLocalize
    {
        public static readonly LocalizeTable propLiteral = new LocalizeTable("TelriVikCom.Localize.Literal");
        public static readonly LocalizeTable propMessage = new LocalizeTable("TelriVikCom.Localize.Message");
    }

    public class LocalizeTable
    {
        private readonly ResourceManager m_resource;

        internal LocalizeTable(string baseName)
        {
            m_resource = new ResourceManager(baseName, typeof(LocalizeTable).Assembly);
        }

        /// <summary>
        /// A key that the table does not hold comes back as itself, so the screen shows which text is missing.
        /// </summary>
        public string getString(string key)
        {
            return m_resource.GetString(key) ?? key;
        }
    }
}
