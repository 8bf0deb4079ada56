using System;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Holds one host address, looks up its MAC address over ARP, and pings it with raw ICMP
    /// packets.
    /// </summary>
    public class IP
    {
        #region Varriables
        //wait 3 sec for receiving icmp data
        private static readonly TimeSpan waitTime = new TimeSpan(0, 0, 0, 3);

        private string ipAddress;           // Host Machine IP Address
        private string myIpAddress;         // my IP address
        private string macAddress;          // Host Machine Mac Address
        private string hostName;            // Host Machine Name
        private bool canPing;
        private Socket socket;
        private int nBytes = -1;
        private int timeConsume;
        private bool PingSucess;
        private byte[] ReceiveData = new byte[256];
        private IPAddress hostIPAddress;
        private IPAddress clientIPAddress;
        private EndPoint hostPoint;
        private EndPoint clientPoint;
        private int startTime;
        private Thread ReceivePing;
        #endregion

        #region External functions
        /// <summary>
        /// SendARP writes up to six MAC bytes into the low bytes of the 64-bit mac value and sets
        /// length to the count written.
        /// </summary>
        [DllImport("Iphlpapi.dll", EntryPoint = "SendARP")]
        extern static int SendARP(Int32 dest, Int32 host, ref Int64 mac, ref Int32 length);
        [DllImport("Ws2_32.dll", EntryPoint = "inet_addr")]
        extern static int inet_addr(string ip);
        #endregion

        public IP()
        {
            this.ipAddress = "192.168.1.254";
            this.myIpAddress = "192.168.1.104";
            GetMacAddress();                        // call GetMacAddress to get the mac address

            hostPoint = new IPEndPoint(System.Net.IPAddress.Parse(this.ipAddress), 0);
            clientPoint = new IPEndPoint(System.Net.IPAddress.Parse(this.myIpAddress), 0);
        }

        /// <summary>
        /// PingPass sends to hostPoint, which every constructor sets.
        /// </summary>
        public IP(string IPAddress)
        {
            this.ipAddress = IPAddress;
            this.myIpAddress = "192.168.1.104";
            GetMacAddress();                        // call GetMacAddress to get the mac address

            hostIPAddress = System.Net.IPAddress.Parse(this.ipAddress);
            clientIPAddress = System.Net.IPAddress.Parse(this.myIpAddress);
            hostPoint = new IPEndPoint(this.hostIPAddress, 0);
            clientPoint = new IPEndPoint(this.clientIPAddress, 0);
        }

        public IP(IPAddress IPAddress)
        {
            this.ipAddress = IPAddress.ToString();
            this.myIpAddress = "192.168.1.104";
            GetMacAddress();                        // call GetMacAddress to get the mac address

            hostPoint = new IPEndPoint(System.Net.IPAddress.Parse(this.ipAddress), 0);
            clientPoint = new IPEndPoint(System.Net.IPAddress.Parse(this.myIpAddress), 0);
        }

        public IP(IPHostEntry IPAddress)
        {
            // Only the first address of the entry is used; an empty AddressList throws here.
            this.ipAddress = IPAddress.AddressList[0].ToString();
            this.myIpAddress = "192.168.1.104";
            GetMacAddress();                        // call GetMacAddress to get the mac address

            hostPoint = new IPEndPoint(System.Net.IPAddress.Parse(this.ipAddress), 0);
            clientPoint = new IPEndPoint(System.Net.IPAddress.Parse(this.myIpAddress), 0);
        }


        public void GetMacAddress()
        {
            // inet_addr returns the address in network byte order, the form SendARP expects.
            int ldest = inet_addr(ipAddress); //目的地的ip 
            Int64 macinfo = new Int64();
            Int32 len = 6;
            try
            {
                SendARP(ldest, 0, ref macinfo, ref len);
            }
            catch
            {
                throw new Exception("Mac Address Error!");
            }
            // The first MAC byte is the low byte of macinfo, so the hex pairs are read from the
            // right. Example: 00-11-22-33-44-55 arrives as 0x554433221100, "554433221100", and is
            // rebuilt as 00-11-22-33-44-55. The text is padded to 12 digits; zero or a longer
            // result is treated as unresolved.
            string macSrc = macinfo.ToString("X12");
            if (macSrc != "000000000000" && macSrc.Length == 12)
            {
                string mac1 = macSrc.Substring(10, 2);
                string mac2 = macSrc.Substring(8, 2);
                string mac3 = macSrc.Substring(6, 2);
                string mac4 = macSrc.Substring(4, 2);
                string mac5 = macSrc.Substring(2, 2);
                string mac6 = macSrc.Substring(0, 2);
                macAddress = mac1 + "-" + mac2 + "-" + mac3 + "-" + mac4 + "-" + mac5 + "-" + mac6;
                canPing=true;
            }
            else
            {
                macAddress = "00-00-00-00-00-00";
                canPing=false;
            }
        }
        /// <summary>
        /// Raw ICMP sockets on Windows need administrator rights.
        /// </summary>
        public bool PingPass(int PingTime, int PingDelay, out int SendReceiveTime)
        {
            this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Icmp);
            // A second call must not report the success of an earlier one.
            this.PingSucess = false;
            try
            {
                // An 8-byte ICMP header plus 32 data bytes gives 40 bytes.
                Int32 iPacketSize = 32, iWholeSize = iPacketSize + 8;
                //Icmp Package : Head 8bit + Data xx bit
                IcmpPacket packet = new IcmpPacket(8,0,0,45,0,iPacketSize);
  
                //Computer msg to send --> byte
                byte[] bToSend = new byte[iWholeSize];
                Int32 offset = packet.ConvertToByte(bToSend);

                //Compute msg check sum I can't study how to compute check sum
                //So I use easy method I get 2byte a value and sum those values all
                int nHalfByte = (Int32)Math.Ceiling((double)offset / 2);
                // Example: 40 bytes gives 20 16-bit words; an odd count is rounded up.
                ushort[] arrCheck = new ushort[nHalfByte];
                // offset now serves as the read position in bToSend.
                offset = 0;                                     //offset var must be assigned zero
                for (int i = 0; i < nHalfByte; i++)
                {
                    arrCheck[i] = BitConverter.ToUInt16(bToSend, offset);
                    offset += 2;
                }
                packet.CheckSum = IcmpPacket.SumOfCheck(arrCheck);

                //Copy message Need recopy message to include check sum
                byte[] bSendToClient = new byte[iWholeSize];
                offset = packet.ConvertToByte(bSendToClient);
                for (int i = 0; i < PingTime; i++)
                {
                    // ReceiveICMPData subtracts this start time to get timeConsume.
                    startTime = Environment.TickCount;
                    socket.SendTo(bSendToClient, iWholeSize, SocketFlags.None, hostPoint);

                    // A Thread object can be started only once, so each attempt makes a new one.
                    ReceivePing = new Thread(ReceiveICMPData);
                    while ((true))
                    {
                        //Compute delay time between send->receive
                        //It uses for compute network connection delay
                        if (this.timeConsume >= PingDelay && this.PingSucess
                            && this.ReceivePing.ThreadState != ThreadState.Aborted)
                        {
                            break;
                        }
                        this.ReceivePing.Start();
                    
                        // ReceiveFrom blocks, so Join gives up after waitTime (3 s). Either way the
                        // attempt ends here, because the thread cannot be started again.
                        ReceivePing.Join(waitTime);
                        break;

                  
                    }
                    // Stops at the first reply; otherwise sends again, up to PingTime attempts.
                    if (this.PingSucess)
                    {
                        break;
                    }
                }
            }
            finally
            {
                // close the socket
                this.socket.Close();
            }
            // Milliseconds from the last send until its reply was received.
            SendReceiveTime = this.timeConsume;
            this.canPing = this.PingSucess;
            return this.PingSucess;
        }
        //Get info from a receive address, situlate to listen
        public void ReceiveICMPData()
        {
            try
            {
                this.nBytes = socket.ReceiveFrom(ReceiveData, 256, SocketFlags.None, ref clientPoint);
            }
            catch (SocketException)
            {
                // PingPass has closed the socket after its wait ran out: no reply.
                return;
            }
            // TickCount is in milliseconds.
            this.timeConsume = Environment.TickCount - startTime;
            //Replied Success 
            if (nBytes != -1)
               this.PingSucess = true;
        }

        public string GetHostName()
        {

            try
            {

                // Any lookup failure gives the fixed text below instead of an exception.
                IPHostEntry ipHostEntry = Dns.GetHostByAddress(this.ipAddress);
                this.hostName = ipHostEntry.HostName;

            }

            catch
            {
                this.hostName = "无法得到机器名";
            }

            return this.hostName;

        }

        #region Properties
        /// <summary>
        /// Setting this does not rerun GetMacAddress or rebuild the endpoints.
        /// </summary>
        public string IpAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                ipAddress = value;
            }
        }

        public string MyIpAddress
        {
            get { return myIpAddress; }
        }

        public string MacAddress
        {
            get
            {
                return macAddress;
            }
        }

        public string HostName
        {
            get
            {
                return hostName;
            }
        }

        /// <summary>
        /// Comes from the last ARP lookup, or from the last PingPass.
        /// </summary>
        public bool CanPing
        {
            get { return canPing; }
        }
        #endregion

    }
}
