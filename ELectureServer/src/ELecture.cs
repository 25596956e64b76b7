using System;
using System.Data.SqlClient;
using System.Threading;
using System.Collections;
using ELectureCommon;
using System.Collections.Generic;
namespace ELectureServer
{
	/// <summary>
	/// A running lecture.
	/// </summary>
	public class ELecture
	{
		/// <summary>
		/// ELectureUser object representing the lecturer.
		/// </summary>
		public ELectureUser		m_Lecturer;
		/// <summary>
		/// Hash of all student currently connected to the lecturer.
		/// Key is guid string and value is ELectureUser.
		/// </summary>
		public Hashtable		m_LectureStudents = new Hashtable();
		/// <summary>
		/// Database ID of this lecture. -1 if just created but yet to be saved to database.
		/// </summary>
		public int				m_nLectureID = -1;
		/// <summary>
		///  Livelecture ID. Empty if no live lecture running currently. 
		/// </summary>
		public String			m_LiveLectureID = "";
		/// <summary>
		/// Lecture name
		/// </summary>
		public string			m_LectureName;
		/// <summary>
		/// Time when the live lecture was created.
		/// </summary>
		public DateTime			m_LectureStartTime = DateTime.MinValue;
		/// <summary>
		/// Feeds which would be archived for this lecture.
		/// </summary>
		public string			m_FeedsDescription="No Feeds";
		/// <summary>
		/// Feeds sizes of feeds being archived.
		/// </summary>
		public string			m_FeedsSizes="";
		/// <summary>
		/// Max students allowed in lecture.
		/// </summary>
		public int				m_MaxStudents=-1;
		/// <summary>
		/// Archive feeds of this lecture?
		/// </summary>
		public bool				m_bArchiveFeeds;
		/// <summary>
		/// maximum student questions in session.
		/// </summary>
		public int				m_MaxStudentquestions=-1;
		/// <summary>
		/// maximum minutes a student can login late for session.
		/// </summary>
		public int				m_MaxLateMinutes=-1;
		/// <summary>
		/// Lecture can pull data from media server.
		/// </summary>
		public bool				m_bUnicastFeeds = true;
		/// <summary>
		/// number of peak students in this lecture.
		/// </summary>
		public int				m_PeakStudentsNumber;
		/// <summary>
		/// Periodic update stop event.
		/// </summary>
		public ManualResetEvent		m_StopEvent = new ManualResetEvent(false);
		/// <summary>
		/// Last question id.
		/// </summary>
		public int					m_nCurrentQuestionID = 1;
		/// <summary>
		/// Emotion count.
		/// </summary>
		public int m_EmotionCount = 50;

		/// <summary>
		/// Constructor.
		/// Start periodic update thread. 
		/// Periodic update sends list of connected students every 30 seconds.
		/// </summary>
		public ELecture()
		{
			// The thread starts before m_Lecturer is set; the first send happens only after 30
			// seconds.
			Thread				th;
			th = new Thread(new ThreadStart(this.PeriodicUpdate));
			th.Start();
		}
		/// <summary>
		/// Stop periodic update thread.
		/// </summary>
		public void	Stop()
		{
			this.m_StopEvent.Set();
		}
		/// <summary>
		/// Feeds description. Used to extract perferred server and audio and screen sizes.
		/// </summary>
		/// <param name="sFeedsDesc">Comma separated list of description strings.</param>
		public void FeedsDescription(string sFeedsDesc)
		{
			// "No Feeds" is the default value of m_FeedsDescription, so there is nothing to parse.
			if( sFeedsDesc == "" || sFeedsDesc == "No Feeds")
			{
				return;
			}
			try
			{
				List<AVFeedDescription>				feeds=AVFeedDescription.FromString(sFeedsDesc);
				if( feeds == null)
				{
					return;
				}
				string			sPreferredAlias="";
				string			sScreenSize="";
				string			sOtherFeeds="";
				string			sOtherFeedsSize="";
				foreach( AVFeedDescription feed in feeds)
				{
					
					// Only the first screen capture feed becomes the preferred alias; any later
					// one is added to the other feeds.
					if( feed.m_sDescription.IndexOf("UScreenCapture") != -1 && sPreferredAlias == "")
					{
						sPreferredAlias = feed.m_sMediaServerAlias;
						sScreenSize = ExtractSizeFromDescription(feed.m_sDescription);
					}
					else
					{
						sOtherFeeds += feed.m_sMediaServerAlias + " ";
						sOtherFeedsSize += ExtractSizeFromDescription(feed.m_sDescription) + " ";
					}
				}
				// The screen feed comes first in both strings, so aliases and sizes line up by
				// position.
				m_FeedsDescription = sPreferredAlias+" " +sOtherFeeds;
				m_FeedsSizes = sScreenSize + " " +sOtherFeedsSize;
			}
			catch
			{
				;
			}
		}
		
		private string ExtractSizeFromDescription(string sDescription)
		{
			string	nSize="0x0";
			int		nFrameIndex;
			string	sString;
			sString = sDescription;
			sDescription.Trim();
			if( sString.Length < 5)
			{
				// Short or unusable descriptions fall back to 480x360; "0x0" is returned only when
				// parsing finds no size.
				return "480x360";
			}
			if( (sString.Length < 15) && !( (sString.IndexOf('x')!=-1) && char.IsDigit(sString[0]) ) )
			{
				return "480x360";
			}
		
			while( (nFrameIndex = sString.IndexOf('x')) != -1 )
			{
				// check the other part.
				bool		bIndexFound=false;
				int			nStartIndex=nFrameIndex - 1;
				int			nDigits = 0;
				bool		bSpaceFound = false;
				int			nWidthStartIndex=0;
				// Scans leftward from the 'x' over width digits, then a space, then ';', so ";
				// 640x480" matches with the width starting just after the space.
				while(nStartIndex > 0)
				{
					if( char.IsDigit(sString[nStartIndex]))
					{
						nDigits++;
						nStartIndex--;
						continue;
					}
					if((nDigits >= 2)&&( sString[nStartIndex] == ' '))
					{
						bSpaceFound = true;
						nStartIndex--;
						continue;
					}
					if((nDigits >= 2)&& bSpaceFound && ( sString[nStartIndex] == ';') )
					{
						bIndexFound = true;
						nWidthStartIndex = nStartIndex + 2;
						break;
					}
					else
					{
						break;
					}
				}
				// The width runs back to index 0, which is not itself checked to be a digit.
				if( (nDigits >= 2) && (nStartIndex == 0) )
				{
					nWidthStartIndex = 0;
					bIndexFound = true;
				}
				if( bIndexFound)
				{
					int		endIndex = nFrameIndex + 1;
					int		nRightDigits = 0;
					while( (endIndex < sString.Length) && (char.IsDigit(sString[endIndex])))
					{
						endIndex++;
						nRightDigits++;
					}
					// The height needs at least three digits, so "640x480" matches but "64x48"
					// does not.
					if( nRightDigits > 2)
					{
						// we found string
						nSize = sString.Substring(nWidthStartIndex,endIndex - nWidthStartIndex);
						break;
					}
				}
				// Searches the rest of the string after this 'x'; the width start index then
				// refers to this shortened string.
				sString =  sString.Substring(nFrameIndex+1);
			}

			return nSize;
		}
		private void		PeriodicUpdate()
		{
			// Wakes every 30 seconds and ends as soon as Stop sets the event.
			while( !this.m_StopEvent.WaitOne(30000,false))
			{
				try
				{
					string		sString;
					// The message starts with the emotion count, followed by one name per
					// connected student.
					sString = this.m_EmotionCount.ToString() + Constants.MessageFieldsSeparatorString;
					byte[]		authMessage;
					// The lock is held while sending so the student list cannot change in the
					// middle of a send.
					lock(m_LectureStudents)
					{
						if( m_LectureStudents.Count > m_PeakStudentsNumber )
						{
							m_PeakStudentsNumber = m_LectureStudents.Count;
						}
						foreach( ELectureUser	user in this.m_LectureStudents.Values)
						{
							sString += user.m_UserName + Constants.MessageFieldsSeparatorString;
						}
						authMessage = this.m_Lecturer.m_NetworkProvider.ComposeNetworkMessage(MessageType.PeriodicUpdate,sString);
						this.m_Lecturer.m_NetworkProvider.SendMessage(authMessage);
						foreach( ELectureUser	user in this.m_LectureStudents.Values)
						{
							user.m_NetworkProvider.SendMessage(authMessage);
						}
					}
				}
				catch
				{
					// A failed update, such as an unset lecturer or a send failure, skips this
					// round only; the next one comes 30 seconds later.
					;
				}
			}
		}
	}
}
