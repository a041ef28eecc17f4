/*
 * Exception type with only a parameterless constructor and no members of its own.
 */
using System;

namespace prtExtJobProcessor.Common
{
    public class CommonException : Exception
    {
        public CommonException()
        {
        }
    }
}
