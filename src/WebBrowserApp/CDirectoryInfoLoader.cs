/*
 * Gathers page definitions from two folders into one combined collection, all inside the
 * constructor, so Pages is complete once construction returns. Files matching the directory-file
 * extension are read first from DirectoryPath and then from DataPath, each folder's files taken in
 * ascending order of their DateTime keys. Each file is opened as XML and parsed into its own
 * CPagesWithFields, and its pages are appended to mDirectoryPages.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalnoTra;
using WebBrowserApp.Properties;

namespace WebBrowserApp
{
    //*************************************************************************
    //  CDirectoryInfoLoader
    //*************************************************************************
    public class CDirectoryInfoLoader
    {
        public CPagesWithFields Pages
        {
            get { return mDirectoryPages; }
        }

        /// <summary>
        /// The single list both loops append to; pages from DirectoryPath come before those from
        /// DataPath, and duplicate pages are not filtered out.
        /// </summary>
        private CPagesWithFields mDirectoryPages = new CPagesWithFields();

        public CDirectoryInfoLoader(string DataPath, string DirectoryPath)
        {
            string FileExtension,Mask;
            SortedList<DateTime, CFileInfo> Files;

            FileExtension = Resources.DIRECTORY_FILE_EXTENSION;
            Mask = "*" + FileExtension;

            // Load in program order
            Files = CFilesInCreationDateOrder.GetFilesInDirectory(DirectoryPath, Mask);
            // A null result skips this folder entirely and loading moves on to DataPath.
            if (Files != null)
            {
                CPagesWithFields    FilePages;
                CSimpleXmlElement   XMLElement;

                foreach (CFileInfo entry in Files.Values)
                {
                    try
                    {
                        // A fresh collection per file means each parse starts empty, so only this
                        // file's pages are appended below.
                        FilePages = new CPagesWithFields();
                        XMLElement = CSimpleXmlElement.OpenDocument(entry.PathName);
                        // A file that yields no document is skipped without error.
                        if (XMLElement != null)
                        {
                            FilePages.ReadFromData(XMLElement);
                            foreach (CPageWithFields Page in FilePages.Pages)
                            {
                                mDirectoryPages.Pages.Add(Page);
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }

            // Load in date order
            Files = CFilesInCreationDateOrder.GetFilesInDirectory(DataPath, Mask);
            // A null result here leaves only the pages from DirectoryPath.
            if (Files != null)
            {
                CPagesWithFields FilePages;
                CSimpleXmlElement XMLElement;

                foreach (CFileInfo entry in Files.Values)
                {
                    // Any exception while opening or reading a file skips the rest of that file,
                    // and loading continues with the next one.
                    try
                    {
                        FilePages = new CPagesWithFields();
                        XMLElement = CSimpleXmlElement.OpenDocument(entry.PathName);
                        if (XMLElement != null)
                        {
                            FilePages.ReadFromData(XMLElement);
                            foreach (CPageWithFields Page in FilePages.Pages)
                            {
                                mDirectoryPages.Pages.Add(Page);
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }

        }

    }

}
