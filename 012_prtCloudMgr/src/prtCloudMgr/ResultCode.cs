/*
 * Enumerates result codes where Success is zero and every failure is nonzero.
 */
using Amazon;
using Amazon.S3;
using Amazon.S3.IO;
using Amazon.S3.Model;
using Amazon.Runtime;

namespace prtCloudMgr {
    public enum ResultCode {
        Success = 0,
        /// <summary>
        /// The failure codes take the values 1, 2 and 3 in order.
        /// </summary>
        ArgumentInvalid,
        CredencialFileInvalid,
        UploadFail
    }
}
