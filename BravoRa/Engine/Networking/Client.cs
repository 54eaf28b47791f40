/*
 * Line-based TCP client: OpenConnection connects and wraps the socket stream in a reader and a
 * writer, Write sends one line and flushes it, and Read blocks until a line arrives.
 * OpenConnection must succeed before Write or Read is called, and failures in all three are
 * printed to the console rather than thrown.
 */
using System;
using System.Net.Sockets;
using System.IO;

namespace BravoRa.Engine.Networking
{
    public class Client
    {
        private TcpClient myclient;
        private NetworkStream networkStream;
        private StreamReader streamReader;
        private StreamWriter streamWriter;


        public void OpenConnection(string hostname, int port)
        {
            try
            {
                myclient = new TcpClient(hostname, port);
            }
            catch
            {
                Console.WriteLine("Failed to connect to server at " + hostname + ":" + port);
                // On failure the streams stay unset, so later Write and Read calls end in their
                // catch blocks.
                return;
            }

            networkStream = myclient.GetStream();
            streamReader = new StreamReader(networkStream);
            streamWriter = new StreamWriter(networkStream);

        }

        public void Write(String message)
        {
            try
            {
                Console.WriteLine("Client Send:");
                streamWriter.WriteLine(message);
                // Flush sends the line at once instead of leaving it in the writer's buffer.
                streamWriter.Flush();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception sending to Server:" + e.ToString());
            }
        }

        public String Read()
        {

            try
            {

                String data;
                // ReadLine returns null when the server closes the stream, so a null result can
                // mean either a closed connection or a read error.
                data = streamReader.ReadLine();
                Console.WriteLine(data);

                // Return what we received
                return data;

            }
            catch (Exception e)
            {
                Console.WriteLine("Exception reading from Server:" + e.ToString());
                return null;
            }
        }

        public void CloseConnection()
        {
        }

    }
}
