/*
 * Exception type with no message, thrown by the logging classes below.
 */
using System;

namespace Galtenex.Common
{
    public class CommonException : Exception
    {
        public CommonException()
        {
        }
    }
}
