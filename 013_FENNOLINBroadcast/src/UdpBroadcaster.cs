using System;
using System.Net.Sockets;
using System.Net;
using System.Threading;

namespace FENNOLIN.Broadcast
{
    public enum BroadcastType
    {
        NewMessage,
        PushNotification
    }

    /// <summary>
    /// A struct, so each handler gets its own copy of the fields.
    /// </summary>
    public struct UdpBroadcastEventArgs
    {
        public BroadcastType Type { get; set; }
        public byte[] Data { get; set; } 
        public IPEndPoint EndPoint { get; set; } 
    }
        
    
    public delegate void BroadcastEvent(UdpBroadcastEventArgs e);

    public class UdpBroadcaster : IDisposable
    {
        private UdpClient _listener=null;       
        private readonly object _sync = new object();
        private const int DefaultPort = 11001;
        private int _port = DefaultPort;
        private bool _running = false;        
        private IPAddress _broadcast;

        BroadcastEvent _broadcastEvent=null; 
        
        public BroadcastEvent ReceiveEvent
        {
            get { return _broadcastEvent; }
            set { _broadcastEvent = value; }
        }
       
        public IPAddress BroadcastAddress
        {
            get => _broadcast;
            set => _broadcast = value;
        }

        public int PortNo
        {
            get => _port;
            set => _port = value;
        }

        public UdpBroadcaster()
        {                        
             // Defaults to the limited broadcast address until a caller sets another target.
             _broadcast = IPAddress.Broadcast;
        }


        #region Dispose 
        public void Dispose()
        {
            StopListener();
        }
        #endregion


        #region StopListener 
        public void StopListener()    
        {
            // Under the same lock as the listener thread's bind, so a thread that has not bound yet
            // sees that it is no longer the current one and does not bind.
            lock (_sync) t = null;
            try
            {
                if (_listener != null)
                {
                    if (_listener.Client.Connected)
                    {
                        _listener.Client.Disconnect(false);
                    }
                    // Shutdown comes before Close so both directions are ended before the socket
                    // is released. Linux reports "not connected" for an unconnected UDP socket
                    // (after ending it), which must not stop the Close.
                    try { _listener.Client.Shutdown(SocketShutdown.Both); } catch (SocketException) { }
                    _listener.Close();
                    _listener = null;               
                }
            }
            catch (Exception ex)
            {               
                throw new Exception("BroadcasterStopListener", ex);
            }
            // Reached only when cleanup did not throw. After a failed stop the flag still reads
            // true.
            _running = false;
        }        
        #endregion

        #region StartListener 
        public bool StartListener()
        {
            // A second start stops the current listener first, so only one thread holds the port.
            if (_running)
            {
                StopListener();
            }
                                              
            try
            {
                t = new Thread(new ThreadStart(ListenerThread));
                t.Start();                
            }
            catch (Exception ex)
            {                
                throw new Exception("BroadcastListenerThStart", ex);
            }                
            // Running is set as soon as the thread starts, before the thread has bound the port. A
            // bind failure only shows up on the listener thread.
            return _running=true;
        }

        Thread t;        
        #endregion

        #region ReceiveThread 
        void ListenerThread()
        {            
            try
            {
                // Binds on the listener thread, unless StopListener or a newer StartListener came
                // first. A failed bind raises a SocketException there and lands in the Dispose path
                // below.
                UdpClient listener;
                lock (_sync)
                {
                    if (t != Thread.CurrentThread) return;
                    _listener = listener = new UdpClient(_port);
                }
                var endPoint = new IPEndPoint(IPAddress.Any, _port);
                
                while (true)
                {
                    // Blocks until a datagram arrives. Closing the client from StopListener makes
                    // this throw a SocketException, which is how the loop ends.
                    var x=listener.Receive(ref endPoint);
                    // The callback runs on the listener thread, and a slow handler delays the next
                    // receive. Type is never set, so it stays NewMessage. A handler's exception has
                    // no caller on this thread to reach, so it is dropped and the loop goes on.
                    if (_broadcastEvent != null)
                    {
                        UdpBroadcastEventArgs args = new UdpBroadcastEventArgs();
                        args.Data = x;
                        // The same endpoint variable is reused for every receive and holds each
                        // packet's sender.
                        args.EndPoint = endPoint;
                        
                        try { _broadcastEvent(args); } catch (Exception) { }
                    }                   
                }
            }
            catch (SocketException)
            {                
                // Only the current thread cleans up, so an older thread cannot close the client of
                // the thread that replaced it.
                lock (_sync) { if (t == Thread.CurrentThread) Dispose(); }
            }
            catch (ObjectDisposedException)
            {
                // StopListener or a newer StartListener closed this thread's client between two
                // receives.
            }
            catch (Exception ex)
            {
                
                throw new Exception("BroadcasterListenerTh", ex);
            }                
        }
        #endregion

        #region Send
        public bool Send(byte[] data)
        {            
            bool retVal = false;
            try
            {
                // A fresh socket per call. Broadcast must be enabled, or sending to a broadcast
                // address fails.
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                {
                    socket.EnableBroadcast = true;
                    IPEndPoint ep = new IPEndPoint(_broadcast, _port);
                    socket.SendTo(data, ep);
                    retVal = true;
                }
            }
            catch (Exception ex)
            {                
                throw new Exception("BroadcasterSend", ex);
            }            
            return retVal;
        }
        #endregion

        #region Send 
        /// <summary>
        /// Za slanje na specificirano ip adresu
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Send(byte[] data, string ipAddress)
        {
            bool retVal = false;
            try
            {
                // Overwrites the stored target, so later calls to Send(data) with no address also
                // go to this address.
                _broadcast = IPAddress.Parse(ipAddress);                

                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                {
                    socket.EnableBroadcast = true;
                    IPEndPoint ep = new IPEndPoint(_broadcast, _port);
                    socket.SendTo(data, ep);
                    retVal = true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("BroadcasterSend", ex);
            }            
            return retVal;
        }
        #endregion

        #region Kompress/Decompress
        /// <summary>
        /// Za potrebe kompresije podataka
        /// </summary>
        /// <param name="s"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        static byte[] Compress(string s, byte[] content)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                using (var zipStream = new System.IO.Compression.GZipStream(stream, System.IO.Compression.CompressionMode.Compress))
                {
                    zipStream.Write(content, 0, content.Length);
                    // Closing the gzip stream writes its trailer. ToArray has to come after this,
                    // or the output is truncated.
                    zipStream.Close();
                }
                return stream.ToArray();
            }
        }
        /// <summary>
        /// Za potrebe dekompresije podataka
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        static byte[] Decompress(byte[] s)
        {
            using (var cstream = new System.IO.MemoryStream(s))
            {
                using (var stream = new System.IO.MemoryStream())
                {
                    using (var zipStream = new System.IO.Compression.GZipStream(cstream, System.IO.Compression.CompressionMode.Decompress))
                    {
                        byte[] buffer = new byte[4096];
                        int sz;
                        // Copies in 4096-byte chunks until Read returns 0 at the end of the
                        // stream.
                        while ((sz = zipStream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            stream.Write(buffer, 0, sz);
                        }
                        zipStream.Close();
                    }
                    return stream.ToArray();
                }
            }
        }
        #endregion


        #region ParseBroadcastAddress 
        /// <summary>
        /// Za potrebe parsiranja subnet maske
        /// </summary>
        /// <param name="address"></param>
        /// <param name="bits"></param>
        /// <returns></returns>
        public static IPAddress ParseBroadcastAddress(string address, int bits)
        {
            var binaryInverseMask = uint.MaxValue >> (32 - bits);
            var adressBytes = IPAddress.Parse(address).GetAddressBytes();
            var addressInt = (((uint)adressBytes[3]) << 24 | (uint)adressBytes[2] << 16 | (uint)adressBytes[1] << 8 | (uint)adressBytes[0]);
            return new IPAddress(addressInt | ~binaryInverseMask);
        }
        
        /// <summary>
        /// Za potrebe parsiranja subnet maske
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static IPAddress ParseBroadcastAddress(string address)
        {            
            // Without a prefix the address is returned as given. With one, only the text before
            // and after the first slash is used.
            if (address.Contains("/"))
            {
                var splitted = address.Split('/');
                return ParseBroadcastAddress(splitted[0], int.Parse(splitted[1]));
            }
            else return IPAddress.Parse(address);            
        }

        #endregion
    }
}
