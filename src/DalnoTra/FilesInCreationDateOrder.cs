/*
 * Lists the files directly inside one folder that match a search pattern, ordered by creation
 * time. GetFilesInDirectory builds a CFileInfo for each path and inserts it into a SortedList
 * keyed by creation time, so the list's ascending key order is the creation-date order. Any
 * exception, such as a missing folder, is caught and the method returns null instead of a list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DalnoTra
{
    public class CFileInfo
    {
        private DateTime mCreationDate;
        private string mPathName;

        public DateTime CreationDate
        {
            get { return mCreationDate; }
            set { mCreationDate = value; }
        }
        public string PathName
        {
            get { return mPathName; }
            set { mPathName = value; }
        }
    }

    public class CFilesInCreationDateOrder
    {
        public static SortedList<DateTime, CFileInfo> GetFilesInDirectory(string Folder, string SearchPattern)
        {
            try
            {
                SortedList <DateTime, CFileInfo> FileList = new SortedList<DateTime, CFileInfo>();
                string[] FileNames;
                FileNames = Directory.GetFiles(Folder, SearchPattern, SearchOption.TopDirectoryOnly);
                foreach (string FileName in FileNames)
                {
                    CFileInfo FileInfo = new CFileInfo();
                    FileInfo.PathName = FileName;
                    FileInfo.CreationDate = File.GetCreationTime(FileName);
                    // SortedList.Add throws on a duplicate key, so a file created at the same time
                    // as one already listed goes in one tick after it.
                    DateTime Key = FileInfo.CreationDate;
                    // Example: three files all created at 10:00:00 get keys 10:00:00, then one
                    // tick later, then two ticks later. Each file's CreationDate keeps its real
                    // time; only the key moves.
                    while (FileList.ContainsKey(Key))
                        Key = Key.AddTicks(1);
                    FileList.Add(Key, FileInfo);
                }
                return FileList;
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
