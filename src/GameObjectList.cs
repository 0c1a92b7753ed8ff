using System;
using UnityEngine;

/// <summary>
/// List of GameObjects that can also be removed by the ID on their IDScript component.
/// </summary>
[Serializable]
public class GameObjectList : CustomList<GameObject>
{
	public GameObjectList()
	{

	}

	/// <summary>
	/// Every stored object must carry an IDScript, otherwise GetComponent returns null and this
	/// throws.
	/// </summary>
	public bool RemoveByID(int ID)
	{
		if (root == null)
		{
			return false;
		}

		if (root.next == null)
		{
			if (root.value.GetComponent<IDScript>().ID == ID)
			{
				root = null;
				top = null;
				Length--;

				return true;
			}
			return false;
		}

		Node<GameObject> traveller = root;
		Node<GameObject> previous = root;

		while (traveller != null)
		{
			//if we found our value
			if (traveller.value.GetComponent<IDScript>().ID == ID)
			{
				//if it's the first element
				if (traveller == root)
				{
					//set it as new root and dispose it
					root = traveller.next;
					
					//dispose
					traveller = null;
				}
				//if it's in the middle
				else
				{
					//connect next with previous and dispose it
					previous.next = traveller.next;

					// Keeps top pointing at the new last node when the tail is removed.
					if (traveller == top)
						top = previous;

					//dispose
					traveller = null;
				}

				Length--;

				return true;
			}
			previous = traveller;
			traveller = traveller.next;
		}

		return false;
	}
}
