using System;
using UnityEngine;

/// <summary>
/// Singly linked list with set semantics: Add ignores values already present, compared with Equals.
/// </summary>
[Serializable]
public class CustomList<T>
{
	#region Classes

	public class Node<U>
	{
		public U value;
		public Node<U> next;

		public Node(U value)
		{
			this.value = value;
			next = null;
		}
	}
	#endregion

	#region Fields

	protected Node<T> root;
	protected Node<T> top;

	/// <summary>
	/// Public setter, so outside code can make Length disagree with the nodes, which ListToArray
	/// relies on.
	/// </summary>
	public int Length { get; set; }

	#endregion Fields

	#region Constructors

    //default constructor
	public CustomList()
	{
		root = null;
		top = null;
		Length = 0;
	}
	#endregion

	#region Methods

    /// <summary>
    /// Whether the value is in the list, compared with Equals as Add does.
    /// </summary>
    public bool IsThere(T value)
    {
        for (Node<T> traveller = root; traveller != null; traveller = traveller.next)
        {
            if (traveller.value.Equals(value))
                return true;
        }
        return false;
    }

    //add value to the list
	public void Add(T value)
	{
		if (root == null)
		{
			root = top = new Node<T>(value);
		}
		else
		{
			//checking for duplicities in the list, if exists -> return and don't add
			Node<T> traveller = root;
			while (traveller.next != null)
			{
				// Throws on a null stored value, since Equals is called on it.
				if (traveller.value.Equals(value))
				{
					return;
				}
				traveller = traveller.next;
			}

			if (traveller.value.Equals(value))
			{
				return;
			}

			traveller.next = new Node<T>(value);
			top = traveller.next;
		}
		// Only reached when a node was actually added.
		Length++;
	}

    //remove a specified value from the list
	public bool Remove(T value)
	{
		if (root == null)
		{
			return false;
		}

		if (root.next == null)
		{
			if (root.value.Equals(value))
			{
				root = null;
				top = null;
				Length--;

				return true;
			}
			return false;
		}

		Node<T> traveller = root;
		Node<T> previous = root;

		// First-node removal leaves top alone unless it was the only node, handled above.
		while (traveller != null)
		{
			//if we found our value
			if (traveller.value.Equals(value))
			{
				//if it's the first element
				if (traveller == root)
				{
					//set it as new root and dispose it
					root = traveller.next;
					
					//dispose
					traveller = null;
				}
				//if it's the last element
				else if(traveller == top)
				{
					//set top as previous and dispose it
					previous.next = null;

					top = previous;

					//dispose
					traveller = null;
				}
				//if it's in the middle
				else
				{
					//connect next with previous and dispose it
					previous.next = traveller.next;

					//dispose
					traveller = null;
				}

				Length --;

				return true;
			}
			previous = traveller;
			traveller = traveller.next;
		}

		return false;
	}

	//Clear whole list
	public void Clear()
	{
		Node<T> dispose = root;
        top = null;

        //check for root.next = null to avoid NullReferenceException while setting null to root
        if (Length > 1)
        {
            // Walks the chain unlinking each root; with one element the else branch avoids reading
            // a null next.
            do
            {
                dispose = dispose.next;
                root = null;
                root = dispose;
            }
            while (root != null);
        }
        else
        {
            root = null;
            dispose = null;
        }
        Length = 0;
	}

	//array
	public T[] ListToArray()
	{
		if (Length == 0)
		{
			return new T[0];
		}

		T[] arr = new T[Length];
		Node<T> traveller = root;

		// Trusts Length; a Length above the node count throws on a null traveller.
		for (int i = 0; i < Length; i++)
		{
			arr[i] = traveller.value;
			traveller = traveller.next;
		}

		return arr;
	}

	public static CustomList<T> ArrayToList(T[] array)
	{
		CustomList<T> targetList = new CustomList<T>();
		if (array.Length > 0)
		{
			foreach (T obj in array)
			{
				targetList.Add(obj);
			}
		}
		return targetList;
	}

	public bool IsEmpty()
	{
		return Length == 0;
	}
	#endregion
}
