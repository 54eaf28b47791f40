using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace BravoRa.Engine.Networking
{
    public class Socket_Simple
    {
        /// <summary>
        /// Tries each resolved address in turn and keeps the first socket that reports Connected.
        /// Returns null when no address produced a connected socket.
        /// </summary>
        private static Socket ConnectSocket(string server, int port)
        {
            Socket s = null;
            IPHostEntry hostEntry = null;

            // Get host related information.
            hostEntry = Dns.Resolve(server);

            // Loop through the AddressList to obtain the supported AddressFamily. This is to avoid
            // an exception that occurs when the host IP Address is not compatible with the address family
            // (typical in the IPv6 case).
            foreach (IPAddress address in hostEntry.AddressList)
            {
                IPEndPoint ipe = new IPEndPoint(address, port);
                Socket tempSocket =
                    new Socket(ipe.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                try
                {
                    tempSocket.Connect(ipe);
                }
                catch (SocketException)
                {
                    // This address refuses or can't be reached: the next one is tried.
                    tempSocket.Close();
                    continue;
                }

                if (tempSocket.Connected)
                {
                    s = tempSocket;
                    break;
                }
            }
            return s;
        }

        // This method requests the home page content for the specified server.
        public static string SocketSendReceive(string server, int port)
        {
            // "Connection: Close" makes the server close the stream after the response, and that
            // close is what lets the receive loop below end.
            string request = "GET / HTTP/1.1\r\nHost: " + server +
                "\r\nConnection: Close\r\n\r\n";
            Byte[] bytesSent = Encoding.ASCII.GetBytes(request);
            // The page is read in chunks of at most 256 bytes and appended as ASCII text.
            Byte[] bytesReceived = new Byte[256];
            string page = "";

            // Create a socket connection with the specified server and port.
            Socket s = ConnectSocket(server, port);

            // The caller gets this fixed text in place of a page when no address connected.
            if (s == null)
                return ("Connection failed");

            // Send request to the server.
            s.Send(bytesSent, bytesSent.Length, 0);

            // Receive the server home page content.
            int bytes = 0;
            page = "Default HTML page on " + server + ":\r\n";

            // The following will block until te page is transmitted.
            do
            {
                // Receive returns 0 once the server has closed the connection. That zero ends the
                // loop, and decoding zero bytes appends nothing.
                bytes = s.Receive(bytesReceived, bytesReceived.Length, 0);
                page = page + Encoding.ASCII.GetString(bytesReceived, 0, bytes);
            }
            while (bytes > 0);

            return page;
        }

        public static void Main(string[] args)
        {
            string host;
            // The port is always 80. Only the host can be chosen from the command line.
            int port = 80;

            if (args.Length == 0)
                // If no server name is passed as argument to this program, 
                // use the current host name as the default.
                host = Dns.GetHostName();
            else
                host = args[0];

            string result = SocketSendReceive(host, port);
            Console.WriteLine(result);
        }
    }
}
