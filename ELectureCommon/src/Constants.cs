namespace ELectureCommon
{
    /// <summary>
    /// Values shared by the server, the console and the administration.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Separates the fields of a message text, e.g. "user|::|password".
        /// </summary>
        public const string MessageFieldsSeparatorString = "|::|";
        /// <summary>
        /// The separator in the form String.Split takes.
        /// </summary>
        public static readonly string[] MessageFieldsSeparator = new string[] { MessageFieldsSeparatorString };
    }
}
