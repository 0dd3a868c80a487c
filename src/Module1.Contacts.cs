using System;

internal unsafe partial class Module1
{

	/// <summary>
	/// Adds a copy of newElement at the head of the list.
	/// </summary>
	internal static __POSITION* AddHead(ContactBuffer* p, ContactMgr.CContactId* newElement)
	{
		NodeList.CNode* node = AddTailNode((NodeList*)p, 20);
		int prev = *(int*)((nint)node + 4);
		if (prev != 0)
		{
			// Moves the new node from the tail to the head.
			*(int*)prev = 0;
			*(int*)((nint)p + 8) = prev;
			*(int*)((nint)node + 4) = 0;
			*(int*)node = *(int*)((nint)p + 4);
			*(int*)(*(int*)((nint)p + 4) + 4) = (int)node;
			*(int*)((nint)p + 4) = (int)node;
		}
		CopyContactId((ContactMgr.CContactId*)((nint)node + 8), newElement);
		return (__POSITION*)node;
	}

	/// <summary>
	/// Adds a copy of newElement at the tail of the list.
	/// </summary>
	internal static __POSITION* AddTail(ContactBuffer* p, ContactMgr.CContactId* newElement)
	{
		NodeList.CNode* node = AddTailNode((NodeList*)p, 20);
		CopyContactId((ContactMgr.CContactId*)((nint)node + 8), newElement);
		return (__POSITION*)node;
	}

	/// <summary>
	/// Constructs empty properties: no names and four empty lists.
	/// </summary>
	internal static void ctor(CContactProperties* p)
	{
		for (int i = 0; i < 120; i += 4)
		{
			*(int*)((nint)p + i) = 0;
		}
		for (int list = 8; list < 120; list += 28)
		{
			*(int*)((nint)p + list + 24) = 10;
		}
	}

	/// <summary>
	/// The contact manager holds nothing of its own to release.
	/// </summary>
	internal static void DestructContactMgr(CContactMgr* p)
	{
	}
}
