/*
 * Runs the extension over an RSS 2.0 file the way its host would. BeginRetrieve is called once,
 * then PreProcessItem for each item, with PostProcessItem on a new post only when createPost comes
 * back true, then EndRetrieve once. Each link prints with the PostCustomData its post saved, or a
 * note that none was saved.
 */
using System;
using System.Xml;
using NGExtension;
using Outlook;

namespace NGNntpExtension.Example
{
	// Plays NewsGator's part: one retrieval of the RSS 2.0 file named on the command line.
	public class Program
	{
		public static void Main(string[] args)
		{
			XmlDocument feed = new XmlDocument();
			feed.Load(args[0]);
			string feedName = feed.SelectSingleNode("/rss/channel/title").InnerText;
			INewsGatorExtension extension = new Extension();
			extension.BeginRetrieve();
			foreach (XmlNode item in feed.SelectNodes("/rss/channel/item"))
			{
				PostInfo postInfo = new PostInfo();
				postInfo.FeedName = feedName;
				postInfo.PostLink = item["link"].InnerText;
				// The item is wrapped in an originalItem element. A deep clone is appended so the
				// item itself stays in the feed.
				XmlElement originalItem = feed.CreateElement("originalItem");
				originalItem.AppendChild(item.CloneNode(true));
				bool createPost;
				object reference = extension.PreProcessItem(postInfo, originalItem, out createPost);
				object data = null;
				if (createPost)
				{
					PostItem post = new PostItem();
					extension.PostProcessItem(reference, post, null);
					post.Saved.TryGetValue("PostCustomData", out data);
				}
				Console.WriteLine(postInfo.PostLink + "\n  " + (data ?? "no PostCustomData"));
			}
			extension.EndRetrieve();
		}
	}
}
