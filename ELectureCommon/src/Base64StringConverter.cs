using System;
using System.Text;

namespace ELectureCommon
{
    /// <summary>
    /// Passwords and secret words are kept in the database as Base64 of their UTF-8 text.
    /// </summary>
    public class Base64StringConverter
    {
        public static string ToBase64(string sText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(sText));
        }

        public static string FromBase64(string sBase64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(sBase64));
        }
    }
}
