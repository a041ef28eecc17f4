/*
 * Reads the stored MAC address back from DashBoard.db through DashBoardDBOperator.Instance. It
 * returns false only when an exception is thrown, as when Instance is null.
 */
namespace MainCtrl
{
    public static class ReadDatabaseUtility
    {
        internal static bool RetrieveMACAddressRecord(out string macAddress)
        {
            macAddress = string.Empty;
            try
            {
                var records = new List<Dictionary<string, object>>();
                DashBoardDBOperator.Instance.SelectDeviceInfo(DashBoardDBCommandCreator.CulumnNameMACAddress, out records);

                // With several rows the last one wins. With no rows, macAddress stays empty and
                // true is still returned.
                foreach (var record in records)
                {
                    if (record.TryGetValue(DashBoardDBCommandCreator.CulumnNameMACAddress, out var translationDicKey))
                    {
                        macAddress = translationDicKey.ToString();
                    }

                }

            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                return false;
            }

            return true;
        }
    }
}
