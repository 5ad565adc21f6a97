/*
 * Supplies the text for named form fields from a CSiteData record, and keeps the list of category
 * paths. Cycle picks which entry of the title, description and meta-description lists is used.
 * ValueForName maps a field name to a site value or a fixed value. AddCategory puts a new category
 * path into a caller's list, skipping duplicates and placing longer paths before shorter ones.
 * CategoryChoiceForName returns the chosen categories for the category field.
 */
using System.Collections;

namespace WebBrowserApp
{
    public class CFieldData : InterfaceDataValues
    {
        CSiteData mSiteData = new CSiteData();
        /// <summary>
        /// Index into the title, description and meta-description lists, shared by their getters.
        /// </summary>
        int mCycle = 0;

        public CFieldData(CSiteData SiteData)
        {
            this.mSiteData = SiteData;

        }

        public int Cycle
        {
            get
            {
                return mCycle;
            }

            set
            {
                mCycle = value;

                // The setter stores the value, then resets it to 0 only once it is past the last
                // index of all three lists. Example: 3 titles, 2 descriptions, 1 meta description
                // gives 3 → 0, but 2 stays 2.
                int nTitle = mSiteData.Titles.Count;
                int nDescription = mSiteData.Descriptions.Count;
                int nMetaDescription = mSiteData.MetaDescriptions.Count;
                // When descriptions stand in for meta descriptions, their count is the one that
                // limits the cycle.
                if (mSiteData.UseDescriptionForMeta)
                    nMetaDescription = nDescription;

                if ((Cycle > (nTitle - 1)) && (Cycle > (nDescription - 1)) && (Cycle > (nMetaDescription - 1)))
                    mCycle = 0;
            }
        }

        string Title
        {
            get
            {
                if (mSiteData.Titles.Count == 0)
                    return "";

                // A cycle past this list's end reuses the last entry, because the setter only
                // wraps when every list is exhausted.
                if (Cycle >= mSiteData.Titles.Count)
                    return (string) mSiteData.Titles[mSiteData.Titles.Count - 1];
                return (string) mSiteData.Titles[Cycle];
            }
        }

        string Description
        {
            get
            {

                if (mSiteData.Descriptions.Count == 0)
                    return "";

                if (Cycle >= mSiteData.Descriptions.Count)
                    return (string)mSiteData.Descriptions[mSiteData.Descriptions.Count - 1];
                return (string) mSiteData.Descriptions[Cycle];
            }
        }

        string MetaDescription
        {
            get
            {

                // This checks the flag before the own list, so meta-description entries are
                // ignored while the flag is set.
                if (mSiteData.UseDescriptionForMeta)
                    return Description;

                if (mSiteData.MetaDescriptions.Count == 0)
                    return "";

                if (Cycle >= mSiteData.MetaDescriptions.Count)
                    return (string)mSiteData.MetaDescriptions[mSiteData.MetaDescriptions.Count - 1];
                return (string) mSiteData.MetaDescriptions[Cycle];
            }
        }


        // returns Siteinfo for the specified field
        public string ValueForName(string Name)
        {
            // Names are matched exactly and case-sensitively. Any unknown name gives an empty
            // string.
            if (Name == "TITLE")
                return Title;

            if (Name == "AGREERULES")
                return "1"; // default value

            if (Name == "RegularLink")
                return "1";

            if (Name == "URL")
                return mSiteData.URL;

            if (Name == "DESCRIPTION")
                return Description;

            if (Name == "META_DESCRIPTION")
                return MetaDescription;

            if (Name == "KEYWORDS")
                return mSiteData.Keywords;

            if (Name == "NAME")
                return mSiteData.Name;

            if (Name == "EMAIL")
                return mSiteData.Email;

            if(Name == "Reciprocal")
                return mSiteData.Reciprocal;

            return "";

        }

        // adds a new category - returns false if it already exists
        public bool AddCategory(ArrayList CatNames, ArrayList Categories)
        {
            if ((CatNames == null) || (CatNames.Count <= 0))
                return false;

            ArrayList Newcategory = (ArrayList) CatNames.Clone();

            if (Newcategory.Count <= 0)
                return false;

            // see if category already exists
            foreach (ArrayList Category in Categories)
            {
                // Only entries with the same number of names can match, and empty entries are
                // never counted as duplicates.
                if ((Category.Count == 0) || (Category.Count != Newcategory.Count))
                    continue;

                bool  success = true;
                for (int j = 0; j < Category.Count; j++)
                {
                    // Both names are lowercased, so the match ignores case.
                    if (!((string)Category[j]).ToLower().Equals(((string)CatNames[j]).ToLower()))
                    {
                        success = false;
                        break;
                    }
                }
                if (success)
                    return false; // ALREADY EXISTS!!!! 
            }

            // add it in the list - sorted
            int NumCatExpected = Newcategory.Count;
            bool added = false;
            // New paths go in front of the first entry with fewer names. Example: if the existing
            // lengths are [3,2,1], a new path of length 2 is inserted at index 2, after the
            // existing length-2 entry.
            for (int i = 0; i < Categories.Count; i++)
                if (((ArrayList)Categories[i]).Count < NumCatExpected)
                {
                    // Inserting a clone keeps the stored path separate from the caller's CatNames
                    // list.
                    Categories.Insert(i, Newcategory.Clone());
                    added = true;
                    break;
                }

            // if until here didn't add, then means no more category have less than NumCatExpected
            // then just add on the end
            if (!added)
                Categories.Add(Newcategory.Clone());

            return true;
        }

        // returns the categories chosen by this user for the specified field name
        public ArrayList CategoryChoiceForName(string Name)
        {
            // Only "CATEGORY_ID" has choices. Every other name gets a new empty list.
            if (Name == "CATEGORY_ID")
                return mSiteData.Categories;
            // default is no selection
            return new ArrayList();
        }
    }
}
