using System;

namespace AudiogramChartControl
{
    /// <summary>
    /// Raised by the control library, with a code that tells what went wrong.
    /// </summary>
    public class AudiogramChartControlException : Exception
    {
        public const int LOC_MAP_NOT_FOUND = 1;
        public const int TESTTYPE_NOT_FOUND_IN_LOC_MAP = 2;

        public int Code { get; }

        public AudiogramChartControlException(int code, string message) : base(message)
        {
            Code = code;
        }
    }
}
