using System.Collections.Generic;

namespace WebBrowserApp
{
    /// <summary>
    /// One directory page of a .dr file: its URL, its page rank text, further URLs of the same
    /// directory and the mappings from the page's form fields to the site's data.
    /// </summary>
    public class CPageWithFields
    {
        #region Fields

        private string mURL = "";
        private string mPR = "";
        private List<string> mFurtherURLs = null;
        private CFieldMappings mFieldMappings = new CFieldMappings();

        #endregion

        #region Properties

        public string URL
        {
            get { return mURL; }
            set { mURL = value; }
        }

        public string PR
        {
            get { return mPR; }
            set { mPR = value; }
        }

        /// <summary>
        /// Null when the page names no further URLs.
        /// </summary>
        public List<string> FurtherURLs
        {
            get { return mFurtherURLs; }
            set { mFurtherURLs = value; }
        }

        public CFieldMappings FieldMappings
        {
            get { return mFieldMappings; }
            set { mFieldMappings = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads a "Page" element: URL, PR, FurtherURLs with URL children, and FieldMappings.
        /// </summary>
        public void ReadFromData(CSimpleXmlElement PageElement)
        {
            if (PageElement != null)
            {
                mURL = PageElement.GetElement("URL", "").Trim();
                mPR = PageElement.GetElement("PR", "").Trim();
                mFurtherURLs = null;
                CSimpleXmlElement FurtherURLsElement = PageElement.GetSimpleXmlElement("FurtherURLs");
                if (FurtherURLsElement != null)
                {
                    mFurtherURLs = new List<string>();
                    for (int i = FurtherURLsElement.NumberOfElements("URL"), j = 0; j < i; j++)
                    {
                        mFurtherURLs.Add(FurtherURLsElement.GetElement("URL", j).Trim());
                    }
                }
                mFieldMappings.ReadFromData(PageElement.GetSimpleXmlElement("FieldMappings"));
            }
        }

        #endregion
    }
}
