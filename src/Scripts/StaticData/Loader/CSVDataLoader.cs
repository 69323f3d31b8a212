/*
 * Reads a delimited text table into string rows keyed by an integer id. LoadStringTable resolves
 * the file path and records it and the file's write time on the StaticDataTableInfo. It takes
 * column names from the title row, then turns each later data row into a name-to-cell dictionary
 * appended to listData. The returned dictionary maps each row's first-cell id to that row's index
 * in listData. When the file is missing, both the return value and listData are null.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace StaticData
{
	public class CSVDataLoader : StaticDataLoader
	{
		public CSVDataLoader(WriteLogDelegate logInfo, WriteLogDelegate logError, WriteLogDelegate logWarn) : base(logInfo, logError, logWarn)
		{
			
		}
		
        protected override Dictionary<int,int> LoadStringTable(StaticDataTableInfo info, out List<Dictionary<string,string>> listData)
		{
            listData = null;
			info.fullFileName = info.GetFullFileName();

			if (!File.Exists(info.fullFileName))
            {
                WriteLogError("file does not exist: {0}", info.fullFileName);
				return null;
			}
            
            listData = new List<Dictionary<string,string>>();
            Dictionary<int, string> titleColumns = new Dictionary<int,string>();
            Dictionary<int, int> titleData = new Dictionary<int, int>();
			using (StreamReader file = File.OpenText(info.fullFileName))
			{
                string lineString;
                int lineCount = 0;
                int columnCount = 0;
                info.lastModifyDateTime = File.GetLastWriteTime(info.fullFileName);
                // Empty lines are skipped before lineCount grows, so titleRow and dataBeginRow
                // count only non-empty lines.
                while ((lineString = file.ReadLine()) != null)
                {
                    if (string.IsNullOrEmpty(lineString))
                    {
                        continue;
                    }
                    lineCount++;

                    string[] splits = lineString.Split(info.separator);
                    if (lineCount == info.titleRow)
                    {
                        columnCount = splits.Length;
                        for (int index = 0; index < columnCount; index++)
                        {
                            // Empty headers and headers starting with '#' are left out of
                            // titleColumns, so those cells never reach the row dictionaries,
                            // though columnCount still counts those columns.
                            if (string.IsNullOrEmpty(splits[index]) || splits[index][0] == '#')
                                continue;

                            titleColumns.Add(index, splits[index]);
                        }
                    }
                    else if (lineCount >= info.dataBeginRow && titleColumns.Count > 0)
                    {
                        // Rows are read only from dataBeginRow on and only once the title row has
                        // produced at least one column; any row before the title row is dropped.
                        if (splits.Length == 0)
                        {
                            continue;
                        }
                        int uniqueKey = 0;
                        // The key is always the first cell, whether or not its header was kept. A
                        // row whose first cell is not an integer is skipped.
                        if (!int.TryParse(splits[0], out uniqueKey))
                        {
                            continue;
                        }

                        // A row with more or fewer cells than the title row is dropped whole, so a
                        // separator inside a cell value loses that row.
                        if (splits.Length != columnCount)
                        {
                            continue;
                        }
                        Dictionary<string, string> dicDataColumns = new Dictionary<string, string>();
                        foreach (var column in titleColumns)
                        {
                            dicDataColumns.Add(column.Value, splits[column.Key]);
                        }

                        // On a repeated key the first row stays; two rows keyed 5 leave only the
                        // earlier one in listData.
                        if(titleData.ContainsKey(uniqueKey))
                        {
                            continue;
                        }

                        listData.Add(dicDataColumns);
                        // The stored value is the row's position in listData, so titleData[key]
                        // indexes straight into the list.
                        titleData.Add(uniqueKey, listData.Count-1);
                    }
                }
			}

            return titleData;
		}

	}
}
