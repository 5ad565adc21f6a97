/*
 * Loads every site-definition file in DataPath, matched by the site-file extension and taken in
 * ascending order of their DateTime keys, into the list that Sites exposes. Each file is opened as
 * XML and read into a new CSiteData, which also records the file's path.
 */
using System;
using System.Collections.Generic;
using DalnoTra;
using WebBrowserApp.Properties;

namespace WebBrowserApp
{
    //=========================================================================
    //  CSiteInfoLoader
    //=========================================================================
    public class CSiteInfoLoader
    {
        public List<CSiteData> Sites
        {
            get { return mSites; }
        }

        private List<CSiteData> mSites = new List<CSiteData>();

        public CSiteInfoLoader(string DataPath)
        {
            string FileExtension,Mask;
            SortedList<DateTime, CFileInfo> Files;
            CSiteData NewSite;
            CSimpleXmlElement XMLElement;

            FileExtension = Resources.SITE_FILE_EXTENSION;
            Mask = "*" + FileExtension;

            Files = CFilesInCreationDateOrder.GetFilesInDirectory(DataPath, Mask);

            foreach (CFileInfo entry in Files.Values)
            {
                // Any exception while opening or reading a file skips it, and loading continues
                // with the next one.
                try
                {
                    NewSite = new CSiteData();
                    XMLElement = CSimpleXmlElement.OpenDocument(entry.PathName);
                    if (XMLElement != null)
                    {
                        NewSite.ReadFromData(XMLElement);
                        // Set after reading, so each site keeps the path of the file it came from.
                        NewSite.PathName = entry.PathName;
                        // Added only after a successful read, so a file that fails leaves no
                        // partial entry.
                        mSites.Add(NewSite);
                    }
                }
                catch (Exception) { }
            }
        }

    }
}
