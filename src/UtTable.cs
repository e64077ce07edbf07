/*
 * One table of a table file: named fields and records of values, read by field index and record
 * number. A value converts to the asked type; a missing value or field gives the type's default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class UtTable
{
    private List<string> mFields = new List<string>();
    private List<Dictionary<int, string>> mRecords = new List<Dictionary<int, string>>();

    public int GetFieldIndex(string inFieldName)
    {
        return mFields.IndexOf(inFieldName);
    }

    public int GetRecordCount()
    {
        return mRecords.Count;
    }

    public T GetValue<T>(int inFieldIndex, int inRecord)
    {
        string value;
        if (inRecord < 0 || inRecord >= mRecords.Count || !mRecords[inRecord].TryGetValue(inFieldIndex, out value))
        {
            return default(T);
        }
        return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }

    internal void AddRecord(Dictionary<string, string> inValues)
    {
        Dictionary<int, string> record = new Dictionary<int, string>();
        foreach (KeyValuePair<string, string> field in inValues)
        {
            int index = mFields.IndexOf(field.Key);
            if (index < 0)
            {
                mFields.Add(field.Key);
                index = mFields.Count - 1;
            }
            record[index] = field.Value;
        }
        mRecords.Add(record);
    }
}
