using System;

namespace VelraTro
{
    /// <summary>
    /// Thrown when the platform refuses a record, so that the message bus counts the handler as failed.
    /// </summary>
    public class FailException : Exception
    {
        public FailException(string message) : base(message)
        {
        }
    }
}
