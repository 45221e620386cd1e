/*
 * Shared constants for the app: two int timing values, the About text, the appSettings keys, and
 * the pieces of the HTTP interface. The HTTP pieces are the one accepted GET path, the query
 * delimiter, the url, time and maxbuffercount parameter names, and the status codes with their
 * reason phrases.
 */
namespace com.streamchecker
{
    public class Constants
    {
        public const int TIMER_SOCKET_CHECK = 500;
        public const int TIMEOUT_BALLOON = 5000;
        public const string HELP_ABOUT = "StreamChecker\r\nPlays the media URL named in an HTTP request for a set time and answers with the result and the playback statistics.";

        /// <summary>
        /// Keys looked up in appSettings through ConfigurationSettings. The tests parse port as an
        /// int, and LogService joins logfile to the assembly's folder.
        /// </summary>
        public const string CONFIG_PORT = "port";
        public const string CONFIG_LOGFILE = "logfile";
        public const string CONFIG_MUTE = "mute";
        public const string CONFIG_MINIMIZED = "minimized";

        public const string HTTP_METHOD_GET = "GET";
        /// <summary>
        /// The tests send checks to this path; a request for any other path is answered with 404.
        /// </summary>
        public const string SERVLET_NAME = "/StreamChecker";
        public const string HTTP_REQUEST_PARAM_DELIMETER = "?";
        public const string REQUEST_PARAMETER_URL = "url";
        public const string REQUEST_PARAMETER_TIME = "time";
        public const string REQUEST_PARAMETER_MAX_BUFFER_COUNT = "maxbuffercount";

        public const int HTTP_RESPONSE_CODE_OK = 200;
        public const string HTTP_RESPONSE_MESSAGE_OK = "OK";
        public const int HTTP_RESPONSE_CODE_FILE_NOT_FOUND = 404;
        public const string HTTP_RESPONSE_MESSAGE_FILE_NOT_FOUND = "File Not Found";
        public const int HTTP_RESPONSE_CODE_METHOD_NOT_SUPPORTED = 405;
        public const string HTTP_RESPONSE_MESSAGE_METHOD_NOT_SUPPORTED = "Method Not Supported";
        public const int HTTP_RESPONSE_CODE_SERVER_ERROR = 500;
        public const string HTTP_RESPONSE_MESSAGE_SERVER_ERROR = "Internal Server Error";
    }
}
