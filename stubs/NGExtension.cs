// Stand-in for NewsGator's extension interface, which the host hands in: only what the extension uses.
using System.Xml;

namespace NGExtension
{
	public interface INewsGatorExtension
	{
		void BeginRetrieve();
		object PreProcessItem(PostInfo postInfo, XmlNode originalItem, out bool createPost);
		void PostProcessItem(object reference, object postItem, object appObj);
		void EndRetrieve();
	}

	public class PostInfo
	{
		public string FeedName;
		public string PostLink;
	}
}
