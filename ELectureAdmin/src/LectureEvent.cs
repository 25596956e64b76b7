namespace ELectureAdmin
{
    /// <summary>
    /// One row of the LectureEvents table as the history shows it.
    /// </summary>
    public class LectureEvent
    {
        public string m_sUserName = "";
        public string m_sEventType = "";
        /// <summary>
        /// Stays empty when the row's Eventcontent is NULL.
        /// </summary>
        public string m_sEventDescription = "";
        public string m_sTime = "";
    }
}
