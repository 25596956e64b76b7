// Stand-in for SQL Server's client (System.Data.SqlClient), which cannot be had on this machine:
// the members the server and the administration call, handing every statement unchanged to the
// local MariaDB through MySqlConnector. MariaDB's settings (ELectureServer/db/electure.cnf)
// make backslashes plain characters and table names case-insensitive, as SQL Server has them.
using System;
using System.Data;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public class SqlConnection
    {
        internal MySqlConnection m_Connection = new MySqlConnection();
        private string m_sConnectionString;

        /// <summary>
        /// The SQL Server connection string. A server on this machine ("localhost\SQLEXPRESS",
        /// ".", "(local)") is the local MariaDB's socket, and integrated security logs in as the
        /// process's own user through MariaDB's unix_socket authentication.
        /// </summary>
        public string ConnectionString
        {
            get { return m_sConnectionString; }
            set
            {
                m_sConnectionString = value;
                MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder();
                foreach (string sPart in value.Split(';'))
                {
                    // A part without '=' is skipped here, and so are keywords the switch does not
                    // list, while SqlConnection throws ArgumentException for a malformed string or
                    // an unsupported keyword.
                    int nEquals = sPart.IndexOf('=');
                    if (nEquals < 0)
                    {
                        continue;
                    }
                    string sValue = sPart.Substring(nEquals + 1).Trim();
                    switch (sPart.Substring(0, nEquals).Trim().ToLowerInvariant())
                    {
                        case "database":
                        case "initial catalog":
                            builder.Database = sValue;
                            break;
                        case "server":
                        case "data source":
                            string sHost = sValue.Split('\\')[0];
                            if (sHost == "localhost" || sHost == "." || sHost == "(local)")
                            {
                                builder.Server = "/run/mysqld/mysqld.sock";
                                builder.ConnectionProtocol = MySqlConnectionProtocol.UnixSocket;
                            }
                            else
                            {
                                builder.Server = sHost;
                            }
                            break;
                        // Any value, even false, logs in as the process's user in this stub, while
                        // SqlConnection with Integrated Security=false uses the User ID and
                        // Password given.
                        case "integrated security":
                            builder.UserID = Environment.UserName;
                            break;
                        case "user id":
                        case "uid":
                            builder.UserID = sValue;
                            break;
                        case "password":
                        case "pwd":
                            builder.Password = sValue;
                            break;
                        case "connect timeout":
                        case "connection timeout":
                            builder.ConnectionTimeout = Convert.ToUInt32(sValue);
                            break;
                    }
                }
                m_Connection.ConnectionString = builder.ConnectionString;
            }
        }

        public void Open()
        {
            try
            {
                m_Connection.Open();
            }
            catch (MySqlException e)
            {
                throw new SqlException(e);
            }
        }

        public void Close()
        {
            m_Connection.Close();
        }
    }

    public class SqlCommand
    {
        private MySqlCommand m_Command;

        public SqlCommand(string sCommandText, SqlConnection connection)
        {
            m_Command = new MySqlCommand(sCommandText, connection.m_Connection);
        }

        /// <summary>
        /// The collection and its parameters are MySqlConnector's types here, not
        /// SqlParameterCollection and SqlParameter.
        /// </summary>
        public MySqlParameterCollection Parameters
        {
            get { return m_Command.Parameters; }
        }

        public int ExecuteNonQuery()
        {
            try
            {
                return m_Command.ExecuteNonQuery();
            }
            catch (MySqlException e)
            {
                throw new SqlException(e);
            }
        }

        /// <summary>
        /// As SQL Server gives it: count(*), a bigint in MariaDB, comes back as int.
        /// </summary>
        public object ExecuteScalar()
        {
            try
            {
                object value = m_Command.ExecuteScalar();
                // Every bigint that fits in int comes back as int in this stub, not only count(*),
                // while SqlClient returns long for a bigint column.
                if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
                {
                    return (int)(long)value;
                }
                return value;
            }
            catch (MySqlException e)
            {
                throw new SqlException(e);
            }
        }

        public SqlDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        /// <summary>
        /// With CommandBehavior.CloseConnection, closing the reader closes the connection.
        /// </summary>
        public SqlDataReader ExecuteReader(CommandBehavior behavior)
        {
            try
            {
                return new SqlDataReader(m_Command.ExecuteReader(behavior));
            }
            catch (MySqlException e)
            {
                throw new SqlException(e);
            }
        }
    }

    public class SqlDataReader
    {
        private MySqlDataReader m_Reader;

        internal SqlDataReader(MySqlDataReader reader)
        {
            m_Reader = reader;
        }

        public bool Read()
        {
            try
            {
                return m_Reader.Read();
            }
            catch (MySqlException e)
            {
                throw new SqlException(e);
            }
        }

        public string GetString(int i)
        {
            return m_Reader.GetString(i);
        }

        public int GetInt32(int i)
        {
            return m_Reader.GetInt32(i);
        }

        public DateTime GetDateTime(int i)
        {
            return m_Reader.GetDateTime(i);
        }

        public bool IsDBNull(int i)
        {
            return m_Reader.IsDBNull(i);
        }

        public void Close()
        {
            m_Reader.Close();
        }
    }

    /// <summary>
    /// An error the database reported, with its message.
    /// </summary>
    public class SqlException : Exception
    {
        internal SqlException(Exception inner) : base(inner.Message, inner)
        {
        }
    }
}
