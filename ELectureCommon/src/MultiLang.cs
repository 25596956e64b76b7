using System;
using System.Collections.Generic;
using System.IO;

namespace ELectureCommon
{
    /// <summary>
    /// Translations of the windows' English texts, read from a UTF-8 text file:
    ///   # a comment
    ///   [Language name]
    ///   English text[TAB]translation
    /// </summary>
    public class MultiLang
    {
        private List<string> m_Languages = new List<string>();
        private Dictionary<string, Dictionary<string, string>> m_Texts = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Reads the languages of sFile; a missing or unreadable file gives none.
        /// </summary>
        public void Load(string sFile)
        {
            try
            {
                Dictionary<string, string> texts = null;
                foreach (string sLine in File.ReadAllLines(sFile))
                {
                    if (sLine.StartsWith("#") || sLine.Trim() == "")
                    {
                        continue;
                    }
                    if (sLine.StartsWith("[") && sLine.TrimEnd().EndsWith("]"))
                    {
                        string sLanguage = sLine.Trim().Trim('[', ']');
                        if (!m_Texts.TryGetValue(sLanguage, out texts))
                        {
                            texts = new Dictionary<string, string>();
                            m_Texts.Add(sLanguage, texts);
                            m_Languages.Add(sLanguage);
                        }
                        continue;
                    }
                    int nTab = sLine.IndexOf('\t');
                    if (texts != null && nTab > 0)
                    {
                        texts[sLine.Substring(0, nTab)] = sLine.Substring(nTab + 1);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The languages the file names besides English; null when there are none.
        /// </summary>
        public string[] GetAvailableLanguages()
        {
            if (m_Languages.Count == 0)
            {
                return null;
            }
            return m_Languages.ToArray();
        }

        /// <summary>
        /// The translation of sText into sLanguage, else sText as given.
        /// </summary>
        public string GetString(string sText, string sLanguage)
        {
            Dictionary<string, string> texts;
            string sTranslation;
            if (sLanguage != null && m_Texts.TryGetValue(sLanguage, out texts) && texts.TryGetValue(sText, out sTranslation))
            {
                return sTranslation;
            }
            return sText;
        }
    }
}
