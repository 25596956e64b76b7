/*
 * Plain data holders: LectureSettings carries one lecture's identity, schedule, feed list, running
 * flag and per-lecture limits and options with their defaults, and FeedType names four kinds of
 * feed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ELectureAdmin
{
    public class LectureSettings
    {
        public int m_nLectureID;
        public string m_sTitle;
        public string m_sLecturerName;
        public string m_sLecturerUserID;
        public DateTime m_LectureStartTime;
        public int m_nLectureDays;

        public List<ELectureCommon.AVFeedDescription> m_FeedsDescription;

        public bool m_bLectureRunning;

        public int m_nMaxStudents = -1;
        public int m_nMaxStudentQuestions = 10;
        public int m_nMaxLateMinutes = -1;
        public bool m_bUnicastFeeds = true;
        public bool m_bArchiveFeeds = true;
        public bool m_bSelfSubscription = true;
    }

    public enum FeedType { Static, Dynamic, Foreign , Import };
}
