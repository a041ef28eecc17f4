using TelriVikCom.Code;
using TelriVikCom.ComConst;
using TelriVikCom.Properties.Resource;

namespace TelriVikCom.License.Confirm
{
    /// <summary>
    /// Checks the licence data loaded by PropResourceIO.SetupPropCopyCat.
    /// </summary>
    public class ConfirmLicense
    {
        /// <summary>
        /// Licensed when the serial key and the PC id are present and decode. No licence ships, and the
        /// decoding is not rebuilt (CodeCtrl), so here the answer is always "not licensed".
        /// </summary>
        public bool IsLicense()
        {
            CopyCat data = PropResource.propCopyCat;
            string serial, pcId;
            return data != null && !string.IsNullOrEmpty(data.propSerialKey) && !string.IsNullOrEmpty(data.propPcID)
                && CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, data.propSerialKey, out serial) && !string.IsNullOrEmpty(serial)
                && CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, data.propPcID, out pcId) && !string.IsNullOrEmpty(pcId);
        }
    }
}
