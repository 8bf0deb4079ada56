/*
 * Starts aiosmtpd as a child process on a free loopback port, waits until it accepts connections,
 * lets a test read the delivered messages and kills the process on Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

// An SMTP server of a test's own (python3-aiosmtpd, on a free port of 127.0.0.1) that drops each message into
// <folder>/mail/new.
public sealed class SmtpServer : IDisposable
{
    private readonly string _received;
    private readonly Process _process;

    public SmtpServer(string folder)
    {
        // Port 0 lets the OS choose a free port. The listener is stopped so Python can bind that
        // port.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        _received = Path.Combine(folder, "mail", "new");
        _process = Process.Start(new ProcessStartInfo("/usr/bin/python3", string.Format("-m aiosmtpd -n -l 127.0.0.1:{0} -c aiosmtpd.handlers.Mailbox {1}/mail", Port, folder)) { UseShellExecute = false });
        // Polls with 100 ms pauses for up to about 100 failed connects. After that the filter no
        // longer matches, so the process is killed and the exception rethrown.
        for (int i = 0; ; i++)
        {
            try
            {
                new TcpClient("127.0.0.1", Port).Close();
                break;
            }
            catch (SocketException) when (i < 100)
            {
                Thread.Sleep(100);
            }
            catch (SocketException)
            {
                Dispose();
                throw;
            }
        }
    }

    public int Port { get; private set; }

    public string[] Mails()
    {
        // Returns an empty array until the first message creates the folder.
        return Directory.Exists(_received) ? Directory.GetFiles(_received).Select(File.ReadAllText).ToArray() : new string[0];
    }

    public void Dispose()
    {
        _process.Kill();
        _process.WaitForExit();
    }
}
