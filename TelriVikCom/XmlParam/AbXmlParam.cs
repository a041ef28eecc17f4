namespace TelriVikCom.XmlParam
{
    /// <summary>
    /// A group of settings that XmlParamIO keeps as one XML file, named for its class.
    /// </summary>
    public abstract class AbXmlParam
    {
    }
}
