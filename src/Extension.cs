using System;
using NGExtension;
using Outlook;
using System.Web;
using System.Xml;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace NGNntpExtension
{
	public class Extension : INewsGatorExtension
	{
		#region NewsGator method calls

		public void BeginRetrieve()
		{
		}

		public object PreProcessItem(PostInfo postInfo, System.Xml.XmlNode originalItem, out bool createPost)
		{
			return this.ProcessTheItemBefore(postInfo, originalItem, out createPost);
		}

		public void PostProcessItem(object reference, object postItem, object appObj)
		{
			this.ProcessTheItemAfterwards(reference, postItem, appObj);
		}

		public void EndRetrieve()
		{
		}
		#endregion

		#region Workers

		private void ProcessTheItemAfterwards(object reference, object postItem, object appObj)
		{
			// A null reference from a non-NNTP post fails this test, so no property is written.
			if (reference is NntpPostInformation)
			{
				NntpPostInformation info = (NntpPostInformation)reference;
                
				//attach newsgroups as custom property
				string customData = "<data>";
				customData += "<eworldnntp>";
				// HtmlEncode escapes the angle brackets in IDs like <a@b>, so the fragment stays
				// well-formed XML.
				customData += "<messageid>" + HttpUtility.HtmlEncode(info.Guid) + "</messageid>";
				customData += "<server>" + HttpUtility.HtmlEncode(info.Server) + "</server>";
				customData += "<newsgroups>" + HttpUtility.HtmlEncode(info.Newsgroups) + "</newsgroups>";
				customData += "<feedname>" + HttpUtility.HtmlEncode(info.FeedName) + "</feedname>";
				customData += "</eworldnntp>";
				customData += "</data>";
				PostItem p = (PostItem)postItem;
				UserProperties up = p.UserProperties;
				UserProperty pcd = null;
				foreach(UserProperty prop in up)
				{
					if (prop.Name == "PostCustomData")
					{
						pcd = prop;
						break;
					}
				}

				if (pcd == null)
				{
					pcd = up.Add("PostCustomData", OlUserPropertyType.olText, true, 1);
					pcd.Value = "";
				}

				// Appending means each processing of the same item adds another <data> block.
				pcd.Value = string.Concat(pcd.Value, customData);
				Marshal.ReleaseComObject(pcd);
				Marshal.ReleaseComObject(up);
				p.Save();
			}
		}

		private object ProcessTheItemBefore(PostInfo postInfo, XmlNode originalItem, out bool createPost)
		{
			string guid = "",
					server = "",
					newsgroups = "",
					feedName = "";

			if (postInfo.PostLink.ToLower().StartsWith("nntp://") || postInfo.PostLink.ToLower().StartsWith("news://"))
			{
				//for nntp posts, we need to do a couple things.
				//set a flag
				//break the guid into server and message ID
				//and build a saveable state

				Regex guidPattern = new Regex(@"(?<type>nntp|news)://(?<server>.*)/(?<newsgroup>.*)/(?<messageId>.*)"
					,RegexOptions.Compiled | RegexOptions.IgnoreCase);

				Regex newsgroupPattern = new Regex(@"Newsgroups:\s?(?<newsgroups>.*)");

				feedName = postInfo.FeedName;

				Match m = guidPattern.Match(postInfo.PostLink);
				if (m.Success)
				{
					guid = m.Groups["messageId"].Value;
					server = m.Groups["server"].Value;
					// Strips one trailing character unless the ID is empty or ends in '>'.
					if (guid.Length > 0 && guid.Substring(guid.Length-1) != ">")
						guid = guid.Substring(0, guid.Length-1);
				}
				else
				{
					guid = "";
					server = "";
				}

				// The dot stops at a line break, so only the rest of the header line is taken; a
				// failed match yields an empty group value.
				m = newsgroupPattern.Match(originalItem.OuterXml);
				if (m.Groups.Count > 0)
				{
					newsgroups = m.Groups["newsgroups"].Value.Trim();
				}
				else
					newsgroups = "";

				createPost = true;
				return new NntpPostInformation(guid, server, feedName, newsgroups);
			}
			
			createPost = true;
			return null;

		}
		#endregion
	}
}
