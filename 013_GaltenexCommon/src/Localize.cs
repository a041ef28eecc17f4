/*
 * Looks up message strings by name from a resource set embedded in this assembly. When the lookup
 * yields nothing or throws, it falls back to the name itself. Initialize must run first. Before
 * that, the null manager throws inside the try, so the name is returned.
 */
using System;
using System.Reflection;
using System.Resources;

namespace Galtenex.Common
{
	public static class Localize
	{
        private static ResourceManager _resouceManager;

        public static void Initialize()
        {
            Assembly assm = Assembly.GetExecutingAssembly();
            _resouceManager = new ResourceManager("Galtenex.Common.Resouces.CommonMessages", assm);
        }

        public static string CommonlMessage(string name)
        {
            string returnMessage = "";
            try
            {
                returnMessage = _resouceManager.GetString(name);
                if (string.IsNullOrEmpty(returnMessage))
                {
                    returnMessage = name; //リソース取得失敗時
                }
            }
            catch (Exception)
            {
                returnMessage = name; //リソース取得失敗時
            }

            return returnMessage;
        }
    }
}
