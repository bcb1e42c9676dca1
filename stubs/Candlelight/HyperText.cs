// Stand-in for Candlelight: HyperText, a Text whose <a name="..."> links can be clicked.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Candlelight.UI
{
	public class HyperText : Text
	{
		public struct LinkInfo
		{
			public LinkInfo(string name) { Name = name; }
			public string Name { get; private set; }
		}

		[Serializable]
		public class HyperlinkEvent : UnityEvent<HyperText, LinkInfo> { }

		[UnityEngine.SerializeField] HyperlinkEvent m_ClickedLink = new HyperlinkEvent();
		public HyperlinkEvent ClickedLink { get { return m_ClickedLink; } }

		static readonly Regex linkPattern = new Regex("<a\\s+name\\s*=\\s*\"([^\"]*)\"[^>]*>[\\s\\S]*?</a>");

		public List<LinkInfo> GetLinks()
		{
			var links = new List<LinkInfo>();
			foreach (Match m in linkPattern.Matches(text ?? "")) links.Add(new LinkInfo(m.Groups[1].Value));
			return links;
		}

		// Host API: clicks the first link with this name; false when the text has none.
		public bool ClickLink(string name)
		{
			foreach (var link in GetLinks())
				if (link.Name == name)
				{
					ClickedLink.Invoke(this, link);
					return true;
				}
			return false;
		}
	}
}
