namespace WellaNor.Common.Parsing
{
    using System;

    /// <summary>
    /// Thrown when the command line cannot be parsed; the message says what is wrong.
    /// </summary>
    [Serializable]
    public class CommandParseException : Exception
    {
        public CommandParseException()
        {
        }

        public CommandParseException(string message)
            : base(message)
        {
        }

        public CommandParseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected CommandParseException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
