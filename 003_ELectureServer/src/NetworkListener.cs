using System.Net;
using System.Net.Sockets;
using System.Threading;
using ELectureCommon;

namespace ELectureServer
{
	/// <summary>
	/// Listens for client connections.
	/// </summary>
	public class NetworkListener
	{
		private Socket				m_Listener;
		private int					m_Port=8432;
		/// <summary>
		/// Constructor which takes parameters.
		/// </summary>
		/// <param name="nPort">Port which the listener threadis listening on. </param>
		public NetworkListener( int nPort)
		{
			// The socket is created on the new thread, so Stop called right after construction may
			// find m_Listener still null.
			m_Port = nPort;
			Thread			th;
			th = new Thread(new ThreadStart(this.AcceptConnections));
			th.Start();
		}
		/// <summary>
		/// Stop clients from making connections to the server.
		/// </summary>
		public void		Stop()
		{
			if( m_Listener != null )
			{
				m_Listener.Close();
				m_Listener = null;
			}
		}
		private void		AcceptConnections()
		{			
			IPEndPoint			localEndPoint = new IPEndPoint(IPAddress.Any,m_Port);

			m_Listener = new Socket(localEndPoint.Address.AddressFamily,
				SocketType.Stream, ProtocolType.Tcp );
			try
			{ 
				m_Listener.Bind(localEndPoint); 
				// 100 is the backlog, the number of pending connections queued before Accept.
				m_Listener.Listen(100); 

				while(true)
				{
					Socket	NewClient = m_Listener.Accept();
					if( NewClient == null)
					{
						continue;
					}
					//
					// keep tcp connection alive.
					//
					byte[] inValue = new byte[] {
						1,0,0,0,168,97,0,0,2,0,0,0};
					byte[] outValue = new byte[12];

					NewClient.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive,1);
					NewClient.IOControl(IOControlCode.KeepAliveValues, inValue , outValue  );
	
					ELectureUser		newUser;
					newUser = new ELectureUser(NewClient);
					// this just adds the client to the client list.
					lock(ELectureService.g_Service.m_Users)
					{
						// Users stay keyed by guid here until they join or start a lecture.
						ELectureService.g_Service.m_Users.Add(newUser.m_UserGuid,newUser);
					}
				}
			}
			catch
			{
			}
		}
	}
}
