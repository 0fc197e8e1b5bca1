/*
 * Checks the PostCustomData the extension leaves on a post. Each test hands PreProcessItem's
 * reference and the post to PostProcessItem, then reads what the post saved. Usenet links, with
 * news or nntp in any letter case, must yield the eworldnntp block. That block goes after any data
 * another extension already stored. A web link must give a null reference and no saved data.
 */
using System.Xml;
using NGExtension;
using Outlook;
using Xunit;

namespace NGNntpExtension.Tests
{
	public class ExtensionTests
	{
		/// <summary>
		/// This is the expected block. The message id and feed name come out XML-escaped, as
		/// &amp;lt;, &amp;gt; and &amp;amp;.
		/// </summary>
		private const string Block = "<data><eworldnntp><messageid>&lt;a1@example.com&gt;</messageid><server>news.example.com</server>"
			+ "<newsgroups>comp.lang.csharp</newsgroups><feedname>C# &amp; more</feedname></eworldnntp></data>";

		// Plays NewsGator: PreProcessItem's reference goes to PostProcessItem with the post.
		private static object Run(string link, PostItem post)
		{
			INewsGatorExtension extension = new Extension();
			XmlDocument item = new XmlDocument();
			item.LoadXml("<originalItem><item><description>Newsgroups: comp.lang.csharp\nFrom: a</description></item></originalItem>");
			PostInfo postInfo = new PostInfo { FeedName = "C# & more", PostLink = link };
			bool createPost;
			object reference = extension.PreProcessItem(postInfo, item.DocumentElement, out createPost);
			Assert.True(createPost);
			extension.PostProcessItem(reference, post, null);
			return reference;
		}

		[Fact]
		public void UsenetPostIsSavedWithItsData()
		{
			PostItem post = new PostItem();
			Run("nntp://news.example.com/comp.lang.csharp/<a1@example.com>", post);
			Assert.Equal(Block, post.Saved["PostCustomData"]);
		}

		[Fact]
		public void OtherExtensionsDataIsKept()
		{
			PostItem post = new PostItem();
			// This value stands for another extension's data, so the block must follow it rather
			// than replace it.
			post.UserProperties.Add("PostCustomData", OlUserPropertyType.olText, true, 1).Value = "<other/>";
			Run("news://news.example.com/comp.lang.csharp/<a1@example.com>", post);
			Assert.Equal("<other/>" + Block, post.Saved["PostCustomData"]);
		}

		[Fact]
		public void WebPostIsLeftUntouched()
		{
			PostItem post = new PostItem();
			Assert.Null(Run("http://www.example.com/a1", post));
			Assert.False(post.Saved.ContainsKey("PostCustomData"));
		}

		/// <summary>
		/// A link with only a server gives an empty server. A link with nothing after the group
		/// gives an empty message id.
		/// </summary>
		[Theory]
		[InlineData("NNTP://news.example.com/comp.lang.csharp/<a1@example.com>", "&lt;a1@example.com&gt;", "news.example.com")]
		[InlineData("news://news.example.com", "", "")]
		[InlineData("news://news.example.com/comp.lang.csharp/", "", "news.example.com")]
		public void LinkGivesMessageIdAndServer(string link, string messageId, string server)
		{
			PostItem post = new PostItem();
			Run(link, post);
			Assert.Contains("<messageid>" + messageId + "</messageid><server>" + server + "</server>", (string)post.Saved["PostCustomData"]);
		}
	}
}
