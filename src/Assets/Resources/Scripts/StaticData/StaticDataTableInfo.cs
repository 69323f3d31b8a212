/*
 * Describes one static data table: its key and record types, where its file lies, and how a text
 * loader should read it (title row, first data row, separators). GetFullFileName joins the
 * normalized path with tableName to give the file that the loaders open.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace StaticData
{
    public class StaticDataTableInfo
    {
        public StaticDataTableInfo() { }
        public StaticDataTableInfo(Type keyType_, Type createType_, int gameid, ushort zoneid, string table, string sheet, int titleRowIndex, int dataBeginRowIndex, string separators, bool isExpand = false)
        {
            keyType = keyType_;
            createType = createType_;
            gameId = gameid;
            zoneId = zoneid;
            tableName = table;
            sheetName = sheet;
            titleRow = titleRowIndex;
            dataBeginRow = dataBeginRowIndex;
            this.isExpand = isExpand;
            // Each character of separators becomes one separator, so "\t" gives just a tab; null
            // or empty keeps the default comma, bar and semicolon.
            if (!String.IsNullOrEmpty(separators))
            {
                char[] tmp = separators.ToArray();
                if (tmp.Length > 0)
                {
                    separator = tmp;
                }
            }
        }

        public string path;
        public string tableName;
        public string sheetName;
        public string fullFileName;
        public Type keyType;
        public Type createType;
        public int gameId;
        public ushort zoneId;
        public int titleRow;
        public int dataBeginRow;
        public DateTime lastModifyDateTime;
        public bool logRecordObject = false;
        public List<int> ids = new List<int>();
        public char[] separator = new char[] { ',', '|', ';' };
        public bool isExpand = false;
        public StaticDataTableInfo expandTableInfo = null;

        private string GetPath()
        {
            string strPath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
            string binPath = System.IO.Path.GetDirectoryName(strPath);
            return binPath + "\\..\\StaticData";
        }
        /// <summary>
        /// Ends a non-empty path with exactly one '/': "data" and "data\\" both become "data/",
        /// while "data/", null and empty are returned unchanged.
        /// </summary>
        public string ProcessPath(string path)
        {
            string newp = path;
            if (!String.IsNullOrEmpty(path))
            {
                if (path[path.Length - 1] != '/' && path[path.Length - 1] != '\\')
                {
                    newp = path + "/";
                }
                else if (path[path.Length - 1] == '\\')
                {
                    newp = path.Substring(0, path.Length - 1) + "/";
                }
            }
            return newp;
        }
        public string GetFullFileName()
        {
            // Writes the normalized path back to the field, so repeated calls give the same file
            // name.
            path = ProcessPath(path);
            return path + tableName;
        }
    }
}
