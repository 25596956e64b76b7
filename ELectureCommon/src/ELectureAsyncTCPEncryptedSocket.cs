using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace ELectureCommon
{
    /// <summary>
    /// A message connection over a TCP socket. Each message is framed by its length and encrypted
    /// with AES under the key both ends share: [length][IV][cipher text of (type, UTF-8 text)].
    /// Messages are received on a background thread and handed on whole, however TCP splits or
    /// joins them.
    /// </summary>
    public class ELectureAsyncTCPEncryptedSocket
    {
        /// <summary>
        /// Called on the receiving thread for each whole message.
        /// </summary>
        public delegate void ProcessMessageType(MessageType type, string sMessage);
        /// <summary>
        /// Called once on the receiving thread when the connection breaks or the peer closes it;
        /// not after Stop.
        /// </summary>
        public delegate void OnErrorType();

        private static readonly byte[] m_Key = new byte[] {
            0x3c, 0x91, 0x5e, 0x07, 0xd2, 0x48, 0xa6, 0x1f,
            0x84, 0x6b, 0xe9, 0x30, 0x57, 0xc4, 0x0d, 0xb8 };

        private Socket m_Socket;
        private object m_SendLock = new object();

        /// <summary>
        /// Starts receiving on sock.
        /// </summary>
        public void Start(Socket sock, ProcessMessageType processMessage, OnErrorType onError)
        {
            m_Socket = sock;
            Thread th = new Thread(delegate() { Receive(sock, processMessage, onError); });
            th.IsBackground = true;
            th.Start();
        }

        /// <summary>
        /// Closes the connection; the error delegate is not called for it.
        /// </summary>
        public void Stop()
        {
            Socket sock = m_Socket;
            m_Socket = null;
            if (sock != null)
            {
                try
                {
                    sock.Shutdown(SocketShutdown.Both);
                }
                catch
                {
                }
                sock.Close();
            }
        }

        /// <summary>
        /// The bytes that SendMessage writes for a message.
        /// </summary>
        public byte[] ComposeNetworkMessage(MessageType type, string sMessage)
        {
            byte[] text = Encoding.UTF8.GetBytes(sMessage);
            byte[] plain = new byte[4 + text.Length];
            BitConverter.GetBytes((int)type).CopyTo(plain, 0);
            text.CopyTo(plain, 4);

            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(m_Key, aes.IV))
            {
                byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                byte[] message = new byte[4 + aes.IV.Length + cipher.Length];
                BitConverter.GetBytes(aes.IV.Length + cipher.Length).CopyTo(message, 0);
                aes.IV.CopyTo(message, 4);
                cipher.CopyTo(message, 4 + aes.IV.Length);
                return message;
            }
        }

        /// <summary>
        /// Writes a composed message. A failed send shuts the connection down and returns; the
        /// receiving thread then reports it, so the caller is never called back from here.
        /// </summary>
        public void SendMessage(byte[] message)
        {
            Socket sock = m_Socket;
            if (sock == null)
            {
                return;
            }
            try
            {
                lock (m_SendLock)
                {
                    sock.Send(message);
                }
            }
            catch
            {
                try
                {
                    sock.Shutdown(SocketShutdown.Both);
                }
                catch
                {
                }
            }
        }

        private void Receive(Socket sock, ProcessMessageType processMessage, OnErrorType onError)
        {
            try
            {
                byte[] length;
                while ((length = ReadExactly(sock, 4)) != null)
                {
                    byte[] message = ReadExactly(sock, BitConverter.ToInt32(length, 0));
                    if (message == null)
                    {
                        break;
                    }
                    byte[] plain;
                    using (Aes aes = Aes.Create())
                    {
                        byte[] iv = new byte[aes.BlockSize / 8];
                        Array.Copy(message, iv, iv.Length);
                        using (ICryptoTransform decryptor = aes.CreateDecryptor(m_Key, iv))
                        {
                            plain = decryptor.TransformFinalBlock(message, iv.Length, message.Length - iv.Length);
                        }
                    }
                    processMessage((MessageType)BitConverter.ToInt32(plain, 0), Encoding.UTF8.GetString(plain, 4, plain.Length - 4));
                }
            }
            catch
            {
            }
            // After Stop m_Socket no longer holds this socket: a closed connection is reported
            // only when the peer or the network closed it.
            if (Interlocked.CompareExchange(ref m_Socket, null, sock) == sock)
            {
                sock.Close();
                onError();
            }
        }

        /// <summary>
        /// Reads nCount bytes; null when the connection closed first.
        /// </summary>
        private static byte[] ReadExactly(Socket sock, int nCount)
        {
            byte[] buffer = new byte[nCount];
            int nRead = 0;
            while (nRead < nCount)
            {
                int n = sock.Receive(buffer, nRead, nCount - nRead, SocketFlags.None);
                if (n == 0)
                {
                    return null;
                }
                nRead += n;
            }
            return buffer;
        }
    }
}
