/*
 * Keeps a capped count for each ID in StaticVariables.IDs and passes log requests to a LogClass.
 * AddPUAO and GetPUAO add or take one item, and return false if the ID is unknown or the count is
 * full or empty.
 */
using System;
using UnityEngine;
using RAIN.Memory;
using RAIN.Action;
using RAIN.Core;
using RAIN.ContextParameters;

public class PlayerInventory
{
	private LogClass _logs;
	
	public PUAO_ID_Inv[] puao_ID_list;
	
	public PlayerInventory()
	{
		_logs = new LogClass();
		// Slots follow the order of StaticVariables.IDs, and the lookups loop over that same
		// array.
		puao_ID_list = new PUAO_ID_Inv[StaticVariables.IDs.Length];
		for (int i = 0; i < StaticVariables.IDs.Length; i++)
		{
			puao_ID_list[i] = new PUAO_ID_Inv();
			puao_ID_list[i].ID = StaticVariables.IDs[i];
		}
	}
	
	public bool AddPUAO(String ID)
	{
		for (int i = 0; i < StaticVariables.IDs.Length; i++)
		{
			if (puao_ID_list[i].ID == ID)
			{
				if (puao_ID_list[i].Add())
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Takes one item rather than only checking for it.
	/// </summary>
	public bool GetPUAO(String ID)
	{
		for (int i = 0; i < StaticVariables.IDs.Length; i++)
		{
			if (puao_ID_list[i].ID == ID)
			{
				if (puao_ID_list[i].Remove())
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		return false;
	}
	
	public void AddLog(String ID)
	{
		_logs.AddLog(ID);
	}
	
	public String[] GetLogsSubjects()
	{
		return _logs.GetLogsSubjects();
	}
	
	public String ReadLog(int ID)
	{
		_logs.OpenLog(ID);
		return _logs.currentBody;
	}
}
