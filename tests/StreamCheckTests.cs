/*
 * Drives a running MainForm end to end over TCP on the port taken from appSettings. Each test
 * writes a raw HTTP request, reads the response to its end and checks the status line and body,
 * and one test checks the log file too. Each test class instance builds its own MainForm, and
 * Dispose clicks that form's private Exit menu item, reached by reflection. Parallel runs are
 * turned off because every test uses the same port.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using com.streamchecker;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StreamCheckTests : IDisposable
{
    private static readonly int port = Convert.ToInt32(System.Configuration.ConfigurationSettings.AppSettings.Get(Constants.CONFIG_PORT));
    private readonly MainForm mainForm = new MainForm();

    public void Dispose()
    {
        Exit(mainForm);
    }

    private static void Exit(MainForm form)
    {
        // Reached by field name, so renaming that designer field makes GetField return null and
        // every Dispose fail.
        FieldInfo exit = typeof(MainForm).GetField("exitToolStripMenuItem", BindingFlags.NonPublic | BindingFlags.Instance);
        ((ToolStripMenuItem)exit.GetValue(form)).PerformClick();
    }

    private static string Send(string request)
    {
        using (TcpClient client = new TcpClient("127.0.0.1", port))
        {
            // Adds a Host header and the blank line that ends the headers. ReadToEnd then blocks
            // until the server closes the connection.
            byte[] bytes = Encoding.ASCII.GetBytes(request + "\r\nHost: 127.0.0.1\r\n\r\n");
            client.GetStream().Write(bytes, 0, bytes.Length);
            return new StreamReader(client.GetStream(), Encoding.ASCII).ReadToEnd();
        }
    }

    private static string Check(string url, string more)
    {
        // The URL is percent-escaped so its own colon, slashes, question mark or ampersand can't
        // split the query; more carries extra parameters, each starting with an ampersand.
        return Send("GET " + Constants.SERVLET_NAME + "?url=" + Uri.EscapeDataString(url) + more + " HTTP/1.1");
    }

    [Fact]
    public void FileThatExistsAnswersOkWithFiguresAndLogsTheResult()
    {
        string file = Path.GetTempFileName();
        // 100000 zero bytes make the file non-empty, unlike the empty temp file used in the
        // buffer-count case.
        File.WriteAllBytes(file, new byte[100000]);
        string url = new Uri(file).AbsoluteUri;

        string response = Check(url, "&time=5");

        Assert.StartsWith("HTTP/1.1 200", response);
        Assert.Contains("OK StartupTime: [", response);
        Assert.Contains("PacketsRecovered: [0]", response);
        string log = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location),
            System.Configuration.ConfigurationSettings.AppSettings.Get(Constants.CONFIG_LOGFILE)));
        Assert.Contains("RESULT 200 - " + url + " - StartupTime: [", log);
        Assert.Contains("Protocol: [file]", log);

        // A parameter with no equals sign placed ahead of url must still leave the request
        // answered with 200.
        string valueless = Send("GET " + Constants.SERVLET_NAME + "?verbose&url=" + Uri.EscapeDataString(url) + "&time=5 HTTP/1.1");
        Assert.StartsWith("HTTP/1.1 200", valueless);
    }

    [Fact]
    public void ErrorsAnswerWithTheirCodes()
    {
        Assert.StartsWith("HTTP/1.1 405", Send("POST " + Constants.SERVLET_NAME + "?url=x HTTP/1.1"));
        Assert.StartsWith("HTTP/1.1 404", Send("GET /other?url=x HTTP/1.1"));
        Assert.StartsWith("HTTP/1.1 404", Send("GET " + Constants.SERVLET_NAME + " HTTP/1.1"));

        // A random GUID name under the temp folder gives a file URL with no file behind it, so
        // opening it fails.
        string missing = Check(new Uri(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).AbsoluteUri, "&time=5");
        Assert.StartsWith("HTTP/1.1 500", missing);
        Assert.Contains("Status: Unable to open", missing);

        // GetTempFileName creates an empty file. With maxbuffercount=1, this check is answered
        // with 500 and the buffer-count message.
        string buffered = Check(new Uri(Path.GetTempFileName()).AbsoluteUri, "&time=5&maxbuffercount=1");
        Assert.StartsWith("HTTP/1.1 500", buffered);
        Assert.Contains("Max buffer count [1] reached", buffered);
    }

    [Fact]
    public void StreamThatKeepsSendingReportsBitRates()
    {
        // Port 0 lets the system choose a free port, read back from LocalEndpoint to build the
        // URL.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        Thread sender = new Thread(delegate ()
        {
            try
            {
                using (Socket client = server.AcceptSocket())
                {
                    client.Send(Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: audio/mpeg\r\n\r\n"));
                    // 400 chunks of 4000 bytes at 50 ms apart make about 20 s of data at roughly
                    // 80000 bytes/s (640 kbit/s). That outlasts the 16 s check, so data is still
                    // arriving when the check ends.
                    for (int i = 0; i < 400; i++)
                    {
                        client.Send(new byte[4000]);
                        Thread.Sleep(50);
                    }
                }
            }
            catch (SocketException)
            {
                //the player stopped reading
            }
        });
        sender.IsBackground = true;
        sender.Start();

        string response = Check("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/live", "&time=16");
        server.Stop();

        Assert.StartsWith("HTTP/1.1 200", response);
        // The pattern [1-9]\d* only matches a positive number, so a minimum bit rate of 0 fails
        // the test.
        Assert.Matches(@"MinimumBitRate: \[[1-9]\d*\]", response);
        Assert.Matches(@"MaximumBandwidthInUse: \[[1-9]\d*\]", response);
        Assert.Contains("BufferingCount: [1]", response);
    }

    [Fact]
    public void ExitStopsListening()
    {
        // After Exit, a connection to the port must be refused with SocketException; Dispose then
        // clicks Exit once more on this same form.
        Exit(mainForm);
        Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
    }
}
