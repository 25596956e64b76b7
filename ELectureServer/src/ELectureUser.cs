/*
 * Serves one TCP client of the lecture server, from the moment the connection arrives until it
 * closes. The constructor starts the encrypted socket with ProcessMessage and Stop as its
 * callbacks. ProcessMessage sends each decoded message to a handler for accounts, subscriptions,
 * live lectures (start, attend, leave, end, questions, answers, emotions) or notifications from
 * the administration. Handlers keep their data in SQL Server tables through short-lived
 * connections. They share state with other connections through ELectureService.g_Service: the
 * m_Usernames, m_Users and m_Lectures tables, each changed under a lock on itself. Login must come
 * first, because most handlers stop or ignore a client whose m_UserName is still empty, and most
 * failures end in Stop.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Net;
using System.Collections;
using System.Net.Sockets;
using UMEDIASERVERLib;
using UEXTERNALSESSIONLib;
using UARCHIVALSERVERLib;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ELectureCommon;

namespace ELectureServer
{		
	//---------------------------
	// Handles the user identity
	// The user connects to the server but is not a part of a lecture
	public class ELectureUser {
		/// <summary>
		/// Set at login when the Users row has Usertype "L". It decides which handlers the client
		/// may use: only lecturers start or end lectures, and only students attend, leave or post
		/// emotions. It also decides which lectures SendUpcomingLectureInfo lists.
		/// </summary>
		public bool m_bLecturer;

		// The network stream and the network reader
		public ELectureAsyncTCPEncryptedSocket m_NetworkProvider = new ELectureAsyncTCPEncryptedSocket();
        
		/// <summary>
		/// Stays empty until a login succeeds. Many handlers treat the empty string as "not logged
		/// in", and FromAdministration treats it, together with a loopback address, as the
		/// administration's connection. It is also the key under which this object is stored in
		/// m_Usernames.
		/// </summary>
		public string m_UserName = "";
		/// <summary>
		/// First and last name from the Users row at login. SendLectureInfo sends the lecturer's
		/// pair to every attendee, and OnStartLecture writes them into the start event.
		/// </summary>
		public string m_sFirstName = "", m_sLastName = "";

        /// <summary>
        /// For a student this is the running lecture being attended; for a lecturer it is the
        /// lecture being given. It is null while the user is idle, and the null checks in the
        /// handlers keep a user in at most one lecture at a time.
        /// </summary>
        public ELecture m_Lecture; // The lecture the user attends
		/// <summary>
		/// Set by the first call to Stop, so any later call does nothing. Later calls can come from
		/// the socket's error callback after a handler has already stopped the user.
		/// </summary>
		public bool m_bStopped;

		/// <summary>
		/// A fresh identifier per connection, not per account. It keys this object in m_Users and
		/// m_LectureStudents, names the media server session and is sent to the client inside the
		/// lecture info.
		/// </summary>
		public string m_UserGuid = Guid.NewGuid().ToString();

        /// <summary>
        /// Starts as the socket's remote address. OnLogin may replace it with an address carried in
        /// the user name field, and the media session is registered with whatever value it holds
        /// then.
        /// </summary>
        public string m_sClientIP = ""; // assumption - IPv4
        /// <summary>
        /// FromAdministration combines this flag with an empty m_UserName to decide whether
        /// notification messages are accepted.
        /// </summary>
        public bool m_bLocalClient; // connected from this machine, as the administration is

		/// <summary>
		/// Both address fields are filled from the socket before Start is called. After that the
		/// provider calls ProcessMessage for each received message and Stop when the socket reports
		/// an error.
		/// </summary>
		public ELectureUser(Socket sock) {
            m_sClientIP = ((IPEndPoint)sock.RemoteEndPoint).Address.ToString();
            m_bLocalClient = IPAddress.IsLoopback(((IPEndPoint)sock.RemoteEndPoint).Address);
            m_NetworkProvider.Start(sock, new ELectureAsyncTCPEncryptedSocket.ProcessMessageType(ProcessMessage),
                                    new ELectureAsyncTCPEncryptedSocket.OnErrorType(Stop));
		}
		
		//------------------------------------------------------------
		// Processing commands from the client
		//------------------------------------------------------------
        public void ProcessMessage(MessageType type, string sMessage)
        {
			// Each case hands the raw message body to its handler, which parses it itself.
			// LeaveLecture and EndLecture pass false because these are client requests: the user
			// stays connected, is put back into m_Users and gets a reply. A message type not
			// listed here ends the connection.
			switch(type) {
			    // Login
                case MessageType.Login: OnLogin(sMessage);
					break;
                case MessageType.Register: OnRegister(sMessage);
					break;
                case MessageType.ForgotPassword: OnForgotPassword(sMessage);
					break;
                case MessageType.UpdateProfile: OnUpdateProfile(sMessage);
					break;
					// Subscribe to the lecture
                case MessageType.SubscribeLecture: OnSubscribeToLecture(sMessage);
					break;
                case MessageType.UnsubscribeLecture: OnUnsubscribeLecture(sMessage);
					break;
					// Attend the lecture
                case MessageType.AttendLecture: OnAttendLecture(sMessage);
					break;		
                case MessageType.LeaveLecture: OnLeaveLecture(false);
					break;
					// Start the lecture
                case MessageType.StartLecture: OnStartLecture(sMessage);
					break;		
					// Lecturer action
                case MessageType.EndLecture: OnEndLecture(false);
					break;
					// Question asked
                case MessageType.Question: OnQuestion(sMessage);
					break;
					// The Answer
                case MessageType.Answer: OnAnswer(sMessage);
					break;
                    // The Student Emotion
                case MessageType.PostEmotion: OnPostEmotion(sMessage);
					break;
                    // Lecture data changed (notification)
                case MessageType.NotificationLectureDataChanged: OnNotifyLectureChanged();
                    break;
                case MessageType.NotificationUserDeleted: OnNotifyUserDeleted(sMessage);
                    break;
                case MessageType.NotificationUserSubscrChanged: OnNotifyUserSubscrChanged(sMessage);
                    break;
				default:
					Stop();
					break;
			}
		}

       //------------------------------------------------------------
		// User login - After user identity is determined, user is added to the hash table of registered users
		//------------------------------------------------------------
		private void OnLogin(string sMessage) {
			 // The connection is created outside the try so the catch can close it when a failure
			 // happens after Open.
			 SqlConnection conn = new SqlConnection();
			 try {
				// Example for login message content: "user" "password"		
			 	string[] arr = sMessage.Split(Constants.MessageFieldsSeparator, StringSplitOptions.RemoveEmptyEntries);
			 	// RemoveEmptyEntries drops empty fields, so a message with an empty user name or
			 	// password has fewer than two entries. The index then throws, and the catch turns
			 	// that into Stop.
			 	string sUserName = arr[0];
			 	string sPassword = arr[1];
                int nPos;

                if ((nPos = sUserName.IndexOf("_\n_\n_\n_")) != -1)
                {
                    m_sClientIP = sUserName.Substring(0, nPos);
                    sUserName = sUserName.Substring(nPos + 7);
                }

			 	// Doubling single quotes keeps the name inside its N'...' literal. The password is
			 	// compared in its Base64 form, which contains no quote characters.
			 	string sSqlUserName = sUserName.Replace("'","''");

			 	conn.ConnectionString = ELectureService.g_Service.m_sConnString;
	
				// Look up user in the data base
			 	string sql = "SELECT Usertype, Firstname, Lastname, Email, Secretword, Info from Users WHERE Username = N'" + sSqlUserName +
			 				 "' and Password = N'" + Base64StringConverter.ToBase64(sPassword).Replace('=','@') + "'";
			
			 	// The stored password is compared in encoded form: the Base64 of the typed
			 	// password with each '=' padding character turned into '@'. OnRegister and
			 	// UpdatePassword apply the same transform when they write a password.
			 	SqlCommand command = new SqlCommand(sql, conn);
			
			 	conn.Open();
			 	// With CloseConnection, closing the reader also closes conn. The success branch
			 	// and the failure branch therefore release the connection through reader.Close.
			 	SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
			 	// A row comes back only when both the name and the encoded password match. Its
			 	// columns are read by position in the SELECT list: Usertype, Firstname, Lastname,
			 	// Email, Secretword, Info.
			 	if(reader.Read()) {
			 		// This is a valid user
                     string sUsertype = reader.GetString(0);
                     string sFirstName = reader.GetString(1);
                     string sLastName = reader.GetString(2);
                     string sEmail = reader.GetString(3);
                     string sSecretWord = reader.GetString(4);
                     string sInfo = reader.GetString(5);

					reader.Close();

                    bool bUserAlreadyExists = false;
                    bool bTooManyUsers = false;
                    // The capacity check, the duplicate check and the Add all happen under one
                    // lock, so two logins of the same name on different connections cannot both
                    // pass. Only the outcome is decided inside the lock; the replies are sent
                    // after it is released.
                    lock(ELectureService.g_Service.m_Usernames) {
                        int nUsersConnected = ELectureService.g_Service.m_Usernames.Count;
                        // Example: with 10 names registered, a student is refused (10 > 9) but a
                        // lecturer is admitted (10 is not > 10). With 11 registered, everyone is
                        // refused.
                        if ((nUsersConnected > 9 && sUsertype != "L") || nUsersConnected > 10)
                        {
                            // Up to 10 users, plus one extra connection that only a lecturer may take
                            bTooManyUsers = true;
                        }
                        else if (ELectureService.g_Service.m_Usernames.Contains(sUserName))
                        {
                            // The same account may not be logged in twice. The second connection
                            // is refused but stays open, with no user name.
                            bUserAlreadyExists = true;
                        }
                        else
                        {
                            ELectureService.g_Service.m_Usernames.Add(sUserName, this);
                        }
                    }
                    if (bTooManyUsers)
                    {
                        // "Not Authorized Login exceed number of allowed user licenses"
                        byte[] arrbTC = m_NetworkProvider.ComposeNetworkMessage(MessageType.NotAuthorized, ((int)NotAuthorizedCauses.Usersexceeded).ToString());
                        m_NetworkProvider.SendMessage(arrbTC);
                    }
                    else
                    {
                        if (bUserAlreadyExists)
                        {
                            // Username already exists - reject client
                            byte[] arrbSC = m_NetworkProvider.ComposeNetworkMessage(MessageType.NotAuthorized, ((int)NotAuthorizedCauses.Usernameexists).ToString());
                            m_NetworkProvider.SendMessage(arrbSC);
                        }
                        else
                        {
                            // These fields are set only on the success path. A refused connection
                            // keeps m_UserName empty, and the gated handlers go on treating it as
                            // not logged in.
                            m_UserName = sUserName;
                            m_sFirstName = sFirstName;
                            m_sLastName = sLastName;
                            m_bLecturer = (sUsertype == "L");

                            // Undoes the storage transform ('@' back to '=', then Base64 decode)
                            // so the client receives the secret word as plain text.
                            sSecretWord = Base64StringConverter.FromBase64(sSecretWord.Replace('@', '='));

                            // Send users details - Usertype|::|First name|::|Last name|::|Email|::|Secret word|::|Info
                            string sUserDetails = sUsertype + Constants.MessageFieldsSeparatorString + sFirstName +
                                                  Constants.MessageFieldsSeparatorString + sLastName +
                                                  Constants.MessageFieldsSeparatorString + sEmail +
                                                  Constants.MessageFieldsSeparatorString + sSecretWord +
                                                  Constants.MessageFieldsSeparatorString + sInfo;
                            // The reply carries the user details in the field order shown above.
                            // SendUpcomingLectureInfo runs next and needs m_UserName and
                            // m_bLecturer, which are already set at this point.
                            byte[] arrbCO = m_NetworkProvider.ComposeNetworkMessage(MessageType.NotAuthorized, sUserDetails);
                            m_NetworkProvider.SendMessage(arrbCO);
                            // Now send details about the next residential lecture
                            SendUpcomingLectureInfo();
                        }
                    }
			 	}
			 	else {
			 		// Closing the reader also closes conn, because of CloseConnection.
			 		reader.Close();
			 		// Username / Passowrd incorrect - reject user
                    byte[] arrbC2 = m_NetworkProvider.ComposeNetworkMessage(MessageType.NotAuthorized, ((int)NotAuthorizedCauses.IncorrectUserorpassword).ToString());
			 		m_NetworkProvider.SendMessage(arrbC2);
			 	}
			 }
			 catch {
				// Any failure, from a short message to a database error, closes the connection
				// object and ends the client.
				conn.Close();
				Stop();
			 } 
        }

        //------------------------------------------------------------
        // User register
        //------------------------------------------------------------
        private void OnRegister(string sMessage)
        {
            try
            {
                // Example for register message content: "user" "password" "first name" "last name" "email" "secret word" "info"	
                string[] arr = sMessage.Split(Constants.MessageFieldsSeparator, StringSplitOptions.RemoveEmptyEntries);
                // Seven fields are expected. Because empty fields are dropped, an empty Info or
                // email lowers the count, arr[6] throws and the client is stopped. Text fields
                // have their quotes doubled, while the password and secret word are stored in
                // encoded form instead.
                string sSqlUserName = arr[0].Replace("'", "''");
                string sPassword = arr[1];
                string sFirstname = arr[2].Replace("'", "''");
                string sLastname = arr[3].Replace("'", "''");
                string sEmail = arr[4].Replace("'", "''");
                string sSecretWord = arr[5];
                string sInfo = arr[6].Replace("'", "''");

                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = ELectureService.g_Service.m_sConnString;

                // Check if username already exists
                string sql = "select count(*) from Users WHERE Username = N'" + sSqlUserName + "'";

                SqlCommand command = new SqlCommand(sql, conn);

                conn.Open();
                // count(*) yields an int, so the cast of ExecuteScalar's result holds. A nonzero
                // count means the name is taken: a RegisterResults message with the
                // LoginErrorCauses code is sent, and the connection stays open for another
                // attempt.
                int nCount = (int)command.ExecuteScalar();
                if (nCount != 0)
                {
                    // Username exists
                    conn.Close();

                    byte[] arrbC2 = m_NetworkProvider.ComposeNetworkMessage(MessageType.RegisterResults, ((int)LoginErrorCauses.Usernameexists).ToString());
                    m_NetworkProvider.SendMessage(arrbC2);
                }
                else
                {
                    // Register the user
                    sql = "INSERT INTO Users (Username, Password, Firstname, Lastname, Email, Secretword, Info, Usertype) " +
                          "VALUES (N'" + sSqlUserName + "', N'" + Base64StringConverter.ToBase64(sPassword).Replace('=', '@') + "', N'" + sFirstname + "', N'" + sLastname + "', N'" + sEmail +
                          "', N'" + Base64StringConverter.ToBase64(sSecretWord).Replace('=', '@') + "', N'" + sInfo + "', N'S')";

                    // New accounts are always created as students (Usertype 'S'). The password and
                    // secret word go through the same Base64 and '=' to '@' transform that OnLogin
                    // and OnForgotPassword use when comparing.
                    SqlCommand command2 = new SqlCommand(sql, conn);

                    int nRowsChanged = command2.ExecuteNonQuery();
                    // An insert that reports anything other than one row counts as a failure and
                    // ends the client without a reply.
                    if (nRowsChanged != 1)
                    {
                        conn.Close();
                        Stop();
                        return;
                    }
                    conn.Close();
                    // Everything OK - send reply to client
                    byte[] arrbC2 = m_NetworkProvider.ComposeNetworkMessage(MessageType.RegisterResults, "OK");
                    m_NetworkProvider.SendMessage(arrbC2);
                }
            }
            catch
            {
                Stop();
            }
        }

        //------------------------------------------------------------
        // Assistance to forgotten passwords - return password
        //------------------------------------------------------------
        private void OnForgotPassword(string sMessage)
        {
            try
            {
                // Example for forgot password message content: "user" "secret word"		
                string[] arr = sMessage.Split(Constants.MessageFieldsSeparator, StringSplitOptions.RemoveEmptyEntries);
                // Two fields are expected: the user name and the secret word. The secret word is
                // matched in encoded form, the same way the password is at login.
                string sSqlUserName = arr[0].Replace("'", "''");
                string sSecretWord = arr[1];

                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = ELectureService.g_Service.m_sConnString;

                // Look up user in the data base
                string sql = "SELECT Password from Users WHERE Username = N'" + sSqlUserName +
                             "' and Secretword = N'" + Base64StringConverter.ToBase64(sSecretWord).Replace('=', '@') + "'";

                SqlCommand command = new SqlCommand(sql, conn);

                conn.Open();
                // Closing the reader in either branch also closes conn.
                SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                if (reader.Read())
                {
                    // This is a valid user
                    string sPassword = reader.GetString(0);

                    reader.Close();

                    // The stored password is decoded back to plain text and sent after "OK" and
                    // the field separator.
                    sPassword = Base64StringConverter.FromBase64(sPassword.Replace('@', '='));

                    string sMes = "OK" + Constants.MessageFieldsSeparatorString + sPassword;
                    byte[] arrbSO = m_NetworkProvider.ComposeNetworkMessage(MessageType.SendPassword, sMes);
                    m_NetworkProvider.SendMessage(arrbSO);
                }
                else
                {
                    reader.Close();
                    // Username / SecretWord incorrect - message to client
                    byte[] arrbSF = m_NetworkProvider.ComposeNetworkMessage(MessageType.SendPassword, ((int)LoginErrorCauses.Usernameincorrect).ToString());
                    m_NetworkProvider.SendMessage(arrbSF);
                }
            }
            catch
            {
                Stop();
            }
        }

        //------------------------------------------------------------
        // Update profile
        // Composition:
        // UpdatePassword: OldPassword|::|NewPassword
        // UpdateInfo    : FirstName|::|LastName|::|Email|::|SecretWord|::|"about me"
        //------------------------------------------------------------
        private void OnUpdateProfile(string sMessage)
        {
            try
            {
                // Only a logged-in user may change a profile. Both updates target the row named by
                // m_UserName, never a name taken from the message.
                if (m_UserName == "")
                {
                    Stop();
                    return;
                }

                string[] arr = sMessage.Split(Constants.MessageFieldsSeparator, StringSplitOptions.RemoveEmptyEntries);

                // The field count selects the operation. Because empty fields are dropped, an info
                // update with an empty email arrives with four entries and ends the client instead
                // of clearing the field.
                if (arr.Length == 2)
                {
                    UpdatePassword(arr);
                }
                else
                {
                    if (arr.Length == 5)
                    {
                        UpdateInfo(arr);
                    }
                    else
                    {
                        Stop();
                    }
                }
            }
            catch
            {
                Stop();
            }
        }

        /// <summary>
        /// Checks the old password against the stored encoded value before writing the new one,
        /// using one opened connection for both commands. A wrong old password gets a
        /// NotAuthorizedCauses code in UpdateProfileResults and leaves the row unchanged; success
        /// gets "OK".
        /// </summary>
        private void UpdatePassword(string[] arr)
        {
            try
            {
                string sOldPassword = arr[0];
                string sNewPassword = arr[1];

                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = ELectureService.g_Service.m_sConnString;

                string sSqlUserName = m_UserName.Replace("'", "''");

                // Check that the old password is correct
                string sql = "select count(*) from users WHERE Username = N'" + sSqlUserName
                    + "' and Password = N'" + Base64StringConverter.ToBase64(sOldPassword).Replace('=', '@') + "'";

                SqlCommand command = new SqlCommand(sql, conn);

                conn.Open();
                int nCount = (int)command.ExecuteScalar();
                if (nCount == 0)
                {
                    // Incorrect old password
                    conn.Close();
                    byte[] arrbSC = m_NetworkProvider.ComposeNetworkMessage(MessageType.UpdateProfileResults, ((int)NotAuthorizedCauses.Incorrectpassword).ToString());
                    m_NetworkProvider.SendMessage(arrbSC);
                }
                else
                {
                    // Update password
                    sql = "Update Users SET Password = N'" + Base64StringConverter.ToBase64(sNewPassword).Replace('=', '@') + "' WHERE Username = N'" + sSqlUserName + "'";

                    SqlCommand command2 = new SqlCommand(sql, conn);

                    int nRowsChanged = command2.ExecuteNonQuery();
                    // Exactly one row is expected for the logged-in name. Any other count ends the
                    // client before a reply is sent.
                    if (nRowsChanged != 1)
                    {
                        conn.Close();
                        Stop();
                        return;
                    }
                    conn.Close();
                    byte[] arrbCM = m_NetworkProvider.ComposeNetworkMessage(MessageType.UpdateProfileResults, "OK");
                    m_NetworkProvider.SendMessage(arrbCM);
                }
            }
            catch
            {
                Stop();
            }
        }

        /// <summary>
        /// Overwrites all five profile columns of the logged-in user at once, so the client must
        /// also send the current values of fields it does not change. For a lecturer, the new full
        /// name is copied into every Lectures row they own.
        /// </summary>
        private void UpdateInfo(string[] arr)
        {
            try
            {
                string sFirstname = arr[0].Replace("'", "''");
                string sLastname = arr[1].Replace("'", "''");
                string sEmail = arr[2].Replace("'", "''");
                string sSecretWord = arr[3];
                string sInfo = arr[4].Replace("'", "''");

                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = ELectureService.g_Service.m_sConnString;

                string sSqlUserName = m_UserName.Replace("'", "''");

                // Update all user info
                string sql = "Update Users SET Firstname = N'" + sFirstname + "', Lastname = N'" + sLastname + "', Email = N'" + sEmail +
                             "', Secretword = N'" + Base64StringConverter.ToBase64(sSecretWord).Replace('=', '@') +
                             "', Info = N'" + sInfo + "' WHERE Username = N'" + sSqlUserName + "'";

                SqlCommand command = new SqlCommand(sql, conn);

                conn.Open();
                int nRowsChanged = command.ExecuteNonQuery();
                // Zero rows means no Users row has this name. The client is then stopped before
                // any reply, and the lecture names are left as they were.
                if (nRowsChanged != 1)
                {
                    conn.Close();
                    Stop();
                    return;
                }
                if (m_bLecturer)
                {
                    // Update user's full name in lectures as well
                    string sFullName = sFirstname + " " + sLastname;
                    // The full name is built from parts whose quotes are already doubled, so it
                    // goes into the literal directly. The statement runs on the connection that is
                    // still open from the first update.
                    sql = "Update Lectures SET Lecturerfullname = N'" + sFullName + "' WHERE Lecturer = N'" + sSqlUserName + "'";

                    SqlCommand command2 = new SqlCommand(sql, conn);

                    // A lecturer may have no lecture or several.
                    command2.ExecuteNonQuery();
                }

                conn.Close();

                byte[] arrbCD = m_NetworkProvider.ComposeNetworkMessage(MessageType.UpdateProfileResults, "OK");
                m_NetworkProvider.SendMessage(arrbCD);
            }
            catch
            {
                Stop();
            }
        }

		//------------------------------------------------------------
		// User subscribing to a lecture
		//------------------------------------------------------------
        private void OnSubscribeToLecture(string sMessage)
        {
			try {
                if (m_UserName == "")
                {
                    Stop();
                    return;
                }

				SqlConnection conn = new SqlConnection();
				conn.ConnectionString = ELectureService.g_Service.m_sConnString;
	
				// Check if user is already subscribed to this lecture
				string sUserName = m_UserName.Replace("'","''");
				// The lecture id comes straight from the message and is passed as a parameter,
				// while the user name is escaped into the SQL text.
				string sql = "select count(*) from LectureParticipants WHERE Username = N'" + sUserName + "' AND Lectureid = @Lectureid";

				SqlCommand command = new SqlCommand(sql, conn);
				command.Parameters.AddWithValue("@Lectureid", sMessage);

				conn.Open();
				int nCount = (int)command.ExecuteScalar();
				// A repeated subscription skips the insert. The client still receives "OK" with
				// the lecture id, followed by a fresh lecture list.
				if(nCount == 0) {
                    // User not already subscribed - add "subscribe to lecture" entry to data base
                    sql = "INSERT INTO LectureParticipants (Username, Lectureid) VALUES (N'" + sUserName + "', @Lectureid)";

                    SqlCommand command2 = new SqlCommand(sql, conn);
                    command2.Parameters.AddWithValue("@Lectureid", sMessage);

                    int nRowsChanged = command2.ExecuteNonQuery();
                    // An insert that does not report exactly one row ends the client before any
                    // reply.
                    if (nRowsChanged != 1)
                    {
                        conn.Close();
                        Stop();
                        return;
                    }
                }
                conn.Close();
		
				// Send results back to user
                string sResults = "OK" + Constants.MessageFieldsSeparatorString + sMessage;
                byte[] arrbM = m_NetworkProvider.ComposeNetworkMessage(MessageType.SubscribeResults, sResults);
				m_NetworkProvider.SendMessage(arrbM);
                // Send the updated list of lectures to the user
                SendUpcomingLectureInfo();
			}
			catch {
				Stop();
			}
		}

		//------------------------------------------------------------
		// User unsubscribing to a lecture
		//------------------------------------------------------------
        private void OnUnsubscribeLecture(string sMessage)
        {
			try {
                if (m_UserName == "")
                {
                    Stop();
                    return;
                }

				SqlConnection conn = new SqlConnection();
				conn.ConnectionString = ELectureService.g_Service.m_sConnString;
	
                // Remove "subscribe to lecture" entry from data base
                string sUserName = m_UserName.Replace("'", "''");
                // Removes only this user's row for the given lecture; the lecture id is bound as a
                // parameter.
                string sql = "Delete From LectureParticipants WHERE Username = N'" + sUserName + "' AND Lectureid = @Lectureid";

				SqlCommand command = new SqlCommand(sql, conn);
				command.Parameters.AddWithValue("@Lectureid", sMessage);

				conn.Open();
                // The number of deleted rows is not checked, so unsubscribing from a lecture the
                // user was not subscribed to still answers "OK" with the lecture id.
                command.ExecuteNonQuery();
				conn.Close();

				// Send results back to user
                string sResults = "OK" + Constants.MessageFieldsSeparatorString + sMessage;
                byte[] arrbM = m_NetworkProvider.ComposeNetworkMessage(MessageType.UnsubscribeResults, sResults);
				m_NetworkProvider.SendMessage(arrbM);
			}
			catch {
				Stop();
			}
		}

        //------------------------------------------------------------
        // Send "upcoming lecture" info to the user - Lecture ID|::|Lecture name|::|Lecture time|::|Next start|::|Lecture is running|::|Subscription status|::|Maximum students
        //------------------------------------------------------------
        public void SendUpcomingLectureInfo() {
            // Called after login, after subscribing, after leaving or ending a lecture, and from
            // broadcasts to idle users. It rebuilds the whole list from the database each time, so
            // every call reflects the current Running flags.
            try {
                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = ELectureService.g_Service.m_sConnString;

                // Select all lectures this lecturer should lecture
                string sUserName = m_UserName.Replace("'", "''");

                string sql = "";
                // A lecturer gets the lectures they own; a student gets those joined through their
                // LectureParticipants rows. Both queries use SELECT *, and Lectures is the first
                // table in the join, so the ordinals read below refer to Lectures columns in table
                // order.
                if (m_bLecturer)
                {
                    sql = "SELECT * from Lectures WHERE Lecturer = N'" + sUserName + "'";
                }
                else
                {
                    // A student gets only subscribed lectures
                    sql = "SELECT * from Lectures INNER JOIN LectureParticipants ON Lectures.Lectureid = LectureParticipants.Lectureid WHERE LectureParticipants.Username = N'" + sUserName + "'";
                }

                SqlCommand command = new SqlCommand(sql, conn);

                conn.Open();
                SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                string sNL = "";
                // Each row becomes one record of seven fields, each followed by the separator, so
                // records concatenate with no extra delimiter. Fields are read by ordinal: 0 id, 1
                // name, 3 lecture time, 5 maximum students, 10 first start, 11 frequency, 13
                // running flag.
                while (reader.Read())
                {
                    // This is an upcoming lecture
                    string sLectureID = reader.GetInt32(0).ToString();
                    string sLectureName = reader.GetString(1);
                    string sLectureTime = reader.GetString(3);
                    string sConfMaxStudents = reader.GetInt32(5).ToString();
                    string sIsLectureRunning = reader.GetInt32(13).ToString();
                    DateTime dtLec = reader.GetDateTime(10);
                    string sLecStart = dtLec.ToString();
                    int nFreq = reader.GetInt32(11);
                    // For a repeating lecture, the start that is sent is the next occurrence,
                    // computed by FindNextLectureTime from the frequency and the first start. A
                    // one-off lecture keeps its stored start.
                    if (nFreq != (int)FrequencyType.Norepeat)
                    {
                        dtLec = ELectureService.g_Service.FindNextLectureTime(nFreq, dtLec);
                        sLecStart = dtLec.ToString();
                    }
                    // Example: a start of 09:00 seen at 09:45 gives -0.75 hours and is listed.
                    // Seen at 10:30 it gives -1.5 and is dropped, unless the running flag is "1".
                    TimeSpan ts = dtLec - DateTime.Now;
                    // Every record built in this loop carries the literal "Subscribed". Lectures
                    // the student has not subscribed to come from the prepared string appended
                    // below.
                    if (sIsLectureRunning == "1" ||
                        ts.TotalHours >= -1)
                    {
                        // Pass the lecture only if it did not expire over one hour ago or it's now taking place
                        sNL += sLectureID + Constants.MessageFieldsSeparatorString + sLectureName +
                            Constants.MessageFieldsSeparatorString + sLectureTime +
                            Constants.MessageFieldsSeparatorString + sLecStart +
                            Constants.MessageFieldsSeparatorString + sIsLectureRunning + Constants.MessageFieldsSeparatorString + "Subscribed" +
                            Constants.MessageFieldsSeparatorString + sConfMaxStudents + Constants.MessageFieldsSeparatorString;
                    }
                }
                // Closing the reader also closes the connection, because of CloseConnection.
                reader.Close();
                // Adding all lectures that are not subscribed yet to the list of subscribeable lectures
                // If user is a lecture - no need to subscribe to her own lectures
                if (!m_bLecturer)
                {
                    // The service's subscribable-lectures string is read under the lock on
                    // m_Lectures. It is appended after the student's own records without any
                    // change.
                    string sSL = "";
                    lock (ELectureService.g_Service.m_Lectures)
                    {
                        sSL = ELectureService.g_Service.m_sSubscribableLectures;
                    }
                    sNL += sSL;
                }

                // Send the result message to the user
                // "NOLEC" - no lecture available
                if (sNL == "")
                {
                    // An empty list is sent as "NOLEC", so the LectureInformation body is never
                    // empty.
                    sNL = "NOLEC";
                }
                byte[] arrbSB = m_NetworkProvider.ComposeNetworkMessage(MessageType.LectureInformation, sNL);
                m_NetworkProvider.SendMessage(arrbSB);
            }
            catch
            {
                Stop();
            }
        }

		//------------------------------------------------------------
		// Send lecture information - ID, name, first and last name, description, feeds description , unicast/multicast flag, media server port
		//------------------------------------------------------------		
        private void SendLectureInfo(int nQuestionsAlreadyAsked)
        {
			// Receives the number of questions this user already asked in the current live lecture
			// (0 for the lecturer). Does nothing if the user is not in a lecture.
			try {
				if(m_Lecture == null) {
					return;
				}
				
				// Example: with a limit of 3 and 5 questions already asked, 3 - 5 = -2 is raised
				// to 0. A limit of -1 means unlimited and is sent as -1 whatever the count.
				int nQuestionsRemaining = m_Lecture.m_MaxStudentquestions - nQuestionsAlreadyAsked;
				if(nQuestionsRemaining < 0) {
					nQuestionsRemaining = 0;
				}
				// If -1, all questions are allowed
				if(m_Lecture.m_MaxStudentquestions == -1) {
					nQuestionsRemaining = -1;
				}
				// Field order: lecture id, name, lecturer's first and last name, feeds
				// description, unicast flag, media server port, this connection's GUID, start
				// time, remaining questions and feed sizes.
				string sNL = m_Lecture.m_nLectureID + Constants.MessageFieldsSeparatorString + m_Lecture.m_LectureName +
                    Constants.MessageFieldsSeparatorString + m_Lecture.m_Lecturer.m_sFirstName +
                    Constants.MessageFieldsSeparatorString + m_Lecture.m_Lecturer.m_sLastName + Constants.MessageFieldsSeparatorString + m_Lecture.m_FeedsDescription +
                    Constants.MessageFieldsSeparatorString + m_Lecture.m_bUnicastFeeds +
                    Constants.MessageFieldsSeparatorString + ELectureService.g_Service.m_sMediaServerPort + Constants.MessageFieldsSeparatorString + m_UserGuid +
                    Constants.MessageFieldsSeparatorString +  m_Lecture.m_LectureStartTime + Constants.MessageFieldsSeparatorString + nQuestionsRemaining +
                    Constants.MessageFieldsSeparatorString + m_Lecture.m_FeedsSizes;
                byte[] arrbS = m_NetworkProvider.ComposeNetworkMessage(MessageType.LectureInfo, sNL);
                m_NetworkProvider.SendMessage(arrbS);
			}
			catch {
				Stop();
			} 
		}

		//------------------------------------------------------------
		// User attending a lecture _ = Lecture ID
		//------------------------------------------------------------
        private void OnAttendLecture(string sMessage)
        {
			// The connection is created outside the try so the catch can close it after a failure
			// past Open.
			SqlConnection conn = new SqlConnection();
			try {
                // Lecturers, users who have not logged in and users already in a lecture are
                // ignored, with no reply and without closing the connection.
                if (m_bLecturer || m_UserName == "" || m_Lecture != null)
                {
                    return;
                }

				// A non-numeric id makes Convert throw, and the catch stops the client.
				int nLecID = Convert.ToInt32(sMessage);

				// Find ELecture instance with this ID - make sure it's running
				ELecture lec = null;
				// Only lectures in m_Lectures, that is started and not yet ended, can be attended.
				// An unknown id returns with no reply.
				lock(ELectureService.g_Service.m_Lectures) {
					if(ELectureService.g_Service.m_Lectures.Contains(nLecID)) {
						lec = (ELecture)ELectureService.g_Service.m_Lectures[nLecID];
					}
				}

				if (lec == null)
                {
                    return;
                }

                // IF THE LECTURER RUNS OUT OF LICENSE CONNECTIONS (NUMBER OF STUDENTS IN A LECTURE), REJECT THE STUDENT
                // We don't check this for lecturers for they cannot be rejected.
                if (lec.m_MaxStudents != -1 && lec.m_LectureStudents.Count >= lec.m_MaxStudents)
                {
                    // Example: with m_MaxStudents 30 and 30 students present, the 31st is refused
                    // with a NotAuthorizedCauses code in AttendResults. A limit of -1 disables the
                    // check.
                    byte[] arrbS = m_NetworkProvider.ComposeNetworkMessage(MessageType.AttendResults, ((int)NotAuthorizedCauses.LectureOtherformat).ToString());
                    m_NetworkProvider.SendMessage(arrbS);
                    return;
                }
               
				// "User entering for the first time?" 
				// the late entry limit is relevant only when the user did not take part in the lecture before
				bool bIsFirstEntry = true;
				int nQuestionsAskedCount = 0;

				conn.ConnectionString = ELectureService.g_Service.m_sConnString;
	
				// Look up user's previous events for this lecture
				string sUserName = m_UserName.Replace("'","''");
				// Events are looked up by live lecture id, so earlier runs of the same lecture do
				// not count. Any row at all marks a re-entry, and only StudentQuestion rows count
				// toward the question limit.
				string sql = "SELECT * from LectureEvents WHERE Username = N'" + sUserName + "' AND Livelectureid = N'" + lec.m_LiveLectureID + "'";
			
				SqlCommand command = new SqlCommand(sql, conn);

				conn.Open();
				SqlDataReader reader = command.ExecuteReader();
				while(reader.Read()) {
					// The user already took part in this lecture - count the questions she already asked
					bIsFirstEntry = false;
					string sEventType = reader.GetString(3);
					if(sEventType == LectureEvents.StudentQuestion.ToString()) {
						nQuestionsAskedCount++;
					}
				}
				reader.Close();

				// Example: with m_MaxLateMinutes 15, a lecture started at 10:00 and a first entry
				// at 10:20 give 20 > 15, so the student is refused. A student who already has an
				// event in this run may return at any time, and -1 disables the limit.
				if(bIsFirstEntry && lec.m_MaxLateMinutes != -1) {
					TimeSpan tsSpan = DateTime.Now - lec.m_LectureStartTime;
					if(tsSpan.TotalMinutes > lec.m_MaxLateMinutes){
						conn.Close();
                        byte[] arrbS2 = m_NetworkProvider.ComposeNetworkMessage(MessageType.AttendResults, ((int)NotAuthorizedCauses.LectureTooLate).ToString());
						m_NetworkProvider.SendMessage(arrbS2);
						return;
					}
				}

				// Add "attend lecture" entry to data base
				sql = "INSERT INTO LectureEvents (Lectureid, Livelectureid, Username, Eventtype, Eventtime) "
					+ "VALUES (" + sMessage + ", N'" + lec.m_LiveLectureID + "', N'" + sUserName + "', N'" + LectureEvents.AttendLecture.ToString() + "', '"
					+ DateTime.Now.ToString("s") + "')";
			
				// The attend event is written before any in-memory state changes, so a failed
				// insert stops the client while it is still outside the lecture. The time uses the
				// sortable "s" format.
				SqlCommand command2 = new SqlCommand(sql, conn);

				int nRowsChanged = command2.ExecuteNonQuery();
				if(nRowsChanged != 1) {
					conn.Close();
					Stop();
					return;
				}
				conn.Close();

				// From here on the user belongs to the lecture. It leaves m_Users, so lecture-list
				// broadcasts skip it, and it joins m_LectureStudents, so question and answer
				// broadcasts reach it.
				m_Lecture = lec;

				// Remove user from list of active users while she's attending a lecture
				lock(ELectureService.g_Service.m_Users) {
					if(ELectureService.g_Service.m_Users.Contains(m_UserGuid)) {
						ELectureService.g_Service.m_Users.Remove(m_UserGuid);
					}
				}

				// Add client to list of clients in lecture
				lock(m_Lecture.m_LectureStudents) {
					m_Lecture.m_LectureStudents.Add(m_UserGuid, this);
				}

				// The first media library registers the session with the client address. If
				// creating or calling it throws, the second library registers the session by GUID
				// and name only.
				try {
					UMEDIASERVERLib.ExternalSession session = new UMEDIASERVERLib.ExternalSessionClass();
					session.AddSessionWithIP(m_UserGuid, m_UserName,m_sClientIP);
				}
				catch {
					UEXTERNALSESSIONLib.ExternalSession session = new UEXTERNALSESSIONLib.ExternalSessionClass();
					session.AddSession(m_UserGuid, m_UserName);
				} 
					
				// Send results back to user
				// Login OK | NOK - with different reasons, e.g. could not find this lecture or it already ended
				byte[] arrbIR = m_NetworkProvider.ComposeNetworkMessage(MessageType.AttendResults, "OK");
				// "OK" is sent before the lecture details, so the client receives AttendResults
				// first.
				m_NetworkProvider.SendMessage(arrbIR);

				// Passing the counted questions lets SendLectureInfo send how many remain for this
				// run.
				SendLectureInfo(nQuestionsAskedCount);
			}
			catch {
				// Any failure closes the connection object and ends the client.
				conn.Close();
				Stop();
			}
		}

		//------------------------------------------------------------
		// User leaving lecture
		//------------------------------------------------------------
		public void OnLeaveLecture(bool bUserClose)
        {
			// Only students leave through this method. When bUserClose is true the user is not put
			// back into m_Users and nothing is sent; when it is false the client gets LeaveResults
			// and a fresh lecture list.
			try {
                if (m_bLecturer || m_UserName == "" || m_Lecture == null)
                {
                    return;
                }

				SqlConnection conn = new SqlConnection();
				conn.ConnectionString = ELectureService.g_Service.m_sConnString;
	
				// Add "leave lecture" entry to data base
				string sUserName = m_UserName.Replace("'","''");
				// The leave event is recorded first. A failed insert ends the client before any
				// in-memory change.
				string sql = "INSERT INTO LectureEvents (Lectureid, Livelectureid, Username, Eventtype, Eventtime) "
					+ "VALUES (" + m_Lecture.m_nLectureID + ", N'" + m_Lecture.m_LiveLectureID + "', N'" + sUserName + "', N'"
					+ LectureEvents.LeaveLecture.ToString() + "', '" + DateTime.Now.ToString("s") + "')";
			
				SqlCommand command = new SqlCommand(sql, conn);

				conn.Open();
				int nRowsChanged = command.ExecuteNonQuery();
				if(nRowsChanged != 1) {
					conn.Close();
					Stop();
					return;
				}
				conn.Close();

				// Remove user from list of lecture students
				try {
					// OnEndLecture calls this method while its thread already holds this lock.
					// Monitor locks are re-entrant, so the call does not block, and this removal
					// is what lets OnEndLecture's loop move on.
					lock(m_Lecture.m_LectureStudents) {
						if(m_Lecture.m_LectureStudents.Contains(m_UserGuid)) {
							m_Lecture.m_LectureStudents.Remove(m_UserGuid);
						}
					}
				}
				catch{}
                
				// Remove lecture pointer
				m_Lecture = null;

				// Remove user session from stream-packager 
				try {
					// Uses the same two-library fallback as when the session was added.
					UMEDIASERVERLib.ExternalSession session = new UMEDIASERVERLib.ExternalSessionClass();
					session.RemoveSession(m_UserGuid);
				}
				catch {
					UEXTERNALSESSIONLib.ExternalSession session = new UEXTERNALSESSIONLib.ExternalSessionClass();
					session.RemoveSession(m_UserGuid);
				} 
					
				// Add user to list of active users
				if(!bUserClose) {
					// Back in m_Users, the user receives lecture-list broadcasts again. The
					// Contains check avoids the exception Hashtable.Add throws on a duplicate key.
					lock(ELectureService.g_Service.m_Users) {
						if(ELectureService.g_Service.m_Users.Contains(m_UserGuid) == false) {
							ELectureService.g_Service.m_Users.Add(m_UserGuid, this);
						}
					}

					// "Leave lecture OK"
					byte[] arrbL = m_NetworkProvider.ComposeNetworkMessage(MessageType.LeaveResults, "OK");
					m_NetworkProvider.SendMessage(arrbL);
				
					// Send lecture information to student
					SendUpcomingLectureInfo();
				}
			}
			catch {
				Stop();
			}
		}

		//------------------------------------------------------------
		// Starting a lecture - Lecture ID
		//------------------------------------------------------------
        private void OnStartLecture(string sMessage)
        {
			try {
                // A non-lecturer asking to start a lecture is disconnected. A lecturer who is
                // already giving a lecture is ignored.
                if (!m_bLecturer)
                {
                    Stop();
                    return;
                }
                // A lecturer gives one lecture at a time
                if (m_Lecture != null)
                {
                    return;
                }

				// Non-numeric text makes Convert throw, which stops the client.
				int nLecID = Convert.ToInt32(sMessage);

				// Create new lecture object with unique live lecture ID
                Guid gLiveLectureID = Guid.NewGuid();
                // The live lecture id is new for each run. Events from separate runs of the same
                // lecture id therefore stay apart in LectureEvents, and late-entry and question
                // counts start fresh.
                string sLiveLectureID = gLiveLectureID.ToString();
                DateTime dtNow = DateTime.Now;
				ELecture lec = new ELecture();
				lec.m_Lecturer = this;
				lec.m_LectureStartTime = dtNow;
				lec.m_LiveLectureID = sLiveLectureID;
	            lec.m_nLectureID = nLecID;

				SqlConnection conn = new SqlConnection();
				conn.ConnectionString = ELectureService.g_Service.m_sConnString;
	
				// Fill in additional data from data base - lecture name, maximum number of attending students,
                // maximum number of questions each student can ask, maximum late minutes, unicast/multicast, archiving
				string sUserName = m_UserName.Replace("'","''");
				// The row must belong to this lecturer; if none matches, the client is stopped.
				// Columns are read by SELECT * ordinal: 1 name, 4 feeds description, 6 maximum
				// students, 7 maximum questions per student, 8 maximum late minutes, 9 unicast, 12
				// archive. Integer flags become bool, and any nonzero value is true.
				string sql = "SELECT * from Lectures WHERE Lecturer = N'" + sUserName + "' AND Lectureid = " + sMessage;

				SqlCommand command = new SqlCommand(sql, conn);

				conn.Open();
				SqlDataReader reader = command.ExecuteReader();
				if(reader.Read()) {
					// Add lecture to list of lectures
                    lec.m_LectureName = reader.GetString(1);
					lec.m_MaxStudents = reader.GetInt32(6);
					lec.m_MaxStudentquestions = reader.GetInt32(7);
					lec.m_MaxLateMinutes = reader.GetInt32(8);
					lec.m_bUnicastFeeds = Convert.ToBoolean(reader.GetInt32(9));
 					lec.m_bArchiveFeeds = Convert.ToBoolean(reader.GetInt32(12));
					string sFeedsDescription = reader.GetString(4);
					lec.FeedsDescription(sFeedsDescription);					

					reader.Close();
				}
				else {
					reader.Close();
					conn.Close();
					Stop();
					return;
				}

				// Run the lecture
				sql = "Update Lectures SET Running = 1 WHERE Lecturer = N'" + sUserName + "' AND Lectureid = " + sMessage;
			
				SqlCommand command2 = new SqlCommand(sql, conn);

				int nRowsChanged = command2.ExecuteNonQuery();
				// Marking the row as running must change exactly one row. Otherwise the client is
				// stopped and nothing is registered in memory.
				if(nRowsChanged != 1) {
					conn.Close();
					Stop();
					return;
				}

				// Add "start lecture" entry to data base
                string sFirstname = m_sFirstName.Replace("'", "''");
                string sLastname = m_sLastName.Replace("'", "''");
                // The start event content is the lecture name and the lecturer's full name joined
                // by the field separator, each with its quotes doubled.
                string sLecturerName = lec.m_LectureName.Replace("'", "''") + Constants.MessageFieldsSeparatorString + sFirstname + " " + sLastname;

				sql = "INSERT INTO LectureEvents (Lectureid, Livelectureid, Username, Eventtype, Eventcontent, Eventtime) "
					+ "VALUES (" + sMessage + ", N'" + sLiveLectureID + "', N'" + sUserName + "', N'" + LectureEvents.StartLecture.ToString() + "', N'" + sLecturerName + "', '"
                    + DateTime.Now.ToString("s") + "')";
			
				SqlCommand command3 = new SqlCommand(sql, conn);

				nRowsChanged = command3.ExecuteNonQuery();
				if(nRowsChanged != 1) {
					conn.Close();
					Stop();
					return;
				}
				conn.Close();

				// The in-memory registration below happens only after all three database steps
				// have succeeded.
				m_Lecture = lec;

				// Remove user from list of active users because she's attending a lecture
				lock(ELectureService.g_Service.m_Users) {
					if(ELectureService.g_Service.m_Users.Contains(m_UserGuid)) {
						ELectureService.g_Service.m_Users.Remove(m_UserGuid);
					}
				}

				// Hashtable.Add throws if a lecture with this id is already registered, and the
				// catch then stops this client.
				lock(ELectureService.g_Service.m_Lectures) {
					ELectureService.g_Service.m_Lectures.Add(m_Lecture.m_nLectureID, m_Lecture);
				}

				try {
					UMEDIASERVERLib.ExternalSession session = new UMEDIASERVERLib.ExternalSessionClass();
					session.AddSessionWithIP(m_UserGuid, m_UserName, m_sClientIP);
				}
				catch {
					UEXTERNALSESSIONLib.ExternalSession session = new UEXTERNALSESSIONLib.ExternalSessionClass();
					session.AddSession(m_UserGuid, m_UserName);
				} 

				try {
                    // Archiving starts only when it is enabled and there are feeds. Each
                    // space-separated alias in the description gets its own manual recording on
                    // the local machine, and any failure is ignored so the lecture still starts.
                    if (m_Lecture.m_bArchiveFeeds && m_Lecture.m_FeedsDescription != "No Feeds")
                    {
                        UArchivalControlClass arch = new UArchivalControlClass();

                        // break the Feeds description into its parts
                        char[] arrSeparator = new char[1] { ' ' };
                        string[] arrFeedDescription = m_Lecture.m_FeedsDescription.Split(arrSeparator, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string sAlias in arrFeedDescription)
                        {
                            arch.ManualStart("127.0.0.1", sAlias, 1, 0);
                        }
                    }
				}
				catch {}
				
				// Start lecture OK
                byte[] arrbS = m_NetworkProvider.ComposeNetworkMessage(MessageType.LectureStarted, "OK");
				// The lecturer receives LectureStarted first, then the lecture details with zero
				// questions asked.
				m_NetworkProvider.SendMessage(arrbS);

				// Send lecture information to lecturer
				SendLectureInfo(0);

				// Every idle, logged-in user gets a fresh list, so the new running flag shows up.
				// m_Users stays locked while each list is built and sent.
				lock(ELectureService.g_Service.m_Users) {
                    foreach (ELectureUser user in ELectureService.g_Service.m_Users.Values)
                    {
						if(user.m_UserName != "") {
							user.SendUpcomingLectureInfo();
						}
					}
				}
			}
			catch {
				Stop();
			}
		}	

		//------------------------------------------------------------
		// End of lecture - cleanup related to the lecture
		//------------------------------------------------------------
		public void OnEndLecture(bool bUserClose)
        {
			try {
                // Non-lecturers and lecturers with no running lecture are disconnected.
                if (!m_bLecturer || m_Lecture == null)
                {
                    Stop();
                    return;
                }

                m_Lecture.Stop();

				SqlConnection conn = new SqlConnection();
				conn.ConnectionString = ELectureService.g_Service.m_sConnString;
	
				// Stop the lecture
				string sUserName = m_UserName.Replace("'","''");
				// Clearing Running must change exactly one row. Otherwise the client is stopped
				// before any other cleanup.
				string sql = "Update Lectures SET Running = 0 WHERE Lecturer = N'" + sUserName + "' AND Lectureid = " + m_Lecture.m_nLectureID.ToString();
			
				SqlCommand command = new SqlCommand(sql, conn);

				conn.Open();
				int nRowsChanged = command.ExecuteNonQuery();
				if(nRowsChanged != 1) {
					conn.Close();
					Stop();
					return;
				}

				// Archived files
				string sArchivedFiles = "";
				// For each archived alias, the manual recording is stopped and the files created
				// under its folder between the lecture start and now are collected, each path
				// followed by the separator. Any failure is ignored, and whatever was collected is
				// kept.
				try {
                    if (m_Lecture.m_bArchiveFeeds && m_Lecture.m_FeedsDescription != "No Feeds")
                    {
                        UArchivalControlClass arch = new UArchivalControlClass();

                        // break the Feeds description into its parts
                        char[] arrSeparator = new char[1] { ' ' };
                        string[] arrFeedDescription = m_Lecture.m_FeedsDescription.Split(arrSeparator, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string sAlias in arrFeedDescription)
                        {
                            arch.ManualStop("127.0.0.1", sAlias);
                            // Get the archived files from the disk for this feed
                            List<string> list = FindArchivedFiles(sAlias, m_Lecture.m_LectureStartTime, DateTime.Now);
                            // Concatenate them to the eventcontent column in DB
                            foreach (string sArch in list)
                            {
                                sArchivedFiles += sArch + Constants.MessageFieldsSeparatorString;
                            }
                        }
					}
				}
				catch {}

                // Compose the end of lecture string with statistics (peak num, total emotions, archive list)
                string sArchivedFilesCompressed = sArchivedFiles.Replace("'", "''");
                // Example: a peak of 12 students, an emotion count of 40 and two archived files
                // give 12, separator, 40, separator, file1, separator, file2, separator. Quotes in
                // the file paths are doubled before the string goes into the insert.
                string sEndLectureContent = m_Lecture.m_PeakStudentsNumber.ToString() + Constants.MessageFieldsSeparatorString +
                                            m_Lecture.m_EmotionCount.ToString() + Constants.MessageFieldsSeparatorString +
                                            sArchivedFilesCompressed;

				// Add "end lecture" entry to data base
                sql = "INSERT INTO LectureEvents (Lectureid, Livelectureid, Username, Eventtype, Eventcontent, Eventtime) "
					+ "VALUES (" + m_Lecture.m_nLectureID.ToString() + ", N'" + m_Lecture.m_LiveLectureID + "', N'" + sUserName + "', N'" + LectureEvents.EndLecture.ToString() + "', N'" + sEndLectureContent +
					"', '" + DateTime.Now.ToString("s") + "')";
			
				SqlCommand command2 = new SqlCommand(sql, conn);

				nRowsChanged = command2.ExecuteNonQuery();
				if(nRowsChanged != 1) {
					conn.Close();
					Stop();
					return;
				}
				conn.Close();

				// Remove lecture from list of lectures
				lock(ELectureService.g_Service.m_Lectures) {
					// Once the lecture is gone from m_Lectures, OnAttendLecture can no longer find
					// it, so no student joins during the rest of the cleanup.
					if(ELectureService.g_Service.m_Lectures.Contains(m_Lecture.m_nLectureID)) {
						ELectureService.g_Service.m_Lectures.Remove(m_Lecture.m_nLectureID);
					}
				}

                // Idle users are notified before the students are released. Each student then
                // receives its own list through OnLeaveLecture(false).
                lock (ELectureService.g_Service.m_Users)
                {
                    foreach (ELectureUser user in ELectureService.g_Service.m_Users.Values)
                    {
                        if (user.m_UserName != "")
                        {
                            user.SendUpcomingLectureInfo();
                        }
                    }
                }

				// End all students sessions
				lock(m_Lecture.m_LectureStudents) {
					// Each pass takes the first student the enumerator yields and calls
					// OnLeaveLecture, which removes that student from this same table under the
					// re-entered lock. A fresh enumerator is taken each pass because the table has
					// changed, and the loop ends when the table is empty.
					while(m_Lecture.m_LectureStudents.Count > 0) {
						IEnumerator en = m_Lecture.m_LectureStudents.Values.GetEnumerator();
						en.MoveNext();
						ELectureUser student = (ELectureUser)en.Current;
						student.OnLeaveLecture(false);
					}
				}

				// Remove session from stream packager
				try {
					// Uses the same two-library fallback as when the session was added.
					UMEDIASERVERLib.ExternalSession session = new UMEDIASERVERLib.ExternalSessionClass();
					session.RemoveSession(m_UserGuid);
				}
				catch {
					UEXTERNALSESSIONLib.ExternalSession session = new UEXTERNALSESSIONLib.ExternalSessionClass();
					session.RemoveSession(m_UserGuid);
				} 

				// Lecture finished - remove association between ELecture and lecturer
				m_Lecture = null;

				// Add user to list of active users
				if(!bUserClose) {
					// The lecturer goes back into m_Users only when the end was requested by the
					// client; then EndLectureResults and a fresh list follow.
					lock(ELectureService.g_Service.m_Users) {
						if(ELectureService.g_Service.m_Users.Contains(m_UserGuid) == false) {
							ELectureService.g_Service.m_Users.Add(m_UserGuid, this);
						}
					}

					byte[] arrbS = m_NetworkProvider.ComposeNetworkMessage(MessageType.EndLectureResults, "OK");
					m_NetworkProvider.SendMessage(arrbS);
					// Send lecture information to lecturer
					SendUpcomingLectureInfo();
				}
			}
			catch {
				Stop();
			}
		}

        // Searches the archival folder for the files created along the duration of a lecture for a certain alias
        List<string> FindArchivedFiles(string sAlias, DateTime StartTime, DateTime EndTime)
        {
            List<string> list = new List<string>();
            try
            {
                string sdir = ELectureService.g_Service.m_sArchivalRootFolder +
                              @"\127.0.0.1\" +
                              sAlias;

                RecursiveFileSearch(sdir, list, StartTime, EndTime);
            }
            catch
            {
            }
            return list;
        }

        /// <summary>
        /// Walks every subfolder below sRootDir, depth first, and adds files whose creation time
        /// lies between StartTime and EndTime, both ends included. Files directly in sRootDir are
        /// not checked, only files in its subfolders at any depth. Exceptions are not caught here,
        /// so one unreadable folder ends the whole walk.
        /// </summary>
        private void RecursiveFileSearch(string sRootDir, List<string> list, DateTime StartTime, DateTime EndTime)
        {
            string[] subDirs = Directory.GetDirectories(sRootDir);
            foreach (string sDir in subDirs)
            {
                string[] files = Directory.GetFiles(sDir);
                foreach (string sFile in files)
                {
                    FileInfo fi = new FileInfo(sFile);
                    if (fi.CreationTime >= StartTime &&
                        fi.CreationTime <= EndTime)
                    {
                        list.Add(sFile);
                    }
                }
                // recursive call to this func
                RecursiveFileSearch(sDir, list, StartTime, EndTime);
            }
        }

		//------------------------------------------------------------
		// Student's question
		//------------------------------------------------------------
        private void OnQuestion(string sMessage)
        {
			try {
                // Lecturers and students may both ask; anyone not in a lecture is ignored.
                if (m_Lecture == null)
                {
                    return;
                }

				SqlConnection conn = new SqlConnection();
				conn.ConnectionString = ELectureService.g_Service.m_sConnString;
	
				string sUserName = m_UserName.Replace("'","''");

                // Add log to data base
                // To make Eventcontent readable add question in plain format to the eventcontent with "Q" + nID
                int nID = Interlocked.Increment(ref m_Lecture.m_nCurrentQuestionID) - 1;
				// The lecture's counter is shared by every connection in the lecture.
				// Interlocked.Increment returns the new value, so subtracting one gives the value
				// before the increment: a counter at 4 gives question Q4 and is left at 5.
				string sQuestion = sMessage.Replace("'","''");
				string sEventcontent = "Q" + nID.ToString() + " " + sQuestion;
                // The event type records who asked. OnAttendLecture counts only StudentQuestion
                // rows when it computes the questions a returning student has left.
                string sType = (m_bLecturer) ? LectureEvents.LecturerQuestion.ToString() : LectureEvents.StudentQuestion.ToString();
				string sql = "INSERT INTO LectureEvents (Lectureid, Livelectureid, Username, Eventtype, Eventcontent, Eventtime) "
					+ "VALUES (" + m_Lecture.m_nLectureID.ToString() + ", N'" + m_Lecture.m_LiveLectureID + "', N'" + sUserName + "', N'" + sType + "', N'"
                                 + sEventcontent + "', '" + DateTime.Now.ToString("s") + "')";
			
				SqlCommand command = new SqlCommand(sql, conn);

				conn.Open();
				int nRowsChanged = command.ExecuteNonQuery();
				if(nRowsChanged != 1) {
					conn.Close();
					Stop();
					return;
				}
				conn.Close();

				// Broadcast fields: role, user name, "Q" + id, and the original text without
				// doubled quotes. The message goes to the lecturer and to every student in the
				// lecture, including the asker when the asker is a student.
				string sMes = (m_bLecturer) ? "Lecturer" : "Student";
                sMes += Constants.MessageFieldsSeparatorString + m_UserName + Constants.MessageFieldsSeparatorString + "Q" + nID.ToString() + Constants.MessageFieldsSeparatorString + sMessage;
                byte[] arrbQU = m_NetworkProvider.ComposeNetworkMessage(MessageType.QuestionResults, sMes);
				
                // Send the message to the lecturer
				m_Lecture.m_Lecturer.m_NetworkProvider.SendMessage(arrbQU);

				// Send the message to all the users subscribed to this lecture
				lock(m_Lecture.m_LectureStudents) {
                    // The same byte array goes to each student, under the lock so the set of
                    // recipients cannot change during the loop.
                    foreach (ELectureUser user in m_Lecture.m_LectureStudents.Values)
                    {
                        user.m_NetworkProvider.SendMessage(arrbQU);
                    }
				}
			}
			catch {
				Stop();
			}
		}
		
		//------------------------------------------------------------
		// Lecturer's answer
		//------------------------------------------------------------
        private void OnAnswer(string sMessage)
        {
			try {
                // Expects the question id and the answer text. Fewer than two non-empty fields
                // makes the index throw, and the client is stopped.
                if (m_Lecture == null)
                {
                    return;
                }

				// Split into ID and question text
                string[] arr = sMessage.Split(Constants.MessageFieldsSeparator, StringSplitOptions.RemoveEmptyEntries);
                string sReferencedQuestionID = arr[0];
                string sAnswer = arr[1];

				SqlConnection conn = new SqlConnection();
				conn.ConnectionString = ELectureService.g_Service.m_sConnString;
	
				// Add log to data base
				// To make Eventcontent readable add question in plain format to the eventcontent
				string sUserName = m_UserName.Replace("'","''");
                // The stored content tags the answer with "Q" + id, the same tag as the question
                // row it refers to, while the broadcast tags it "A" + id. The content is bound as
                // a parameter, so its quotes are not doubled.
                string sEventcontent = "Q" + sReferencedQuestionID + " " + sAnswer;
                // Either role may answer, and the event type records which one did.
                string sType = m_bLecturer ? LectureEvents.LecturerAnswer.ToString() : LectureEvents.StudentAnswer.ToString();
				string sql = "INSERT INTO LectureEvents (Lectureid, Livelectureid, Username, Eventtype, Eventcontent, Eventtime) "
					+ "VALUES (" + m_Lecture.m_nLectureID.ToString() + ", N'" + m_Lecture.m_LiveLectureID + "', N'" + sUserName + "', N'" + sType + "', @Eventcontent" +
					", '" + DateTime.Now.ToString("s") + "')";
			
				SqlCommand command = new SqlCommand(sql, conn);
				command.Parameters.AddWithValue("@Eventcontent", sEventcontent);

				conn.Open();
				int nRowsChanged = command.ExecuteNonQuery();
				if(nRowsChanged != 1) {
					conn.Close();
					Stop();
					return;
				}
				conn.Close();

				string sWho = (m_bLecturer) ? "Lecturer" : "Student";
                sWho += Constants.MessageFieldsSeparatorString + m_UserName + Constants.MessageFieldsSeparatorString + "A" + sReferencedQuestionID + Constants.MessageFieldsSeparatorString + sAnswer;
                byte[] arrbA = m_NetworkProvider.ComposeNetworkMessage(MessageType.AnswerResults, sWho);

                // Send the message to the lecturer
                m_Lecture.m_Lecturer.m_NetworkProvider.SendMessage(arrbA);

                // Send the message to all the users subscribed to this lecture
				lock(m_Lecture.m_LectureStudents) {
                    foreach (ELectureUser user in m_Lecture.m_LectureStudents.Values)
                    {
                        user.m_NetworkProvider.SendMessage(arrbA);
                    }
				}
			}
			catch {
				Stop();
			}
		}

        //------------------------------------------------------------
        // Student's emotion
        // Decodes its strength (dependent upon number of students/2, etc) and accumulates its value
        //------------------------------------------------------------
        private void OnPostEmotion(string sMessage)
        {
            try
            {
                // Only students in a lecture post emotions; other senders are ignored without a
                // reply.
                if (m_bLecturer || m_Lecture == null)
                {
                    return;
                }

                // Determine strength of emotion
                // Less than 5 users 5
                // Under 10 ... - 4
                // under 20 ... - 3
                // else - 2
                int nStrength = 5;
                // The strength follows the current number of students: up to 5 gives 5, 6 to 10
                // gives 4, 11 to 20 gives 3, and more than 20 gives 2.
                int nUsersInLec = m_Lecture.m_LectureStudents.Count;
                if (nUsersInLec > 5 && nUsersInLec <= 10)
                {
                    nStrength = 4;
                }
                if (nUsersInLec > 10 && nUsersInLec <= 20)
                {
                    nStrength = 3;
                }
                if (nUsersInLec > 20)
                {
                    nStrength = 2;
                }

                // Decoding message
                EmotionType emotion = (EmotionType)Convert.ToInt32(sMessage);
                // Students post from their own connections' threads
                lock (m_Lecture)
                {
                    // Example: a count of 98 with 8 students and Happy adds 4 to give 102, which
                    // is clamped to 100. Boring from 3 with strength 4 gives -1, which is clamped
                    // to 0. Other emotion values leave the count unchanged but still pass through
                    // the clamp.
                    int nTotalEmotion = m_Lecture.m_EmotionCount;
                    if (emotion == EmotionType.Happy)
                    {
                        nTotalEmotion += nStrength;
                    }
                    else
                    {
                        if (emotion == EmotionType.Boring)
                        {
                            nTotalEmotion -= nStrength;
                        }
                    }
                    // Upper and lower limitation at 0 and 100
                    if (nTotalEmotion < 0)
                    {
                        nTotalEmotion = 0;
                    }
                    if (nTotalEmotion > 100)
                    {
                        nTotalEmotion = 100;
                    }
                    m_Lecture.m_EmotionCount = nTotalEmotion;
                }
            }
            catch
            {
                Stop();
            }
        }

        //------------------------------------------------------------
        // Notification processing
        //------------------------------------------------------------
        // Notifications come from the administration only: it connects from the server's machine and does not log in
        private bool FromAdministration()
        {
            // A loopback connection that has not logged in counts as the administration. Once it
            // logs in it is an ordinary user, and notifications from it end its connection.
            return m_bLocalClient && m_UserName == "";
        }

        // The lecture data has changed - refresh statistics on server, refresh general tree for connected clients
        private void OnNotifyLectureChanged()
        {
            // Rebuilds the service's subscribable-lectures string first, so the lists pushed next
            // include it. Errors are swallowed without stopping the administration connection,
            // unlike in the client handlers.
            try
            {
                if (!FromAdministration())
                {
                    Stop();
                    return;
                }

                ELectureService.g_Service.GetSubscribeableLectures();
                lock (ELectureService.g_Service.m_Users)
                {
                    foreach (ELectureUser user in ELectureService.g_Service.m_Users.Values)
                    {
                        if (user.m_UserName != "")
                        {
                            user.SendUpcomingLectureInfo();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void OnNotifyUserDeleted(string sMessage)
        {
            try
            {
                // The message is the user name of the deleted account. The lookup only reads
                // m_Usernames, and Stop is called on the found connection after the lock has been
                // released.
                if (!FromAdministration())
                {
                    Stop();
                    return;
                }

                ELectureUser user = null;
                lock (ELectureService.g_Service.m_Usernames)
                {
                    if (ELectureService.g_Service.m_Usernames.Contains(sMessage))
                    {
                        user = (ELectureUser)ELectureService.g_Service.m_Usernames[sMessage];
                    }
                }
                if (user != null)
                {
                    user.Stop();
                }
            }
            catch
            {
            }
        }

        private void OnNotifyUserSubscrChanged(string sMessage)
        {
            try
            {
                // If the named user is in a lecture, their connection is closed. Otherwise only
                // their lecture list is resent, with the changed subscriptions.
                if (!FromAdministration())
                {
                    Stop();
                    return;
                }

                ELectureUser user = null;
                lock (ELectureService.g_Service.m_Usernames)
                {
                    if (ELectureService.g_Service.m_Usernames.Contains(sMessage))
                    {
                        user = (ELectureUser)ELectureService.g_Service.m_Usernames[sMessage];
                    }
                }
                if (user != null)
                {
                    if (user.m_Lecture != null)
                    {
                        user.Stop();
                    }
                    else
                    {
                        user.SendUpcomingLectureInfo();
                    }
                }
            }
            catch
            {
            }
        }

		//------------------------------------------------------------
		// Stop the user - either it closed the connection or something went wrong
		//------------------------------------------------------------
		public void Stop() {
			// Only the first call does any work. It hands this object to the service's RemoveUser
			// and then closes the socket. Exceptions are swallowed because Stop is the last step
			// of the failure paths.
			try {
				if(!m_bStopped) {
					m_bStopped = true;
					// Close session
					ELectureService.g_Service.RemoveUser(this);

					// Close the network connection
					m_NetworkProvider.Stop();
				}
			}
			catch {}
		}

	}
}
