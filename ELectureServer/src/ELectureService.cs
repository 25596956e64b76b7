using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Text ;
using System.Threading;
using ELectureCommon;
namespace ELectureServer
{
	/// <summary>
	/// ELecture Server Implementation.
	/// </summary>
	public class ELectureService : System.ServiceProcess.ServiceBase
	{
		/// <summary>
		/// Singleton Service instance
		/// </summary>
		public static ELectureService g_Service = null;
		/// <summary>
		/// This is either the default db or one provided in the registry.
		/// </summary>
		public string			m_sConnString = @"database=ELecture;server=localhost\SQLEXPRESS;Integrated Security=SSPI;Connect Timeout=10";
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Network listener thread.
		/// </summary>
		public NetworkListener	m_Listener = null;
		/// <summary>
		/// Map that all connected users. Key is Guid and value is ELectureUser;
		/// </summary>
		public Hashtable		m_Users	= new Hashtable();
		/// <summary>
		/// Map that holds all running lectures in the sytem. Key is lecturer name and Value is ELecture object.
		/// </summary>
		public Hashtable		m_Lectures = new Hashtable();
		/// <summary>
		/// Map that holds all users in the server. Key is username and value is ELectureUser;
		/// </summary>
		public Hashtable		m_Usernames = new Hashtable();
		/// <summary>
		/// port on which the mediaserver is running on.
		/// </summary>
		public string			m_sMediaServerPort = 5119.ToString();
		/// <summary>
		/// archival temp folder.
		/// </summary>
		public string			m_sArchivalRootFolder = @"C:\Program Files\UnrealStreaming\ELecture Server";
		/// <summary>
		/// A string representing lectures that can be subscribed for at a later date.
		/// </summary>
		public string	m_sSubscribableLectures = null;
		private System.Timers.Timer m_Timer = null;
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ServiceName = "ELecture Server";
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// The main entry point for the process
		/// </summary>
		static void Main()
		{
			g_Service = new ELectureService();
			System.ServiceProcess.ServiceBase[] ServicesToRun = new System.ServiceProcess.ServiceBase[]
			{
				g_Service
			};
			ServiceBase.Run(ServicesToRun);
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		public ELectureService()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Service started.
		/// </summary>
		protected override void OnStart(string[] args)
		{
			// Used when the registry key or its Port value is missing, or when reading it throws.
			int			nServerPort = 8432;
			
			try
			{
				object			val;
				Microsoft.Win32.RegistryKey			key;

				// try to read port and connection string; without the key the defaults stay.
				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Unreal\ELecture\Server",false);
				if( key != null )
				{
					val = key.GetValue("Port");
					if( val != null )
					{
						nServerPort = Convert.ToInt32(val);
					}	
					val = key.GetValue("ConnString");
					if( val != null )
					{
						this.m_sConnString = val.ToString();
					}
				}

				GetSubscribeableLectures();
				GetMediaServerPort();
				GetRootArchivalFolder();
				// Any lecture still marked running in the database is left over from a previous
				// run, since no lecture exists in memory yet.
				ResetLectures();
				//The Elapsed event will be raised at intervals of 5 minutes.
				m_Timer = new System.Timers.Timer(300000);
				m_Timer.Elapsed+=new System.Timers.ElapsedEventHandler(OnTimer);
				m_Timer.Start();

			}
			catch
			{
				// Any failure here, such as an unreadable Port value, skips the remaining setup
				// steps, including the timer, but the listener below is still started.
				;
			}
			finally
			{
				// In finally so the service always accepts connections, on the default port if the
				// registry could not be read.
				m_Listener = new NetworkListener(nServerPort);
			}
		}
		/// <summary>
		/// Service stopped.
		/// </summary>
		protected override void OnStop()
		{
			try
			{
				//
				// first kill everything.
				//
				m_Listener.Stop();
				// OnStart may have failed before creating the timer.
				if( m_Timer != null )
				{
					m_Timer.Stop();
				}
				lock(m_Users)
				{
					foreach( ELectureUser  user in m_Users.Values)
					{
						user.m_NetworkProvider.Stop();
					}
				}
				// Each pass takes whichever lecture the enumerator yields first; the loop ends
				// only when the lecture's users remove it from m_Lectures.
				while( m_Lectures.Count > 0)
				{
					ELecture			lecture;
					IEnumerator			eNum;
					eNum = m_Lectures.Values.GetEnumerator(); 
					eNum.MoveNext();
					lecture = (ELecture) eNum.Current;
					lecture.Stop();
					lock(lecture.m_LectureStudents)
					{
						// Re-enumerates after every Stop, so it ends only once stopping a student
						// has removed it from m_LectureStudents.
						while( lecture.m_LectureStudents.Count > 0 )
						{
							ELectureUser		user;
							eNum =  lecture.m_LectureStudents.Values.GetEnumerator(); 
							eNum.MoveNext();
							user = (ELectureUser) eNum.Current;
							user.Stop();
						}
					}
					lecture.m_Lecturer.Stop();
				}
			}
			catch
			{
				;
			}
		}
		/// <summary>
		/// sServicePath is the media server executable path with quotes already trimmed.
		/// </summary>
		private string	GetUnrealFolder(string sServicePath)
		{
			// Windows 2000 path is c:\Program files\
			if( ( Environment.OSVersion.Version.Major == 5 )&&
				( Environment.OSVersion.Version.Minor == 0 ) )
			{
				// Drops the last 17 characters of the path, which assumes a file name of that
				// exact length.
				return sServicePath.Substring(0,sServicePath.Length - 17 );
			}
			else
			{
				bool	bNewVersion = true;
				try
				{
					// get ums version info to check if it is old or new version.
					System.Diagnostics.FileVersionInfo	fviVersion;
					fviVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(sServicePath);
					// Major versions above 5 keep their config under the common application data
					// folder.
					bNewVersion = ( fviVersion.FileMajorPart > 5 );
				}
				catch
				{
					// If the version cannot be read, bNewVersion stays true and the data folder
					// path is used.
					;
				}
				if( bNewVersion )
				{
					String				sDataFolder;
					sDataFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
					char [] quotes = {'"','\\'};
					sDataFolder = sDataFolder.Trim(quotes);
					return sDataFolder + @"\Unreal Streaming Technologies";

				}
				else
				{
					// Windows XP path is c:\Program files\Common Files
					return sServicePath.Substring(0,sServicePath.Length - 17 );
				}
			}
		}
		private void GetMediaServerPort()
		{
			System.IO.FileStream				fs = null;
			try
			{
				Microsoft.Win32.RegistryKey			key;
				object								val;
				char []								quotes = {'"','\\'};
				String								sConfigPath;

				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\UMediaServer",false);
					
				val = key.GetValue("ImagePath");
				if( val == null )
				{
					return;
				}
				sConfigPath = val.ToString();
				sConfigPath = sConfigPath.Trim(quotes);
				sConfigPath = GetUnrealFolder(sConfigPath) + @"\config.ums";
				fs = new System.IO.FileStream(sConfigPath,System.IO.FileMode.Open);
				byte[]						sString = new byte[4];
				byte[]						sPort = new byte[256];
				int							nLength;
						
				fs.Read(sString,0,4);
				// The first four bytes are a little-endian Int32; 55 and 60 act as markers
				// followed by a second length field.
				nLength = BitConverter.ToInt32(sString,0);
				switch(nLength)
				{
					case 55:
					case 60:
						fs.Read(sString,0,4);
						nLength = BitConverter.ToInt32(sString,0);
						// Lengths count UTF-16 characters, so 2 bytes each; sPort holds 256 bytes,
						// at most 128 characters.
						fs.Read(sPort,0,nLength*2);
						fs.Close();
						UnicodeEncoding		encPort = new UnicodeEncoding();
						m_sMediaServerPort = encPort.GetString(sPort,0,nLength*2);
						break;

					default:
						// In this branch the first Int32 is already the character count of the
						// port string.
						fs.Read(sPort,0,nLength*2);
						fs.Close();
						UnicodeEncoding		enc = new UnicodeEncoding();
						m_sMediaServerPort = enc.GetString(sPort,0,nLength*2);
						break;
				}
			}
			catch
			{
				// keep default value.
			}
			finally
			{
				if( fs != null )
				{
					fs.Close();
				}
			}
		}

		/// <summary>
		/// Order of lookup: the RootArchiveFolder registry value, then the service's own folder,
		/// then the default field value.
		/// </summary>
		private void GetRootArchivalFolder()
		{
			// get the release specific root archival folder.
			try
			{
				object								val;
				Microsoft.Win32.RegistryKey			key;
				
				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Unreal\ELecture\Server",false);
					
				val = key.GetValue("RootArchiveFolder");
				if( val != null )
				{
					m_sArchivalRootFolder = val.ToString();
					return;
				}

			}
			catch
			{
			}
			try
			{
				object									val;
				char []									quotes = {'"','\\'};
				Microsoft.Win32.RegistryKey				key;
					
				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\ELecture Server",false);
					
				val = key.GetValue("ImagePath");
				if( val != null )
				{
					m_sArchivalRootFolder = val.ToString();
					m_sArchivalRootFolder = m_sArchivalRootFolder.Trim(quotes);
					// \ELectureServer.exe
					m_sArchivalRootFolder = m_sArchivalRootFolder.Substring(0,m_sArchivalRootFolder.Length - 19);
				}	
			}
			catch
			{
				// keep default value.
			}
		}
		/// <summary>
		/// Remove user and kill him.
		/// </summary>
		/// <param name="user">User instance.</param>
		public void RemoveUser( ELectureUser user)
		{
			// An empty user name is skipped, as the user never registered a name in m_Usernames.
			lock(m_Usernames)
			{
				if( (user.m_UserName != "")&&(m_Usernames.Contains(user.m_UserName)))
				{
					m_Usernames.Remove(user.m_UserName);
				}
			}
			lock(m_Users)
			{
				// Users still in m_Users have not joined or started a lecture, so removing them
				// from the map is all that is needed.
				if( m_Users.Contains( user.m_UserGuid ))
				{
					m_Users.Remove( user.m_UserGuid);
					return;
				}
			}
			// user not in transition so must be in a lecture.
			if( user.m_Lecture != null)
			{   
				if( !user.m_bLecturer )
				{
					user.OnLeaveLecture(true);
				}
				else
				{
					// Stops the periodic update thread first so it no longer sends to this lecture
					// while it ends.
					user.m_Lecture.Stop();
					user.OnEndLecture(true);
				}
			}
		}
		private void ResetLectures()
		{
			SqlConnection			conn = new SqlConnection();
			try
			{
				conn.ConnectionString = g_Service.m_sConnString;
				String					sQuery = "Update Lectures SET Running = 0";
				SqlCommand				cmd = new SqlCommand(sQuery,conn);
				conn.Open();
				cmd.ExecuteNonQuery();		
			}
			catch
			{
			}
			finally
			{
				conn.Close();
			}
		}
		/// <summary>
		/// Gets all subscribable lectures
		/// </summary>
		public void	GetSubscribeableLectures()
		{
			// get lecture info.
			SqlConnection			conn = new SqlConnection();
			try
			{
				conn.ConnectionString = g_Service.m_sConnString;
				String					sQuery = "SELECT * from Lectures WHERE Studentsubscription = 1";
				SqlCommand				cmd = new SqlCommand(sQuery,conn);
				conn.Open();
				SqlDataReader			dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				// Every lecture adds seven fields, each followed by the separator; no rows gives
				// an empty string, not null.
				String					sLectures="";
				while( dr.Read())
				{
					int					nLectureID;
					String				sLectureName;
					String				sDescription;
					int					nLectureInfo;
					int					nAlwaysListed;
					DateTime			lectureTime;
					int					nDaysOfWeek;
					TimeSpan			timeLeft;

					// Reads columns by ordinal, so these indices depend on the column order of the
					// Lectures table.
					nLectureID = dr.GetInt32(0);
					sLectureName = dr.GetString(1);
					sDescription = dr.GetString(3);
					nLectureInfo = dr.GetInt32(5);
					nAlwaysListed = dr.GetInt32(13);
					lectureTime = dr.GetDateTime(10);
					nDaysOfWeek = dr.GetInt32(11);
					if( nDaysOfWeek != 0 )
					{
						// recurring lecture, find its next occurrence.
						lectureTime = FindNextLectureTime(nDaysOfWeek,lectureTime);
					}
					timeLeft = lectureTime - DateTime.Now;
					// Lectures remain listed until one hour past their start, or always when the
					// always-listed flag is 1.
					if( ( nAlwaysListed == 1 ) || ( timeLeft.TotalHours >= -1 ) )
					{
						sLectures += nLectureID.ToString() + Constants.MessageFieldsSeparatorString;
						sLectures += sLectureName + Constants.MessageFieldsSeparatorString;
						sLectures += sDescription + Constants.MessageFieldsSeparatorString;
						sLectures += lectureTime.ToString() + Constants.MessageFieldsSeparatorString;
						sLectures += nAlwaysListed.ToString() + Constants.MessageFieldsSeparatorString;
						sLectures += "All Subscribable Lectures" + Constants.MessageFieldsSeparatorString;
						sLectures += nLectureInfo.ToString() + Constants.MessageFieldsSeparatorString;
					}
				}
				dr.Close();
				lock(m_Lectures)
				{
					// Written under the m_Lectures lock so readers using the same lock never see a
					// half-updated value.
					m_sSubscribableLectures = sLectures;
				}
			}
			catch
			{
				// On a database error the previous list stays as it was; it is null if no load has
				// ever succeeded.
				;
			}
			finally
			{
				// Also closes a reader that a failed row left open.
				conn.Close();
			}
		}

		/// <summary>
		/// Find the DateTime of next lecture day/time combination.
		/// </summary>
		/// <param name="nDaysOfWeek">Bit mask of weekdays. Bit 1 is monday, 2 tuesday and so on up to 6 saturday; bit 7 is sunday.</param>
		/// <param name="timeofday">Time of day. Only hour, minute and seconds are used.</param>
		/// <returns>DateTime of next lecture.</returns>
		public DateTime		FindNextLectureTime(int nDaysOfWeek,DateTime timeofday)
		{
			// Zero means no repeating days, so the current time is returned unchanged.
			if( nDaysOfWeek == 0)
			{
				return DateTime.Now;
			}
			System.Collections.Generic.List<System.DayOfWeek>	daysList=new System.Collections.Generic.List<System.DayOfWeek>();
			// Bit 7 (value 128) is Sunday and bits 1 to 6 are Monday to Saturday; bit 0 is never
			// read.
			if((nDaysOfWeek & (int)(Math.Pow(2,7))) == (int)Math.Pow(2,7) )
			{
				// Sunday is added first so daysList is in DayOfWeek order, Sunday = 0 to Saturday
				// = 6.
				daysList.Add(System.DayOfWeek.Sunday);
			}
			if((nDaysOfWeek & (int)(Math.Pow(2,1))) == (int)Math.Pow(2,1) )
			{
				daysList.Add(System.DayOfWeek.Monday);
			}
			if((nDaysOfWeek & (int)(Math.Pow(2,2))) == (int)Math.Pow(2,2) )
			{
				daysList.Add(System.DayOfWeek.Tuesday);
			}
			if((nDaysOfWeek & (int)(Math.Pow(2,3))) == (int)Math.Pow(2,3) )
			{
				daysList.Add(System.DayOfWeek.Wednesday);
			}
			if((nDaysOfWeek & (int)(Math.Pow(2,4))) == (int)Math.Pow(2,4) )
			{
				daysList.Add(System.DayOfWeek.Thursday);
			}
			if((nDaysOfWeek & (int)(Math.Pow(2,5))) == (int)Math.Pow(2,5) )
			{
				daysList.Add(System.DayOfWeek.Friday);
			}
			if((nDaysOfWeek & (int)(Math.Pow(2,6))) == (int)Math.Pow(2,6) )
			{
				daysList.Add(System.DayOfWeek.Saturday);
			}

			System.DayOfWeek		curDay;
			curDay = DateTime.Now.DayOfWeek;

			int						nDayCount;
			nDayCount = -1;

			for( int i=0; i < daysList.Count; i++)
			{
				if( daysList[i] == curDay)
				{
					// today is a lecture day, now is lecture time?
					DateTime		lectureTime;
					TimeSpan		timeSpan;
					lectureTime = new DateTime(
						DateTime.Now.Year,
						DateTime.Now.Month, 
						DateTime.Now.Day,
						timeofday.Hour,
						timeofday.Minute,
						timeofday.Second);
					timeSpan =  lectureTime - DateTime.Now;

					// A session that started less than an hour ago still counts as today.
					if( timeSpan.TotalHours < -1)
					{
						// sorry, it has passed. Until next week. check maybe another day matches.
						continue;
					}
					nDayCount = 0;
					break;
				}
				else if( daysList[i] > curDay)
				{
					// Example: curDay Tuesday (2) and list day Friday (5) gives 3 days ahead.
					nDayCount = (int)daysList[i] - (int) curDay;
					break;
				}
			}
			// Also reached when today's slot is more than an hour past and no later day exists, so
			// the first listed day next week is chosen.
			if( nDayCount == -1)
			{
				// no days found after today. check for days earlier than today.
				nDayCount = 7 - ((int)curDay - (int) daysList[0]);
			}
			DateTime		lecDate;
			lecDate = DateTime.Now + new System.TimeSpan(nDayCount,0,0,0);
			lecDate = new DateTime(
				lecDate.Year,
				lecDate.Month, 
				lecDate.Day,
				timeofday.Hour,
				timeofday.Minute,
				timeofday.Second);
			return lecDate;
		}
		/// <summary>
		/// Runs on a thread-pool thread; uses the static g_Service because this handler is static.
		/// </summary>
		private static void OnTimer(Object source, System.Timers.ElapsedEventArgs e)
		{
			g_Service.GetSubscribeableLectures();
		}
	}

}
