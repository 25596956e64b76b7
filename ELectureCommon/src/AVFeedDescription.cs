using System;
using System.Collections.Generic;
using System.Text;

namespace ELectureCommon
{
    /// <summary>
    /// One audio/video feed of a lecture, as the Feeds column of the Lectures table keeps it.
    /// </summary>
    public class AVFeedDescription
    {
        public string m_sLiveServerIPAddress = "";
        public int m_nSourceID;
        public string m_sMediaServerAlias = "";
        public string m_sDescription = "";

        /// <summary>
        /// Text kept for no feeds at all.
        /// </summary>
        public const string NoFeeds = "No Feeds";

        // One line per feed, its fields separated by tabs; a description keeps ';', '.', ' ' and
        // 'x' as they are.
        private const char FieldSeparator = '\t';
        private const char FeedSeparator = '\n';

        /// <summary>
        /// The text kept in the Lectures table for the feeds; "No Feeds" for null.
        /// </summary>
        public static string ToString(List<AVFeedDescription> feeds)
        {
            if (feeds == null)
            {
                return NoFeeds;
            }
            StringBuilder sb = new StringBuilder();
            foreach (AVFeedDescription feed in feeds)
            {
                sb.Append(feed.m_sLiveServerIPAddress).Append(FieldSeparator);
                sb.Append(feed.m_nSourceID).Append(FieldSeparator);
                sb.Append(feed.m_sMediaServerAlias).Append(FieldSeparator);
                sb.Append(feed.m_sDescription).Append(FeedSeparator);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The feeds of a text made by ToString; null for "No Feeds".
        /// </summary>
        public static List<AVFeedDescription> FromString(string sFeeds)
        {
            if (sFeeds == NoFeeds)
            {
                return null;
            }
            List<AVFeedDescription> feeds = new List<AVFeedDescription>();
            foreach (string sFeed in sFeeds.Split(new char[] { FeedSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] arr = sFeed.Split(new char[] { FieldSeparator }, 4);
                AVFeedDescription feed = new AVFeedDescription();
                feed.m_sLiveServerIPAddress = arr[0];
                feed.m_nSourceID = Convert.ToInt32(arr[1]);
                feed.m_sMediaServerAlias = arr[2];
                feed.m_sDescription = arr[3];
                feeds.Add(feed);
            }
            return feeds;
        }
    }
}
