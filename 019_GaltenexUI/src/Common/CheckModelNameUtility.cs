namespace Galtenex.UI.Common
{
    public static class CheckModelNameUtility
    {
        /// <summary>
        /// The model name as shown: without the trailing "H" of the model variant.
        /// </summary>
        public static string ModelNameRemoveH(string modelName)
        {
            if (!string.IsNullOrEmpty(modelName) && modelName.EndsWith("H"))
            {
                return modelName.Substring(0, modelName.Length - 1);
            }
            return modelName;
        }
    }
}
