/*
 * Appends timestamped, levelled lines to one log file for the whole program. Every public method
 * goes through write, which resolves the file from the logfile appSettings key against the
 * assembly's folder on each call. It appends under a static lock, so lines from threads of this
 * process don't interleave. logResult builds one RESULT line from a response code, URL, startup
 * time, protocol, message and a Statistics snapshot.
 */
using System;
using System.IO;

namespace com.streamchecker.service
{
    public class LogService
    {
        private static readonly object fileLock = new object();

        public static void logDebug(string message)
        {
            write("DEBUG", message);
        }

        public static void logInfo(string message)
        {
            write("INFO", message);
        }

        public static void logWarning(string message)
        {
            write("WARNING", message);
        }

        public static void logError(string message)
        {
            write("ERROR", message);
        }

        public static void logError(string message, Exception e)
        {
            // Concatenation uses the exception's ToString, so type, message and stack trace all
            // land on this line.
            write("ERROR", message + " " + e);
        }

        public static void logResult(int code, string url, double startupTime, string protocol, string message, model.Statistics statistics)
        {
            // Placeholders {0} to {19} map in order to the twenty arguments below. A new label
            // needs a matching argument, or String.Format throws FormatException for an index with
            // no argument.
            write("RESULT", String.Format("{0} - {1} - StartupTime: [{2}]; Protocol: [{3}]; Message: [{4}];" +
                " ReceptionQuality: [{5}]; BufferingCount: [{6}]; BufferingTime: [{7}]; CurrentBitRate: [{8}];" +
                " MinimumBitRate: [{9}]; MaximumBitRate: [{10}]; FramesSkipped: [{11}]; EncodedFrameRate: [{12}];" +
                " MinimumActualFrameRate: [{13}]; MaximumActualFrameRate: [{14}]; MinimumBandwidthInUse: [{15}];" +
                " MaximumBandwidthInUse: [{16}]; PacketsLost: [{17}]; PacketsReceived: [{18}]; PacketsRecovered: [{19}]",
                code, url, startupTime, protocol, message,
                statistics.ReceptionQuality, statistics.BufferingCount, statistics.BufferingTime, statistics.CurrentBitRate,
                statistics.MinimumBitRate, statistics.MaximumBitRate, statistics.FramesSkipped, statistics.EncodedFrameRate,
                statistics.MinimumActualFrameRate, statistics.MaximumActualFrameRate, statistics.MinimumBandwidthInUse,
                statistics.MaximumBandwidthInUse, statistics.PacketsLost, statistics.PacketsReceived, statistics.PacketsRecovered));
        }

        private static void write(string level, string message)
        {
            string assemblyPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // If the logfile key is absent, Get returns null and Path.Combine throws
            // ArgumentNullException, so nothing can be logged.
            string logFile = Path.Combine(assemblyPath, System.Configuration.ConfigurationSettings.AppSettings.Get(Constants.CONFIG_LOGFILE));
            // The lock orders writers within this process only; AppendAllText opens and closes the
            // file on every call.
            lock (fileLock)
            {
                File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + message + Environment.NewLine);
            }
        }
    }
}
