/*
 * Keeps the IDs of collected logs in a CustomList, sorted after each addition, and reads log texts
 * from Resources under "[ LOGS ]/" plus the ID. The first line of a log text is its subject and
 * the rest is its body. OpenLog fills currentSubject and currentBody, picking the log by its
 * position in the stored ID list.
 */
using UnityEngine;
using System;
using System.IO;


public class LogClass
{
	private CustomList<string> _logIDList;
	public int numberOfLogs;

	public string currentSubject = string.Empty;
	public string currentBody = string.Empty;
	public LogClass()
	{
		_logIDList = new CustomList<string>();
	}

	public void AddLog(string ID)
	{
		_logIDList.Add(ID);
		numberOfLogs++;
		Sort();
	}

	private void Sort()
	{
		string[] unsorted = _logIDList.ListToArray();

		for (int i = 0; i < unsorted.Length - 1; i++)
		{
			for (int j = i + 1; j < unsorted.Length; j++)
			{
				if (unsorted[i].CompareTo(unsorted[j]) > 0)
				{
					string swap = unsorted[i];
					unsorted[i] = unsorted[j];
					unsorted[j] = swap;
					i = 0;
					j = 1;
				}
			}
		}

		// The rebuilt list keeps the array order, since ArrayToList appends the items in sequence.
		_logIDList = CustomList<string>.ArrayToList(unsorted);
	}

	public string[] GetLogsSubjects()
	{
		string[] _logIDlistArray = _logIDList.ListToArray();
		// With no logs the result is null rather than an empty array.
		if (_logIDlistArray == null || _logIDlistArray.Length == 0)
			return null;
		
		
		Array.Sort<string>(_logIDlistArray);
		string[] returnSubjects = new string[_logIDlistArray.Length];
		for (int i = 0; i < returnSubjects.Length; i++)
		{
			returnSubjects[i] = ReadSubject(_logIDlistArray[i]);
		}
		
		return	returnSubjects;
	}

	public void OpenLog(int ID)
	{
		string[] _logIDlistArray = _logIDList.ListToArray();
		// ID is a position in the stored list, not a log ID string; a position outside the list
		// throws.
		this.ReadLog(_logIDlistArray[ID]);
	}
	
	void ReadLog(string ID)
	{
		string path = "[ LOGS ]/" + ID;
		
		
		TextAsset textAsset = Resources.Load(path) as TextAsset;
		
		string text = textAsset.text;
		// The text must contain a newline: the subject is everything before the first one, and the
		// body is everything after it.
		int firstLineEnd = text.IndexOf('\n');
		currentSubject = text.Substring(0, firstLineEnd);
		currentBody = text.Substring(firstLineEnd + 1);
	}

	string ReadSubject(string ID)
	{
		string path = "[ LOGS ]/" + ID;

		
		TextAsset textAsset = Resources.Load(path) as TextAsset;

		string text = textAsset.text;
		int firstLineEnd = text.IndexOf('\n');
		return text.Substring(0, firstLineEnd);
	}

	void ReadFile(int ID)
	{
		// Reads a raw file from Assets/Logs whose name starts with the number: line one is the
		// subject, line two a line count, then that many lines joined with no separators; a count
		// that isn't a number is logged.
		string[] paths = Directory.GetFiles("Assets/Logs/", ID + "*.txt");

		using (FileStream fs = File.Open(paths[0], FileMode.Open))
		using (BufferedStream bs = new BufferedStream(fs))
		using (StreamReader sr = new StreamReader(bs))
		{
			currentSubject = sr.ReadLine();
			string number = sr.ReadLine();
			try
			{
				int numberOfLines = Int32.Parse(number);
				currentBody = string.Empty;
				for (int i = 0; i < numberOfLines; i++)
				{
					number = sr.ReadLine();
					if (number == null)
					{
						Debug.LogError("Too large number of lines defined");
					}
					else
					{
						currentBody += number;
					}
				}
			}
			catch (FormatException e)
			{
				Debug.LogError(e.Message);
			}
		}
	}

	public void ClearLogData()
	{
		currentBody = string.Empty;
		currentSubject = string.Empty;
	}
}
