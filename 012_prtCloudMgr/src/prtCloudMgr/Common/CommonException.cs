/*
 * Parameterless exception the logging classes throw on bad arguments or misuse.
 */
using System;

namespace prtCloudMgr.Common
{
    public class CommonException : Exception
    {
        // コンストラクタ
        public CommonException()
        { }
    }
}
