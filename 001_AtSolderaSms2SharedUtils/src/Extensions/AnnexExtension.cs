/*
 * Builds an XPath-like location string for an XElement from the 1-based positions of it and its
 * ancestors among same-named siblings.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;

namespace At.Soldera.Sms2.Shared.Utils.Extensions
{
	/// annex to class ExtensionsMethods, e.g. XElement
	public static class AnnexExtension
	{
		/// <summary>
		/// For &lt;r&gt;&lt;a/&gt;&lt;a&gt;&lt;b/&gt;&lt;/a&gt;&lt;/r&gt;, calling this on b gives
		/// "r/a[2]/b[1]" with includeRoot and "/a[2]/b[1]" without; an element without a parent
		/// gets index -1 and appears only as its bare local name, or not at all.
		/// </summary>
		public static string GetAbsoluteXPath(this XElement element, bool includeRoot)
		{
			if (element == null) throw new ArgumentNullException("element");

			Func<XElement, string> relativeXPath = e =>
				{
                    
                    int index = e.IndexPosition();
				    string currentPath = e.Name.LocalName;
                    if (includeRoot)
                    {
                        return index == -1? e.Name.LocalName : string.Format("/{0}[{1}]", e.Name.LocalName, index);
                    }
                    else
                    {
                        return index == -1 ? "" : string.Format("/{0}[{1}]", e.Name.LocalName, index);
                    }
				    
				};

			var ancestors = from e in element.Ancestors()
			                select relativeXPath(e);

			// Ancestors() runs from the parent upward, so the list is reversed to put the root
			// first.
			return string.Concat(ancestors.Reverse().ToArray()) +
			       relativeXPath(element);
		}

		public static int IndexPosition(this XElement element)
		{
			if (element == null) throw new ArgumentNullException("element");

			if (element.Parent == null)
			{
				return -1;
			}

			int i = 1;
			// Siblings are matched by full XName, including the namespace, while the path text
			// uses only the local name.
			foreach (XElement sibling in element.Parent.Elements(element.Name))
			{
				if (sibling == element)
				{
					return i;
				}

				i++;
			}

			throw new InvalidOperationException("element has been removed from its parent.");
		}
	}
}
