/*
 * Holds the message ID, server, feed name and newsgroups parsed from an NNTP post; the constructor
 * sets each field once and read-only properties expose them unchanged.
 */
using System;

namespace NGNntpExtension
{
	public sealed class NntpPostInformation
	{
		private string m_guid;
		private string m_server;
		private string m_feedName;
		private string m_newsgroups;

		public NntpPostInformation(string guid, string server, string feedName, string newsgroups)
		{
			m_guid = guid;
			m_server = server;
			m_feedName = feedName;
			m_newsgroups = newsgroups;
		}

		public string Guid
		{
			get { return m_guid; }
		}
		public string Server
		{
			get { return m_server; }
		}
		public string FeedName
		{
			get { return m_feedName; }
		}
		public string Newsgroups
		{
			get { return m_newsgroups; }
		}
	}
}
