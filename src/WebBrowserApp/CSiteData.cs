/*
 * Holds the text fields and lists that describe one site entry, and converts them to and from a
 * CSimpleXmlElement tree. AddToData writes a fixed sequence of named children under a parent,
 * wrapping each list in its own container element. ReadFromData looks the same names up again, so
 * the two methods must agree on every element name and nesting level. PathName is neither written
 * nor read by either method, so it does not survive a save and load.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WebBrowserApp
{
    public class CSiteData
    {
        private string mPathName = "";
        /// <summary>
        /// Holds directory strings, written as Directory children of a Submitted element. It is the
        /// only list typed as List&lt;string&gt; rather than ArrayList, so its entries are already
        /// strings when written.
        /// </summary>
        private List<string> mSubmittedDirectories = new List<string>();

        public string PathName
        {
            get { return mPathName; }
            set { mPathName = value; }
        }

        public List<string> SubmittedDirectories
        {
            get { return mSubmittedDirectories; }
            set { mSubmittedDirectories = value; }
        }
        /// <summary>
        /// Defaults to true for a new object. ReadFromData treats a missing UseDescriptionForMeta
        /// element as "0", so a loaded entry without that element becomes false.
        /// </summary>
        private bool mUseDescriptionForMeta = true;
        private ArrayList mTitles = new ArrayList();
        private string mURL = "";
        private ArrayList mDescriptions = new ArrayList();
        private string mName = "";
        private string mEmail = "";
        /// <summary>
        /// Each item is itself an ArrayList of strings forming one category set, not a single
        /// string. AddToData casts every item to ArrayList and every inner value to string.
        /// </summary>
        private ArrayList mCategories = new ArrayList();
        private string mReciprocal = "";
        private ArrayList mMetaDescriptions = new ArrayList();
        private string mKeywords = "";

        public bool UseDescriptionForMeta
        {
            get { return mUseDescriptionForMeta; }
            set { mUseDescriptionForMeta = value; }
        }

        public ArrayList Titles
        {
            get { return mTitles; }
            set { mTitles = value; }
        }

        public string URL
        {
            get { return mURL; }
            set { mURL = value; }
        }

        public ArrayList Descriptions
        {
            get { return mDescriptions; }
            set { mDescriptions = value; }
        }


        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public string Email
        {
            get { return mEmail; }
            set { mEmail = value; }
        }

        public ArrayList Categories
        {
            get { return mCategories; }
            set { mCategories = value; }
        }

        public string Reciprocal
        {
            get { return mReciprocal; }
            set { mReciprocal = value; }
        }

        public ArrayList MetaDescriptions
        {
            get { return mMetaDescriptions; }
            set { mMetaDescriptions = value; }
        }

        public string Keywords
        {
            get { return mKeywords; }
            set { mKeywords = value; }
        }

        /// <summary>
        /// Does nothing when ParentElement is null. If AddChildElement returns null for a
        /// container, only that list is skipped, and the scalar elements after it are still
        /// written.
        /// </summary>
        public void AddToData(CSimpleXmlElement ParentElement)
        {
            CSimpleXmlElement TitlesElement;

            if (ParentElement != null)
            {
                TitlesElement = ParentElement.AddChildElement("Titles");
                if (TitlesElement != null)
                {
                    // The foreach casts each item to string, so every entry in Titles, and
                    // likewise in Descriptions and MetaDescriptions, must be a string or the loop
                    // throws InvalidCastException.
                    foreach (string Title in mTitles)
                        TitlesElement.AddChildElement("Title", Title);
                }

                ParentElement.AddChildElement("URL", mURL);

                CSimpleXmlElement DescriptionsElement = ParentElement.AddChildElement("Descriptions");
                if (DescriptionsElement != null)
                {
                    foreach (string Description in mDescriptions)
                        DescriptionsElement.AddChildElement("Description", Description);
                }

                ParentElement.AddChildElement("Name", mName);
                ParentElement.AddChildElement("Email", mEmail);

                // The flag is stored as "1" or "0", and ReadFromData treats only an exact "1" as
                // true.
                ParentElement.AddChildElement("UseDescriptionForMeta", mUseDescriptionForMeta ? "1" : "0");
                CSimpleXmlElement CategorySetElement = ParentElement.AddChildElement("CategorySet");
                if (CategorySetElement != null)
                {
                    // The layout has two levels and uses the name Category at both. CategorySet
                    // holds one Category element per set, and each of those holds Category
                    // elements carrying the values. For example, sets {A, B} and {C} give two
                    // outer Category elements, the first holding inner Category values A and B and
                    // the second holding C.
                    foreach (ArrayList Category in mCategories)
                    {
                        CSimpleXmlElement CategoryElement = CategorySetElement.AddChildElement("Category");
                        if (CategoryElement != null)
                        {
                            foreach (string Element in Category)
                                CategoryElement.AddChildElement("Category", Element);
                        }
                    }
                }
                ParentElement.AddChildElement("Reciprocal", mReciprocal);

                CSimpleXmlElement MetaDescriptionsElement = ParentElement.AddChildElement("MetaDescriptions");
                if (MetaDescriptionsElement != null)
                {
                    foreach (string MetaDescription in mMetaDescriptions)
                        MetaDescriptionsElement.AddChildElement("MetaDescription", MetaDescription);
                }
                ParentElement.AddChildElement("Keywords", mKeywords);
                CSimpleXmlElement SubmittedElement = ParentElement.AddChildElement("Submitted");
                if (SubmittedElement != null)
                {
                    foreach (string Directory in mSubmittedDirectories)
                        SubmittedElement.AddChildElement("Directory", Directory);
                }
            }
        }

        /// <summary>
        /// Fills the fields from elements in the layout AddToData writes. Does nothing when
        /// ParentElement is null. A missing scalar element becomes "". Every list is emptied first,
        /// so a missing container leaves its list empty.
        /// </summary>
        public void ReadFromData(CSimpleXmlElement ParentElement)
        {
            if (ParentElement != null)
            {
                mTitles.Clear();
                mDescriptions.Clear();
                mCategories.Clear();
                mMetaDescriptions.Clear();
                mSubmittedDirectories.Clear();
                CSimpleXmlElement TitlesElement = ParentElement.GetSimpleXmlElement("Titles");
                if (TitlesElement != null)
                {
                    // Values are trimmed, so whitespace around each title in the file is dropped.
                    for (int Count = TitlesElement.NumberOfElements("Title"), j = 0; j < Count; j++)
                    {
                        String Title = TitlesElement.GetElement("Title", j).Trim();
                        mTitles.Add(Title);
                    }
                }
                mURL = ParentElement.GetElement("URL", "");
                CSimpleXmlElement DescriptionsElement = ParentElement.GetSimpleXmlElement("Descriptions");
                if (DescriptionsElement != null)
                {
                    for (int Count = DescriptionsElement.NumberOfElements("Description"), j = 0; j < Count; j++)
                    {
                        String Description = DescriptionsElement.GetElement("Description", j).Trim();
                        mDescriptions.Add(Description);
                    }
                }
                mName = ParentElement.GetElement("Name", "");
                mEmail = ParentElement.GetElement("Email", "");
                // The "0" default means a missing element gives false, overriding the field's true
                // default. Any text other than exactly "1", such as "true" or " 1", also gives
                // false.
                string UseDescriptionForMeta = ParentElement.GetElement("UseDescriptionForMeta", "0");
                mUseDescriptionForMeta = UseDescriptionForMeta == "1";
                CSimpleXmlElement CategorySetElement = ParentElement.GetSimpleXmlElement("CategorySet");
                if (CategorySetElement != null)
                {
                    for (int Count = CategorySetElement.NumberOfElements("Category"), j = 0; j < Count; j++)
                    {
                        ArrayList Category = new ArrayList();
                        // Each outer set element is fetched by index. If one comes back null, an
                        // empty ArrayList is still added, so the number of sets always equals the
                        // outer Category count.
                        CSimpleXmlElement CategoryElement = CategorySetElement.GetSimpleXmlElement("Category", j);
                        if (CategoryElement != null)
                        {
                            // The inner Category children are the values of this one set, matching
                            // the two-level layout AddToData writes.
                            for (int ValueCount = CategoryElement.NumberOfElements("Category"), m = 0; m < ValueCount; m++)
                            {
                                string CategoryValue = CategoryElement.GetElement("Category", m).Trim();
                                Category.Add(CategoryValue);
                            }
                        }
                        mCategories.Add(Category);
                    }
                }
                mReciprocal = ParentElement.GetElement("Reciprocal", "");
                CSimpleXmlElement MetaDescriptionsElement = ParentElement.GetSimpleXmlElement("MetaDescriptions");
                if (MetaDescriptionsElement != null)
                {
                    for (int Count = MetaDescriptionsElement.NumberOfElements("MetaDescription"), j = 0; j < Count; j++)
                    {
                        String MetaDescription = MetaDescriptionsElement.GetElement("MetaDescription", j).Trim();
                        mMetaDescriptions.Add(MetaDescription);
                    }
                }
                mKeywords = ParentElement.GetElement("Keywords", "");
                CSimpleXmlElement SubmittedElement = ParentElement.GetSimpleXmlElement("Submitted");
                if (SubmittedElement != null)
                {
                    int NumberOfElements = SubmittedElement.NumberOfElements("Directory");
                    for (int i = 0; i < NumberOfElements; i++)
                    {
                        // Unlike the other list entries, directory values are not trimmed, so any
                        // whitespace around them in the file is kept.
                        string DirectoryPathName = SubmittedElement.GetElement("Directory", i);
                        mSubmittedDirectories.Add(DirectoryPathName);
                    }
                }
            }
        }
    }


}
