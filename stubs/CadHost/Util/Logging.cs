// Stand-in for the CAD system (not the real SDK): logging and argument exceptions of Cad.CyUtil.
using System;

namespace Cad.CyUtil
{
    public enum LoggingType
    {
        Info,
        Error
    }

    public static partial class Logging
    {
        public static void Log(object sender, string message)
        {
            Write(sender, message, null, LoggingType.Info);
        }

        public static void Log(object sender, Exception exception)
        {
            Write(sender, null, exception, LoggingType.Error);
        }

        public static void Log(object sender, string message, Exception exception, LoggingType type)
        {
            Write(sender, message, exception, type);
        }

        private static void Write(object sender, string message, Exception exception, LoggingType type)
        {
            string source = sender == null ? "-" : sender.GetType().Name;
            string text = message;
            if (exception != null)
            {
                text = string.IsNullOrEmpty(message) ? exception.ToString() : message + ": " + exception;
            }

            Console.Error.WriteLine("[{0}] {1}: {2}", type, source, text);
        }
    }

    public static partial class LoggingExtensions
    {
        public static void Log(this object sender, Exception exception)
        {
            Logging.Log(sender, exception);
        }
    }

    [Serializable]
    public partial class BaseArgumentException : ArgumentException
    {
        public BaseArgumentException(string message)
            : base(message)
        {
        }

        public BaseArgumentException(string message, string paramName)
            : base(message, paramName)
        {
        }

        protected BaseArgumentException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public partial class BaseArgumentNullException : ArgumentNullException
    {
        public BaseArgumentNullException(string paramName)
            : base(paramName)
        {
        }

        protected BaseArgumentNullException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
