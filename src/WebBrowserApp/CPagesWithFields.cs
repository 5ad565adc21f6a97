/*
 * Turns a root element into an ordered list of CPageWithFields, one for each "Page" child element,
 * each reading its own URL, PR, further URLs and field mappings.
 */
using System.Collections.Generic;

namespace WebBrowserApp
{
    /// <summary>
    /// The directory pages of a .dr document: a root element holding one "Page" element a page.
    /// </summary>
    public class CPagesWithFields
    {
        private List<CPageWithFields> mPages = new List<CPageWithFields>();

        public List<CPageWithFields> Pages
        {
            get { return mPages; }
        }

        /// <summary>
        /// A null root or a null "Page" list adds nothing. The list is never cleared, so each call
        /// appends to pages read before.
        /// </summary>
        public void ReadFromData(CSimpleXmlElement PagesElement)
        {
            if (PagesElement != null)
            {
                List<CSimpleXmlElement> PageElements = PagesElement.GetSimpleXmlElements("Page");
                if (PageElements != null)
                {
                    foreach (CSimpleXmlElement PageElement in PageElements)
                    {
                        CPageWithFields Page = new CPageWithFields();
                        Page.ReadFromData(PageElement);
                        mPages.Add(Page);
                    }
                }
            }
        }
    }
}
