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
			// The socket is created before the thread starts, so Stop called right after
			// construction closes it.
			m_Port = nPort;
			m_Listener = new Socket(AddressFamily.InterNetwork,
				SocketType.Stream, ProtocolType.Tcp );
			Thread			th;
			th = new Thread(new ThreadStart(this.AcceptConnections));
			th.Start();
		}
		/// <summary>
		/// Stop clients from making connections to the server.
		/// </summary>
		public void		Stop()
		{
			// Cleared before the close, so the accept thread sees a stop, not an error.
			Socket				listener = m_Listener;
			m_Listener = null;
			if( listener != null )
			{
				listener.Close();
			}
		}
		private void		AcceptConnections()
		{			
			IPEndPoint			localEndPoint = new IPEndPoint(IPAddress.Any,m_Port);
			Socket				listener = m_Listener;

			try
			{ 
				listener.Bind(localEndPoint); 
				// 100 is the backlog, the number of pending connections queued before Accept.
				listener.Listen(100); 

				while(true)
				{
					Socket	NewClient = listener.Accept();
					if( NewClient == null)
					{
						continue;
					}
					try
					{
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
					catch
					{
						// Only this client is dropped; the server goes on accepting the others.
						NewClient.Close();
					}
				}
			}
			catch( System.Exception e )
			{
				// Stop closes the socket, which ends Accept; any other end, such as a port
				// already in use, is reported and the socket closed.
				if( m_Listener != null )
				{
					ELectureService.g_Service.EventLog.WriteEntry("Not accepting connections on port " + m_Port + ": " + e.Message, System.Diagnostics.EventLogEntryType.Error);
					listener.Close();
				}
			}
		}
	}
}
