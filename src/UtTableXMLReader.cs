/*
 * Reads a table file: the root element holds one element per table (named after the table), each
 * holding one element per record, whose child elements are the record's fields and values.
 *   <Tables><tnMathSkills><Record><tfSkillGradeLabel>Grade 1</tfSkillGradeLabel></Record></tnMathSkills></Tables>
 * A table that the file does not hold is null.
 */
using System.Collections.Generic;
using System.Xml;

public class UtTableXMLReader
{
    private Dictionary<string, UtTable> mTables = new Dictionary<string, UtTable>();

    public UtTable this[string inTableName]
    {
        get
        {
            UtTable table;
            return mTables.TryGetValue(inTableName, out table) ? table : null;
        }
    }

    public void LoadString(string inXml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(inXml);
        foreach (XmlNode tableNode in doc.DocumentElement.ChildNodes)
        {
            if (tableNode.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            UtTable table = new UtTable();
            foreach (XmlNode recordNode in tableNode.ChildNodes)
            {
                if (recordNode.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                Dictionary<string, string> values = new Dictionary<string, string>();
                foreach (XmlNode field in recordNode.ChildNodes)
                {
                    if (field.NodeType == XmlNodeType.Element)
                    {
                        values[field.Name] = field.InnerText;
                    }
                }
                table.AddRecord(values);
            }
            mTables[tableNode.Name] = table;
        }
    }
}
