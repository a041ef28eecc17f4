namespace Galtenex.UI.Common
{
    /// <summary>
    /// 013's <see cref="Galtenex.Common.Localize"/>, as the window calls it.
    /// </summary>
    public static class Localize
    {
        public static string CommonlMessage(string name) => Galtenex.Common.Localize.CommonlMessage(name);
    }
}
