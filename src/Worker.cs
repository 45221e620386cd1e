/*
 * Serves one accepted connection as a minimal HTTP endpoint. Run reads a single request, accepts
 * only GET to the configured path with a query string, and reads the url, time and buffer-limit
 * parameters. It then plays the stream in a modal WmpForm, returns that form's result code and
 * message through SendResponse, and closes the socket on every path.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Web;

namespace com.streamchecker
{
    public class Worker
    {
        private Socket socket;
        private bool done;

        public bool Done
        {
            get { return done; }
            set { done = value; }
        }

        /// <summary>
        /// Run takes over this socket and closes it in its finally block.
        /// </summary>
        public Worker(ref Socket socket)
        {
            this.socket = socket;
        }

        public void Run()
        {
            string url = "";
            // A request without a time parameter is tested for 30 seconds.
            int duration = 30;
            WmpForm frm = null;
            try
            {
                service.LogService.logDebug("Client request came from " + socket.RemoteEndPoint);
                Byte[] socketBytes = new Byte[1024];
                // A single Receive of at most 1024 bytes, so longer requests are cut off; unused
                // buffer bytes decode as '\0' characters.
                socket.Receive(socketBytes, 1024, SocketFlags.None);
                string requestMessage = System.Text.Encoding.ASCII.GetString(socketBytes);
                service.LogService.logDebug("Request message from " + socket.RemoteEndPoint + ": " + requestMessage);

                //Process request
                if (requestMessage.Substring(0, 3) != Constants.HTTP_METHOD_GET)
                {
                    service.LogService.logError("Method [" + requestMessage.Substring(0, 3) + "] not supported, closing connection.");
                    SendResponse(Constants.HTTP_RESPONSE_CODE_METHOD_NOT_SUPPORTED, Constants.HTTP_RESPONSE_MESSAGE_METHOD_NOT_SUPPORTED, ref socket);
                    return;
                }

                // For "GET /x?url=a HTTP/1.1", versionIndex points at "HTTP"; cutting one
                // character earlier drops the space, and Substring(4) then removes "GET ", leaving
                // "/x?url=a".
                int versionIndex = requestMessage.IndexOf("HTTP", 1);
                string request = requestMessage.Substring(0, versionIndex - 1);
                request = request.Substring(4);

                if (!request.StartsWith(Constants.SERVLET_NAME))
                {
                    service.LogService.logError("Request URI [" + request + "] resource unavailable.  The only controller available is " + Constants.SERVLET_NAME);
                    SendResponse(Constants.HTTP_RESPONSE_CODE_FILE_NOT_FOUND, Constants.HTTP_RESPONSE_MESSAGE_FILE_NOT_FOUND, ref socket);
                    return;
                }

                if (request.IndexOf(Constants.HTTP_REQUEST_PARAM_DELIMETER) == -1)
                {
                    service.LogService.logError("Request URI does not have any request parameters.");
                    SendResponse(Constants.HTTP_RESPONSE_CODE_FILE_NOT_FOUND, Constants.HTTP_RESPONSE_MESSAGE_FILE_NOT_FOUND, ref socket);
                    return;
                }

                // Everything after the first delimiter is taken as the parameter string.
                string parameters = request.Substring(request.IndexOf(Constants.HTTP_REQUEST_PARAM_DELIMETER) + 1);

                string[] parameterArray = parameters.Split(new char[] { '&' });
                int maxBufferCount = -1;
                for (int index = 0; index < parameterArray.Length; index++)
                {
                    // The split limit of 2 keeps any '=' inside the value, and a key with no '='
                    // gets an empty value. Keys are lowercased before comparison, and a repeated
                    // key overwrites the earlier value.
                    string[] pair = parameterArray[index].Split(new char[] { '=' }, 2);
                    string key = pair[0];
                    string value = pair.Length > 1 ? pair[1] : "";
                    if (key.ToLower().Equals(Constants.REQUEST_PARAMETER_URL))
                    {
                        url = HttpUtility.UrlDecode(value);
                    }
                    else if (key.ToLower().Equals(Constants.REQUEST_PARAMETER_TIME))
                    {
                        // An empty or non-numeric value throws FormatException into the outer
                        // catch, which closes the socket without sending any response.
                        duration = System.Convert.ToInt16(value);
                    }
                    else if (key.ToLower().Equals(Constants.REQUEST_PARAMETER_MAX_BUFFER_COUNT))
                    {
                        // The value -1 is kept when the parameter is absent, and WmpForm treats it
                        // as no buffering limit.
                        maxBufferCount = System.Convert.ToInt16(value);
                    }
                }

                service.LogService.logDebug("Starting to test [" + url + "] for the duration " + duration + "s.");
                frm = new WmpForm(duration);
                frm.Text += url;
                frm.MaxBufferCount = maxBufferCount;
                // Only the exact config value "Y" mutes playback; any other value unmutes it.
                if (System.Configuration.ConfigurationSettings.AppSettings.Get(Constants.CONFIG_MUTE).Equals("Y"))
                {
                    frm.axWindowsMediaPlayer1.settings.mute = true;
                }
                else
                {
                    frm.axWindowsMediaPlayer1.settings.mute = false;
                }
                if (System.Configuration.ConfigurationSettings.AppSettings.Get(Constants.CONFIG_MINIMIZED).Equals("Y"))
                {
                    frm.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                }
                else
                {
                    frm.WindowState = System.Windows.Forms.FormWindowState.Normal;
                }

                frm.play(url);
                // ShowDialog blocks this thread until processResult closes the form, and that call
                // also fills in ResultCode and ResultMessage.
                frm.ShowDialog();
                SendResponse(frm.ResultCode, frm.ResultMessage, ref socket);
                service.LogService.logInfo("[" + socket.RemoteEndPoint + "] - " + frm.ResultCode + " - " + url + " - " + frm.ResultMessage);
                // Spins until processResult sets Done, which happens after its Close call returns,
                // so the form is finished before Dispose runs below.
                do
                {
                    //wait until the form has finished processing the result
                } while (!frm.Done);
            }
            catch (Exception e)
            {
                service.LogService.logError("Exception while trying to perform test was raised.", e);
            }
            finally
            {
                // Runs on the early returns too, so every path disposes the form and closes the
                // socket.
                if (frm != null)
                {
                    frm.Dispose();
                }
                try
                {
                    socket.Close();
                    socket = null;
                }
                catch (Exception ex)
                {
                    service.LogService.logError("Unable to close the socket", ex);
                }
            }
        }

        /// <summary>
        /// The status line carries only the code, with no reason phrase. Content-Length counts
        /// characters, which matches the byte count because ASCII encodes each character, including
        /// '?' replacements, as one byte.
        /// </summary>
        private void SendResponse(int code, string message, ref Socket socket)
        {
            string sendMessage = "";
            sendMessage += "HTTP/1.1 " + code + "\r\n";
            sendMessage += "Server: StreamChecker\r\n";
            sendMessage += "Content-Type: text/html\r\n";
            sendMessage += "Accept-Ranges: bytes\r\n";
            sendMessage += "Content-Length: " + message.Length + "\r\n\r\n";
            sendMessage += message;

            Byte[] bytesSend = System.Text.Encoding.ASCII.GetBytes(sendMessage);
            try
            {
                // Nothing is sent if the client has already disconnected.
                if (socket.Connected)
                {
                    if (socket.Send(bytesSend, bytesSend.Length, SocketFlags.None) == -1)
                    {
                        service.LogService.logWarning("Error sending response back to the client.  The connection may have dropped.");
                    }
                }
            }
            catch (Exception e)
            {
                service.LogService.logError("Error sending response back to the client.", e);
            }
        }

    }
}
