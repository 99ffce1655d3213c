using UnityEngine;
using System.Collections.Generic;

public class CSVReader
{
	/// <summary>
	/// The rows of Resources/file, each keyed by the first line's headings; lines with fewer cells are skipped.
	/// </summary>
	public static List<Dictionary<string, object>> Read(string file)
	{
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		TextAsset data = Resources.Load(file) as TextAsset;

		string[] lines = data.text.Replace("\r", "").Split('\n');
		string[] header = lines[0].Split(',');

		for (int i = 1; i < lines.Length; i++)
		{
			string[] values = lines[i].Split(',');
			if (values.Length < header.Length)
				continue;

			Dictionary<string, object> entry = new Dictionary<string, object>();
			for (int j = 0; j < header.Length; j++)
			{
				entry[header[j]] = values[j];
			}
			list.Add(entry);
		}
		return list;
	}
}
