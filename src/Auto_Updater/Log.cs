/*
 * Static logging hub: Write formats a message, raises Event for subscribers, and echoes the
 * message to the console when Console is true.
 */
using System;

namespace ParameterTool.Auto_Updater
{
    public static class Log
    {
        public static event EventHandler<LogEventArgs> Event;
        public static bool Console { get; set; }
        public static bool Debug { get; set; }
        public static string Prefix { get; set; }

        static Log()
        {
            Prefix = "[Update] ";
        }

        static void OnEvent(String message)
        {
            // Raised with a null sender because the class is static. Nothing happens when there
            // are no subscribers.
            if (Event != null)
                Event(null, new LogEventArgs(message));
        }

        public static void Write(string format, params object[] args)
        {
            var message = String.Format(format, args);
            OnEvent(message);
            if (Console)
                System.Console.WriteLine(message);
        }
    }

    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(string message)
        {
            Message = message;
            // Local time, taken when the message is raised.
            TimeStamp = DateTime.Now;
        }

        public DateTime TimeStamp { get; private set; }

        public string Message { get; private set; }
    }

}
