/*
 * Static helpers that work on native objects by fixed byte offsets: message headers, contact
 * records (email, phone, address, IM), and doubly linked lists of contact ids, emails, events,
 * time zones and calendars. Each list node keeps its next link at offset 0, its previous link at
 * offset 4 and its payload at offset 8. Each list header keeps head at +4, tail at +8, count at
 * +12, a free-node chain at +16 and a storage block chain at +20. Positions are node addresses, so
 * a caller takes one from a Get…HeadPosition method and passes it to the matching GetNext… method
 * until it becomes null. The Serialize… methods copy raw element arrays to and from an archive in
 * bounded chunks, and ToContactIdList copies a native id list into a managed List.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Returns a pointer into the header itself rather than a copy, so writes through it change the
	/// header; the value handle sits 16 bytes in.
	/// </summary>
	internal static unsafe ATL.ValueHandle* GetParameterValuePtr(CParameterizedHeader* p) => (ATL.ValueHandle*)((nint)p + 16);

	/// <summary>
	/// Destroys the header in place and frees its memory only when bit 0 of s is set, so the same
	/// routine serves objects that are freed and objects whose storage is owned elsewhere.
	/// </summary>
	internal static unsafe void* FreeParameterizedHeader(CParameterizedHeader* p, uint s)
	{
		DestructParameterizedHeader(p);
		if ((s & 1) != 0)
		{
			operatorDelete(p);
		}

		// p is returned even after operatorDelete has freed it, so the caller may compare the
		// pointer but must not dereference it.
		return p;
	}

	/// <summary>
	/// Content-disposition layout used by these accessors: type handle at 16, parameter handle at
	/// 48, three 8-byte FILETIMEs at 52, 60 and 68, and a flag word at 76.
	/// </summary>
	internal static unsafe ATL.ValueHandle* GetDispositionType(CContentDispositionHeader* p) => (ATL.ValueHandle*)((nint)p + 16);

	internal static unsafe ATL.ValueHandle* GetDispositionParameters(CContentDispositionHeader* p) => (ATL.ValueHandle*)((nint)p + 48);

	internal static unsafe _FILETIME* GetCreationTime(CContentDispositionHeader* p) => (_FILETIME*)((nint)p + 52);

	internal static unsafe _FILETIME* GetModificationTime(CContentDispositionHeader* p) => (_FILETIME*)((nint)p + 60);

	internal static unsafe _FILETIME* GetReadTime(CContentDispositionHeader* p) => (_FILETIME*)((nint)p + 68);

	/// <summary>
	/// The stored signed int is reinterpreted as uint, so a negative stored value comes back as a
	/// large unsigned flag set.
	/// </summary>
	internal static unsafe uint GetDispositionFlags(CContentDispositionHeader* p) => (uint)*(int*)((nint)p + 76);

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TryConvertFileTime(_FILETIME* FileTime, ref ValueType Value)
	{
		// Returns false, and leaves Value untouched, when both 32-bit halves of the file time are
		// zero. A value with either half nonzero is converted.
		if (*(int*)((nint)FileTime + 4) != 0 || *(int*)FileTime != 0)
		{
			DateTime dateTime = default(DateTime);
			Value = dateTime;
			// The full 64-bit FILETIME is copied into CDateTime, and its converted Value is stored
			// into the ref parameter; because that parameter is a ValueType, the value is boxed.
			Talsalor.FenbeTro.MailUtil.CDateTime fileDate = new Talsalor.FenbeTro.MailUtil.CDateTime(*FileTime);
			Value = fileDate.Value;
			return true;
		}
		return false;
	}

	/// <summary>
	/// GetOrAddValue finds the entry for key or creates one, so an unknown key gets added to the
	/// map rather than rejected before newValue is assigned.
	/// </summary>
	internal static unsafe void SetValueByKey(ValueMap* p, char* key, char* newValue) => operatorAssign(GetOrAddValue(p, key), newValue);

	/// <summary>
	/// Reads the count at +12. An empty map gives a null position, and any other count gives a
	/// non-null marker position rather than a real entry address.
	/// </summary>
	internal static unsafe __POSITION* GetStartPosition(ValueMap* p)
	{
		int position = 0;
		if (*(int*)((nint)p + 12) != 0)
		{
			// ~0 sets every bit, so a nonzero count yields the position value -1 (all bits set).
			// For example, count 3 gives -1, and count 0 gives null.
			position = ~position;
		}

		return (__POSITION*)position;
	}

	/// <summary>
	/// Both pointers are checked before either is dereferenced. The result is an int 1 or 0 rather
	/// than a bool.
	/// </summary>
	internal static unsafe int IsStringEqualPtr(ATL.ValueHandle* pElement1, char** pElement2)
	{
		if (pElement1 == null || pElement2 == null)
		{
			AfxThrowInvalidArgException();
		}

		// pElement2 points at the string pointer, so one dereference is needed to reach the
		// characters.
		char* value = *pElement2;
		return ((CompareWideString(pElement1, value) == 0) ? 1 : 0);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsStringEqual(ATL.ValueHandle* str1, char* psz2) => CompareWideString(str1, psz2) == 0;

	/// <summary>
	/// Maps one character of the standard Base64 alphabet to its 6-bit value, or to -1 for any
	/// other character. For example, 'a' (97) becomes 97 - 71 = 26, and '0' (48) becomes 48 + 4 =
	/// 52.
	/// </summary>
	internal static int DecodeBase64Char(byte ch)
	{
		// The byte cast wraps values below the range to large numbers, so one unsigned compare
		// checks both bounds. For example, '@' (64) gives (byte)-1 = 255, which is greater than
		// 25.
		if ((byte)(ch - 65) <= 25u)
		{
			return ch - 65;
		}
		if ((byte)(ch - 97) <= 25u)
		{
			return ch - 71;
		}
		if ((byte)(ch - 48) <= 9u)
		{
			return ch + 4;
		}
		if (ch == 43)
		{
			return 62;
		}
		// Every remaining character, including '=' padding and whitespace, yields -1, so callers
		// must skip or reject these characters themselves.
		if (ch != 47)
		{
			return -1;
		}
		return 63;
	}

	/// <summary>
	/// Uses the same destroy-then-optionally-free pattern as FreeParameterizedHeader.
	/// </summary>
	internal static unsafe void* DestroyMailbox(CMailbox* p, uint s)
	{
		CMailboxDestructor(p);
		if ((s & 1) != 0)
		{
			operatorDelete(p);
		}

		return p;
	}

	internal static unsafe ATL.IAtlStringMgr* GetStringManager() => AfxGetStringManager();

	/// <summary>
	/// Uses the same destroy-then-optionally-free pattern, with bit 0 of s deciding whether the
	/// memory is released.
	/// </summary>
	internal static unsafe void* DestroyDomain(CDomain* p, uint s)
	{
		DestructDomain(p);
		if ((s & 1) != 0)
		{
			operatorDelete(p);
		}

		return p;
	}

	/// <summary>
	/// The message maker embeds its body part at offset 4, so adding a header to the maker means
	/// adding it to that embedded part.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AddHeaderByName(CMessageMaker* p, sbyte* HeaderName, char* HeaderValue) => AddHeader((CMessageMaker.CBodyPart*)((nint)p + 4), HeaderName, HeaderValue);

	internal static unsafe void AddHeader(CMessageMaker* p, CMailHeader* Header)
	{
		AddHeader((CMessageMaker.CBodyPart*)((nint)p + 4), Header);
	}

	/// <summary>
	/// Uses the same destroy-then-optionally-free pattern as the other Destroy… helpers.
	/// </summary>
	internal static unsafe void* DestroyEnvelopeMaker(CEnvelopeMaker* p, uint s)
	{
		DestructEnvelopeMaker(p);
		if ((s & 1) != 0)
		{
			operatorDelete(p);
		}

		return p;
	}

	/// <summary>
	/// Resets the record by passing zero for all three values to SetLogRecord.
	/// </summary>
	internal static unsafe void ResetLogRecord(CLogRecord* p)
	{
		SetLogRecord(p, 0, 0, 0);
	}

	internal static unsafe void* DestroyMessageMaker(CMessageMaker* p, uint s)
	{
		DestructMessageMaker(p);
		if ((s & 1) != 0)
		{
			operatorDelete(p);
		}

		return p;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsDefaultContact(ContactMgr.CContactId* p) => *(byte*)((nint)p + 8) != 0;

	/// <summary>
	/// The string is the first member, so the id pointer itself serves as the string pointer.
	/// </summary>
	internal static unsafe ATL.ValueBox* GetContactIdString(ContactMgr.CContactId* p) => (ATL.ValueBox*)p;

	internal static unsafe uint GetContactIdValue(ContactMgr.CContactId* p) => (uint)*(int*)((nint)p + 4);

	/// <summary>
	/// Only the string parts are compared. Two ids whose strings match but whose value at 4 or flag
	/// at 8 differ still compare as equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEqualContactId(ContactMgr.CContactId* p, ContactMgr.CContactId* Other) => (CompareAnsiString((ATL.ValueBox*)p, GetAnsiChars((ATL.NativeChars*)Other)) == 0) ? true : false;

	internal static unsafe void ReleaseContactId(ContactMgr.CContactId* p)
	{
		DestructorH((ATL.ValueBox*)p);
	}

	/// <summary>
	/// The string goes through operatorAssign so its storage is managed, while the value and the
	/// flag are copied raw. Returning p lets calls chain.
	/// </summary>
	internal static unsafe ContactMgr.CContactId* CopyContactId(ContactMgr.CContactId* p, ContactMgr.CContactId* s)
	{
		operatorAssign((ATL.ValueBox*)p, (ATL.ValueBox*)s);
		*(int*)((nint)p + 4) = *(int*)((nint)s + 4);
		*(byte*)((nint)p + 8) = *(byte*)((nint)s + 8);
		return p;
	}

	/// <summary>
	/// Runs the constructor on the existing memory and returns the same pointer.
	/// </summary>
	internal static unsafe CContactProperties* ResetContactProperties(CContactProperties* p)
	{
		ctor(p);
		return p;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsPrimaryEmail(CContactEmail* p) => ((*(int*)((nint)p + 4) & 4) == 4) ? true : false;

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetEmailType(CContactEmail* p, uint NewType)
	{
		*(int*)((nint)p + 4) = (int)NewType;
		return true;
	}

	/// <summary>
	/// Returns the address embedded at offset 8 of the email record, not a copy of it.
	/// </summary>
	internal static unsafe CRfc822Address* GetEmailAddress(CContactEmail* p) => (CRfc822Address*)((nint)p + 8);

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetEmailAddress(CContactEmail* p, CRfc822Address* Address)
	{
		CopyAddress((CRfc822Address*)((nint)p + 8), Address);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetTelType(CContactTel* p, uint Type)
	{
		*(int*)((nint)p + 4) = (int)Type;
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetTelNumber(CContactTel* p, ATL.ValueBox* Number)
	{
		operatorAssign((ATL.ValueBox*)((nint)p + 8), Number);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetAddressType(CContactAddr* p, uint NewType)
	{
		*(int*)((nint)p + 4) = (int)NewType;
		return true;
	}

	/// <summary>
	/// Address record layout: type at 4, then seven 4-byte string handles for street (8), city
	/// (12), region (16), postcode (20), country (24), note 1 (28) and note 2 (32). That gives a
	/// 36-byte record, which matches the element size in SerializeAddresses.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetAddressStreet(CContactAddr* p, ATL.ValueHandle* Value)
	{
		operatorAssign((ATL.ValueHandle*)((nint)p + 8), Value);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetAddressCity(CContactAddr* p, ATL.ValueHandle* Value)
	{
		operatorAssign((ATL.ValueHandle*)((nint)p + 12), Value);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetAddressRegion(CContactAddr* p, ATL.ValueHandle* Value)
	{
		operatorAssign((ATL.ValueHandle*)((nint)p + 16), Value);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetAddressPostcode(CContactAddr* p, ATL.ValueHandle* Value)
	{
		operatorAssign((ATL.ValueHandle*)((nint)p + 20), Value);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetAddressCountry(CContactAddr* p, ATL.ValueHandle* Value)
	{
		operatorAssign((ATL.ValueHandle*)((nint)p + 24), Value);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetAddressNote1(CContactAddr* p, ATL.ValueHandle* Value)
	{
		operatorAssign((ATL.ValueHandle*)((nint)p + 28), Value);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetAddressNote2(CContactAddr* p, ATL.ValueHandle* Value)
	{
		operatorAssign((ATL.ValueHandle*)((nint)p + 32), Value);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetImType(CContactIM* p, uint NewType)
	{
		*(int*)((nint)p + 4) = (int)NewType;
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetImAddress(CContactIM* p, ATL.ValueHandle* Address)
	{
		operatorAssign((ATL.ValueHandle*)((nint)p + 8), Address);
		return true;
	}

	/// <summary>
	/// GetCount and GetItemCount both read the same count at +12.
	/// </summary>
	internal static unsafe int GetCount(ContactBuffer* p) => *(int*)((nint)p + 12);

	internal static unsafe int GetItemCount(ContactBuffer* p) => *(int*)((nint)p + 12);

	/// <summary>
	/// Returns 1 or 0 as an int, not a bool.
	/// </summary>
	internal static unsafe int IsListEmpty(ContactBuffer* p) => (*(int*)((nint)p + 12) == 0) ? 1 : 0;

	/// <summary>
	/// No empty check is made here. With an empty list the head is null and the result is address
	/// 8, not an element, so test IsListEmpty first.
	/// </summary>
	internal static unsafe ContactMgr.CContactId* GetFirstContactId(ContactBuffer* p) => (ContactMgr.CContactId*)((nint)((ContactBuffer.CNode*)*(int*)((nint)p + 4)) + 8);

	internal static unsafe ContactMgr.CContactId* GetFirstContactIdRef(ContactBuffer* p) => (ContactMgr.CContactId*)((nint)((ContactBuffer.CNode*)*(int*)((nint)p + 4)) + 8);

	/// <summary>
	/// Same as the head accessor but starts from the tail pointer at +8, so it has the same
	/// requirement that the list is not empty.
	/// </summary>
	internal static unsafe ContactMgr.CContactId* GetLastContactId(ContactBuffer* p) => (ContactMgr.CContactId*)((nint)((ContactBuffer.CNode*)*(int*)((nint)p + 8)) + 8);

	internal static unsafe ContactMgr.CContactId* GetLastContactIdRef(ContactBuffer* p) => (ContactMgr.CContactId*)((nint)((ContactBuffer.CNode*)*(int*)((nint)p + 8)) + 8);

	/// <summary>
	/// Walks the source from tail to head and calls AddHead for each element, which keeps the
	/// source order at the front. For example, source [A,B] into target [X] adds B, then A, giving
	/// [A,B,X].
	/// </summary>
	internal static unsafe void AddAllFromHead(ContactBuffer* p, ContactBuffer* pNewList)
	{
		if (pNewList == null)
		{
			AfxThrowInvalidArgException();
		}

		__POSITION* actual = (__POSITION*)*(int*)((nint)pNewList + 8);
		while (actual != null)
		{
			ContactBuffer.CNode* node = (ContactBuffer.CNode*)actual;
			// The previous link (node + 4) is read before AddHead runs, so the walk does not
			// depend on what AddHead changes in the target.
			actual = (__POSITION*)*(int*)((nint)actual + 4);
			AddHead(p, (ContactMgr.CContactId*)((nint)node + 8));
		}
	}

	/// <summary>
	/// Walks the source from head to tail through the next link at offset 0 and calls AddTail for
	/// each element. For example, [A,B] appended to [X] gives [X,A,B].
	/// </summary>
	internal static unsafe void AddAllFromTail(ContactBuffer* p, ContactBuffer* pNewList)
	{
		if (pNewList == null)
		{
			AfxThrowInvalidArgException();
		}

		__POSITION* actual = (__POSITION*)*(int*)((nint)pNewList + 4);
		while (actual != null)
		{
			ContactBuffer.CNode* node = (ContactBuffer.CNode*)actual;
			actual = (__POSITION*)*(int*)actual;
			AddTail(p, (ContactMgr.CContactId*)((nint)node + 8));
		}
	}

	/// <summary>
	/// Destroys the string part of every element, clears count, free chain, tail and head, and then
	/// releases all node storage at once through the block chain at +20 instead of freeing each
	/// node.
	/// </summary>
	internal static unsafe void RemoveAll(ContactBuffer* p)
	{
		ContactBuffer.CNode* actual = (ContactBuffer.CNode*)*(int*)((nint)p + 4);
		while (actual != null)
		{
			ContactMgr.CContactId* element = (ContactMgr.CContactId*)((nint)actual + 8);
			DestructorH((ATL.ValueBox*)element);
			// The destructor touches only the payload at +8, so the next link at offset 0 is still
			// readable afterwards.
			actual = (ContactBuffer.CNode*)*(int*)actual;
		}

		*(int*)((nint)p + 12) = 0;
		*(int*)((nint)p + 16) = 0;
		*(int*)((nint)p + 8) = 0;
		*(int*)((nint)p + 4) = 0;
		// The block pointer is zeroed after FreeDataChain so a later RemoveAll finds nothing left
		// to free.
		FreeDataChain((CPlex*)*(int*)((nint)p + 20));
		*(int*)((nint)p + 20) = 0;
	}

	/// <summary>
	/// A position is simply a node address, so an empty list gives null.
	/// </summary>
	internal static unsafe __POSITION* GetHeadPosition(ContactBuffer* p) => (__POSITION*)*(int*)((nint)p + 4);

	internal static unsafe __POSITION* GetTailPosition(ContactBuffer* p) => (__POSITION*)*(int*)((nint)p + 8);

	/// <summary>
	/// Returns the element at the current position and moves the position to the next node. After
	/// the tail it becomes null, which ends a typical loop. p is not used, and *rPosition must not
	/// be null.
	/// </summary>
	internal static unsafe ContactMgr.CContactId* GetNextContactId(ContactBuffer* p, __POSITION** rPosition)
	{
		__POSITION* actual = *rPosition;
		*rPosition = (__POSITION*)*(int*)actual;

		return (ContactMgr.CContactId*)((nint)actual + 8);
	}

	internal static unsafe ContactMgr.CContactId* GetNextContactIdRef(ContactBuffer* p, __POSITION** rPosition)
	{
		__POSITION* actual = *rPosition;
		*rPosition = (__POSITION*)*(int*)actual;
		return (ContactMgr.CContactId*)((nint)actual + 8);
	}

	/// <summary>
	/// Same as GetNextContactId but follows the previous link at +4, so stepping from the head sets
	/// the position to null.
	/// </summary>
	internal static unsafe ContactMgr.CContactId* GetPrevContactId(ContactBuffer* p, __POSITION** rPosition)
	{
		__POSITION* actual = *rPosition;
		*rPosition = (__POSITION*)*(int*)((nint)actual + 4);
		return (ContactMgr.CContactId*)((nint)actual + 8);
	}

	internal static unsafe ContactMgr.CContactId* GetPrevContactIdRef(ContactBuffer* p, __POSITION** rPosition)
	{
		__POSITION* actual = *rPosition;
		*rPosition = (__POSITION*)*(int*)((nint)actual + 4);
		return (ContactMgr.CContactId*)((nint)actual + 8);
	}

	/// <summary>
	/// Takes the node address as given, with no check that it belongs to p.
	/// </summary>
	internal static unsafe ContactMgr.CContactId* GetContactIdAt(ContactBuffer* p, __POSITION* position) => (ContactMgr.CContactId*)((nint)position + 8);

	internal static unsafe ContactMgr.CContactId* GetContactIdAtRef(ContactBuffer* p, __POSITION* position) => (ContactMgr.CContactId*)((nint)position + 8);

	/// <summary>
	/// Overwrites the element in place the same way as CopyContactId: the string is assigned, and
	/// the value and flag are copied raw.
	/// </summary>
	internal static unsafe void SetContactIdAt(ContactBuffer* p, __POSITION* pos, ContactMgr.CContactId* newElement)
	{
		ContactMgr.CContactId* element = (ContactMgr.CContactId*)((nint)pos + 8);
		operatorAssign((ATL.ValueBox*)element, (ATL.ValueBox*)newElement);
		*(int*)((nint)element + 4) = *(int*)((nint)newElement + 4);
		*(byte*)((nint)element + 8) = *(byte*)((nint)newElement + 8);
	}

	/// <summary>
	/// Returns the node of the first element whose string matches searchValue, or null if none
	/// does.
	/// </summary>
	internal static unsafe __POSITION* FindContactId(ContactBuffer* p, ContactMgr.CContactId* searchValue, __POSITION* startAfter)
	{
		ContactBuffer.CNode* actual;
		if (startAfter == null)
		{
			actual = (ContactBuffer.CNode*)*(int*)((nint)p + 4);
		}
		else
		{
			// The search starts at the node after startAfter, so startAfter itself is never
			// compared and repeated calls can step through every match.
			actual = (ContactBuffer.CNode*)*(int*)startAfter;
		}

		while (actual != null)
		{
			ContactMgr.CContactId* element = (ContactMgr.CContactId*)((nint)actual + 8);
			// The null check sits inside the loop, so on an empty list a null searchValue returns
			// null instead of throwing.
			if (element == null || searchValue == null)
			{
				AfxThrowInvalidArgException();
			}

			// As in IsEqualContactId, only the string part takes part in the match.
			if ((CompareAnsiString((ATL.ValueBox*)element, GetAnsiChars((ATL.NativeChars*)searchValue)) == 0) ? true : false)
			{
				return (__POSITION*)actual;
			}

			actual = (ContactBuffer.CNode*)*(int*)actual;
		}

		return null;
	}

	/// <summary>
	/// Follows next links from the head nIndex times. For example, index 2 returns head → next →
	/// next.
	/// </summary>
	internal static unsafe __POSITION* GetPositionByIndex(ContactBuffer* p, int nIndex)
	{
		// Out-of-range indexes return null. For example, with count 3, index 3 and index -1 both
		// give null.
		if (nIndex < *(int*)((nint)p + 12) && nIndex >= 0)
		{
			ContactBuffer.CNode* actual = (ContactBuffer.CNode*)*(int*)((nint)p + 4);
			for (; nIndex != 0; nIndex--)
			{
				actual = (ContactBuffer.CNode*)*(int*)actual;
			}

			return (__POSITION*)actual;
		}

		return null;
	}

	/// <summary>
	/// Destroys the payload and pushes the node onto the free chain at +16 by storing the old chain
	/// head in the node's link at offset 0. It then decrements the count.
	/// </summary>
	internal static unsafe void RemoveNode(ContactBuffer* p, ContactBuffer.CNode* s)
	{
		ContactMgr.CContactId* element = (ContactMgr.CContactId*)((nint)s + 8);
		DestructorH((ATL.ValueBox*)element);
		*(int*)s = *(int*)((nint)p + 16);
		*(int*)((nint)p + 16) = (int)s;
		*(int*)((nint)p + 12) = *(int*)((nint)p + 12) - 1;
		// When the last element goes, RemoveAll also clears head and tail and releases every
		// storage block.
		if (*(int*)((nint)p + 12) == 0)
		{
			RemoveAll(p);
		}
	}

	/// <summary>
	/// The email, phone, address and IM lists share the same header and node layout as the
	/// contact-id list.
	/// </summary>
	internal static unsafe int IsEmailListEmpty(EmailList* p) => (*(int*)((nint)p + 12) == 0) ? 1 : 0;

	/// <summary>
	/// As with GetFirstContactId, an empty list yields address 8 rather than null.
	/// </summary>
	internal static unsafe CContactEmail* GetFirstEmail(EmailList* p) => (CContactEmail*)((nint)((__POSITION*)*(int*)((nint)p + 4)) + 8);

	internal static unsafe __POSITION* GetEmailHeadPosition(EmailList* p) => (__POSITION*)*(int*)((nint)p + 4);

	/// <summary>
	/// The email, phone, address and IM iterators below all return the payload at node + 8 and
	/// advance through the next link at offset 0.
	/// </summary>
	internal static unsafe CContactEmail* GetNextEmail(EmailList* p, __POSITION** rPosition)
	{
		__POSITION* actual = *rPosition;
		*rPosition = (__POSITION*)*(int*)actual;
		return (CContactEmail*)((nint)actual + 8);
	}

	internal static unsafe __POSITION* GetTelHeadPosition(TelList* p) => (__POSITION*)*(int*)((nint)p + 4);

	internal static unsafe CContactTel* GetNextTel(TelList* p, __POSITION** rPosition)
	{
		__POSITION* actual = *rPosition;
		*rPosition = (__POSITION*)*(int*)actual;
		return (CContactTel*)((nint)actual + 8);
	}

	internal static unsafe __POSITION* GetAddressHeadPosition(AddressList* p) => (__POSITION*)*(int*)((nint)p + 4);

	internal static unsafe CContactAddr* GetNextAddress(AddressList* p, __POSITION** rPosition)
	{
		__POSITION* actual = *rPosition;
		*rPosition = (__POSITION*)*(int*)actual;
		return (CContactAddr*)((nint)actual + 8);
	}

	internal static unsafe __POSITION* GetImHeadPosition(ImList* p) => (__POSITION*)*(int*)((nint)p + 4);

	internal static unsafe CContactIM* GetNextIm(ImList* p, __POSITION** rPosition)
	{
		__POSITION* actual = *rPosition;
		*rPosition = (__POSITION*)*(int*)actual;
		return (CContactIM*)((nint)actual + 8);
	}

	/// <summary>
	/// Only the string part of a contact id owns storage, so destroying it is enough before the
	/// optional free.
	/// </summary>
	internal static unsafe void* DestroyContactId(ContactMgr.CContactId* p, uint s)
	{
		DestructorH((ATL.ValueBox*)p);
		if ((s & 1) != 0)
		{
			operatorDelete(p);
		}

		return p;
	}

	/// <summary>
	/// Copies the type raw and deep-copies the embedded address through CopyAddress, then returns
	/// p.
	/// </summary>
	internal static unsafe CContactEmail* CopyEmail(CContactEmail* p, CContactEmail* s)
	{
		*(int*)((nint)p + 4) = *(int*)((nint)s + 4);
		CopyAddress((CRfc822Address*)((nint)p + 8), (CRfc822Address*)((nint)s + 8));
		return p;
	}

	internal static unsafe CContactTel* CopyTel(CContactTel* p, CContactTel* s)
	{
		*(int*)((nint)p + 4) = *(int*)((nint)s + 4);
		operatorAssign((ATL.ValueBox*)((nint)p + 8), (ATL.ValueBox*)((nint)s + 8));
		return p;
	}

	/// <summary>
	/// Copies the type raw and assigns each of the seven string handles, so the two records end up
	/// with equal strings.
	/// </summary>
	internal static unsafe CContactAddr* CopyAddress(CContactAddr* p, CContactAddr* s)
	{
		*(int*)((nint)p + 4) = *(int*)((nint)s + 4);
		operatorAssign((ATL.ValueHandle*)((nint)p + 8), (ATL.ValueHandle*)((nint)s + 8));
		operatorAssign((ATL.ValueHandle*)((nint)p + 12), (ATL.ValueHandle*)((nint)s + 12));
		operatorAssign((ATL.ValueHandle*)((nint)p + 16), (ATL.ValueHandle*)((nint)s + 16));
		operatorAssign((ATL.ValueHandle*)((nint)p + 20), (ATL.ValueHandle*)((nint)s + 20));
		operatorAssign((ATL.ValueHandle*)((nint)p + 24), (ATL.ValueHandle*)((nint)s + 24));
		operatorAssign((ATL.ValueHandle*)((nint)p + 28), (ATL.ValueHandle*)((nint)s + 28));
		operatorAssign((ATL.ValueHandle*)((nint)p + 32), (ATL.ValueHandle*)((nint)s + 32));
		return p;
	}

	internal static unsafe CContactIM* CopyIm(CContactIM* p, CContactIM* s)
	{
		*(int*)((nint)p + 4) = *(int*)((nint)s + 4);
		operatorAssign((ATL.ValueHandle*)((nint)p + 8), (ATL.ValueHandle*)((nint)s + 8));
		return p;
	}

	/// <summary>
	/// Matches IsEqualContactId but throws on null input and returns 1 or 0 as an int.
	/// </summary>
	internal static unsafe int EqualContactIds(ContactMgr.CContactId* pElement1, ContactMgr.CContactId* pElement2)
	{
		if (pElement1 == null || pElement2 == null)
		{
			AfxThrowInvalidArgException();
		}

		return (CompareAnsiString((ATL.ValueBox*)pElement1, GetAnsiChars((ATL.NativeChars*)pElement2)) == 0) ? 1 : 0;
	}

	/// <summary>
	/// When bit 0 of the int at ar + 24 is clear, the 12-byte elements are written as raw bytes;
	/// when it is set, they are read back into pElements. nCount 0 is allowed with a null array.
	/// </summary>
	internal static unsafe void SerializeContactIds(CArchive* ar, ContactMgr.CContactId* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}

		if ((*(int*)((nint)ar + 24) & 1) == 0)
		{
			uint remaining = (uint)nCount;
			ContactMgr.CContactId* current = pElements;
			if ((uint)nCount > 0)
			{
				while (true)
				{
					// 178956970 × 12 = 2147483640, the largest multiple of 12 that fits in an int,
					// so byteCount never goes negative under the (int) cast used to advance the
					// pointer. For example, nCount 5 gives one chunk of 60 bytes.
					uint chunk = ((remaining < 178956970) ? remaining : 178956970);
					uint byteCount = chunk * 12;
					WriteArchive(ar, current, byteCount);
					remaining -= chunk;
					current = (ContactMgr.CContactId*)((int)byteCount + (nint)current);
					if (remaining <= 0)
					{
						break;
					}
				}
			}

			return;
		}

		uint toRead = (uint)nCount;
		ContactMgr.CContactId* target = pElements;
		if ((uint)nCount <= 0)
		{
			return;
		}

		while (true)
		{
			uint readChunk = ((toRead < 178956970) ? toRead : 178956970);
			uint readBytes = readChunk * 12;
			uint expected = readBytes;
			// A short read leaves the loop and throws an archive exception; chunks read before it
			// stay in the target.
			if (ReadArchive(ar, target, expected) != expected)
			{
				break;
			}

			toRead -= readChunk;
			target = (ContactMgr.CContactId*)((int)readBytes + (nint)target);
			if (toRead <= 0)
			{
				return;
			}
		}

		AfxThrowArchiveException(3, null);
	}

	/// <summary>
	/// Same chunked scheme as SerializeContactIds, but with 44-byte elements.
	/// </summary>
	internal static unsafe void SerializeEmails(CArchive* ar, CContactEmail* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}

		if ((*(int*)((nint)ar + 24) & 1) == 0)
		{
			uint remaining = (uint)nCount;
			CContactEmail* current = pElements;
			if ((uint)nCount > 0)
			{
				while (true)
				{
					// 48806446 × 44 = 2147483624, the largest multiple of 44 that fits in an int.
					uint chunk = ((remaining < 48806446) ? remaining : 48806446);
					uint byteCount = chunk * 44;
					WriteArchive(ar, current, byteCount);
					remaining -= chunk;
					current = (CContactEmail*)((int)byteCount + (nint)current);
					if (remaining <= 0)
					{
						break;
					}
				}
			}

			return;
		}

		uint toRead = (uint)nCount;
		CContactEmail* target = pElements;
		if ((uint)nCount <= 0)
		{
			return;
		}

		while (true)
		{
			uint readChunk = ((toRead < 48806446) ? toRead : 48806446);
			uint readBytes = readChunk * 44;
			uint expected = readBytes;
			if (ReadArchive(ar, target, expected) != expected)
			{
				break;
			}

			toRead -= readChunk;
			target = (CContactEmail*)((int)readBytes + (nint)target);
			if (toRead <= 0)
			{
				return;
			}
		}

		AfxThrowArchiveException(3, null);
	}

	/// <summary>
	/// Same chunked scheme with 12-byte elements, the same size as a contact id.
	/// </summary>
	internal static unsafe void SerializeTels(CArchive* ar, CContactTel* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}

		if ((*(int*)((nint)ar + 24) & 1) == 0)
		{
			uint remaining = (uint)nCount;
			CContactTel* current = pElements;
			if ((uint)nCount > 0)
			{
				while (true)
				{
					uint chunk = ((remaining < 178956970) ? remaining : 178956970);
					uint byteCount = chunk * 12;
					WriteArchive(ar, current, byteCount);
					remaining -= chunk;
					current = (CContactTel*)((int)byteCount + (nint)current);
					if (remaining <= 0)
					{
						break;
					}
				}
			}

			return;
		}

		uint toRead = (uint)nCount;
		CContactTel* target = pElements;
		if ((uint)nCount <= 0)
		{
			return;
		}

		while (true)
		{
			uint readChunk = ((toRead < 178956970) ? toRead : 178956970);
			uint readBytes = readChunk * 12;
			uint expected = readBytes;
			if (ReadArchive(ar, target, expected) != expected)
			{
				break;
			}

			toRead -= readChunk;
			target = (CContactTel*)((int)readBytes + (nint)target);
			if (toRead <= 0)
			{
				return;
			}
		}

		AfxThrowArchiveException(3, null);
	}

	/// <summary>
	/// Same chunked scheme with the 36-byte address record.
	/// </summary>
	internal static unsafe void SerializeAddresses(CArchive* ar, CContactAddr* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}

		if ((*(int*)((nint)ar + 24) & 1) == 0)
		{
			uint remaining = (uint)nCount;
			CContactAddr* current = pElements;
			if ((uint)nCount > 0)
			{
				while (true)
				{
					// 59652323 × 36 = 2147483628, the largest multiple of 36 that fits in an int.
					uint chunk = ((remaining < 59652323) ? remaining : 59652323);
					uint byteCount = chunk * 36;
					WriteArchive(ar, current, byteCount);
					remaining -= chunk;
					current = (CContactAddr*)((int)byteCount + (nint)current);
					if (remaining <= 0)
					{
						break;
					}
				}
			}

			return;
		}

		uint toRead = (uint)nCount;
		CContactAddr* target = pElements;
		if ((uint)nCount <= 0)
		{
			return;
		}

		while (true)
		{
			uint readChunk = ((toRead < 59652323) ? toRead : 59652323);
			uint readBytes = readChunk * 36;
			uint expected = readBytes;
			if (ReadArchive(ar, target, expected) != expected)
			{
				break;
			}

			toRead -= readChunk;
			target = (CContactAddr*)((int)readBytes + (nint)target);
			if (toRead <= 0)
			{
				return;
			}
		}

		AfxThrowArchiveException(3, null);
	}

	/// <summary>
	/// Same chunked scheme with 12-byte IM records.
	/// </summary>
	internal static unsafe void SerializeIms(CArchive* ar, CContactIM* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}

		if ((*(int*)((nint)ar + 24) & 1) == 0)
		{
			uint remaining = (uint)nCount;
			CContactIM* current = pElements;
			if ((uint)nCount > 0)
			{
				while (true)
				{
					uint chunk = ((remaining < 178956970) ? remaining : 178956970);
					uint byteCount = chunk * 12;
					WriteArchive(ar, current, byteCount);
					remaining -= chunk;
					current = (CContactIM*)((int)byteCount + (nint)current);
					if (remaining <= 0)
					{
						break;
					}
				}
			}

			return;
		}

		uint toRead = (uint)nCount;
		CContactIM* target = pElements;
		if ((uint)nCount <= 0)
		{
			return;
		}

		while (true)
		{
			uint readChunk = ((toRead < 178956970) ? toRead : 178956970);
			uint readBytes = readChunk * 12;
			uint expected = readBytes;
			if (ReadArchive(ar, target, expected) != expected)
			{
				break;
			}

			toRead -= readChunk;
			target = (CContactIM*)((int)readBytes + (nint)target);
			if (toRead <= 0)
			{
				return;
			}
		}

		AfxThrowArchiveException(3, null);
	}

	/// <summary>
	/// Makes the same call as GetStringManager.
	/// </summary>
	internal static unsafe ATL.IAtlStringMgr* GetStringManagerAlt() => AfxGetStringManager();

	/// <summary>
	/// These accessors return pointers into the address record at the offsets the setters write, so
	/// changes through them alter the record.
	/// </summary>
	internal static unsafe uint GetAddressTypeValue(CContactAddr* p) => (uint)*(int*)((nint)p + 4);

	internal static unsafe ATL.ValueHandle* GetAddressStreet(CContactAddr* p) => (ATL.ValueHandle*)((nint)p + 8);

	internal static unsafe ATL.ValueHandle* GetAddressCity(CContactAddr* p) => (ATL.ValueHandle*)((nint)p + 12);

	internal static unsafe ATL.ValueHandle* GetAddressRegion(CContactAddr* p) => (ATL.ValueHandle*)((nint)p + 16);

	internal static unsafe ATL.ValueHandle* GetAddressPostcode(CContactAddr* p) => (ATL.ValueHandle*)((nint)p + 20);

	internal static unsafe ATL.ValueHandle* GetAddressCountry(CContactAddr* p) => (ATL.ValueHandle*)((nint)p + 24);

	internal static unsafe ATL.ValueHandle* GetAddressNote1(CContactAddr* p) => (ATL.ValueHandle*)((nint)p + 28);

	internal static unsafe ATL.ValueHandle* GetAddressNote2(CContactAddr* p) => (ATL.ValueHandle*)((nint)p + 32);

	internal static unsafe uint GetEmailType(CContactEmail* p) => (uint)*(int*)((nint)p + 4);

	/// <summary>
	/// Uses the same destroy-then-optionally-free pattern as the other Destroy… helpers.
	/// </summary>
	internal static unsafe void* DestroyContactManager(CContactMgr* p, uint s)
	{
		DestructContactMgr(p);
		if ((s & 1) != 0)
		{
			operatorDelete(p);
		}

		return p;
	}

	internal static unsafe uint GetImType(CContactIM* p) => (uint)*(int*)((nint)p + 4);

	internal static unsafe ATL.ValueHandle* GetImAddress(CContactIM* p) => (ATL.ValueHandle*)((nint)p + 8);

	/// <summary>
	/// p is ignored. s is constructed in place with the argument 4 and returned.
	/// </summary>
	internal static unsafe CalendarMgr.CCalendarPlgId* InitCalendarPluginId(CalendarMgr.CWebCalCalendar* p, CalendarMgr.CCalendarPlgId* s)
	{
		ctor(s, 4u);
		return s;
	}

	/// <summary>
	/// Returns p unchanged and copies nothing from s.
	/// </summary>
	internal static unsafe CopyableBase* AssignSelf(CopyableBase* p, CopyableBase* s) => p;

	internal static unsafe void* DestroyTimeZoneEnumerator(CalendarMgr.CTimeZoneIdEnumerator* p, uint s)
	{
		DestructTimeZoneIdEnumerator(p);
		if ((s & 1) != 0)
		{
			operatorDelete(p);
		}

		return p;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsPersonalCalendarShared(CPersonalCalendar* p) => false;

	/// <summary>
	/// Walks the native list from head to tail and wraps each payload in a new managed ContactId,
	/// keeping the order. An empty list gives an empty List.
	/// </summary>
	internal static unsafe List<Talsalor.FenbeTro.ContactManager.ContactId> ToContactIdList(ContactMgr.CContactIdList* List)
	{
		List<Talsalor.FenbeTro.ContactManager.ContactId> result = new List<Talsalor.FenbeTro.ContactManager.ContactId>();
		__POSITION* actual = (__POSITION*)*(int*)((nint)List + 4);
		while (actual != null)
		{
			ContactBuffer.CNode* node = (ContactBuffer.CNode*)actual;
			// The next link is read before the wrapper is built, in the same order as the other
			// walks here.
			actual = (__POSITION*)*(int*)actual;
			result.Add(new Talsalor.FenbeTro.ContactManager.ContactId((ContactMgr.CContactId*)((nint)node + 8)));
		}

		return result;
	}

	/// <summary>
	/// Event, time-zone and calendar lists use the same header layout: head at +4 and count at +12.
	/// </summary>
	internal static unsafe int GetEventCount(EventList* p) => *(int*)((nint)p + 12);

	internal static unsafe __POSITION* GetEventHeadPosition(EventList* p) => (__POSITION*)*(int*)((nint)p + 4);

	/// <summary>
	/// Returns the payload at node + 8 and advances through the next link, in the same way as
	/// GetNextContactId.
	/// </summary>
	internal static unsafe iCalendar.CEventId* GetNextEvent(EventList* p, __POSITION** rPosition)
	{
		__POSITION* actual = *rPosition;
		*rPosition = (__POSITION*)*(int*)actual;
		return (iCalendar.CEventId*)((nint)actual + 8);
	}

	internal static unsafe int GetTimeZoneCount(TimeZoneIdList* p) => *(int*)((nint)p + 12);

	internal static unsafe __POSITION* GetTimeZoneHeadPosition(TimeZoneIdList* p) => (__POSITION*)*(int*)((nint)p + 4);

	/// <summary>
	/// Same stepping as GetNextEvent, but the payload is a time-zone id.
	/// </summary>
	internal static unsafe iCalendar.CTimeZoneId* GetNextTimeZone(TimeZoneIdList* p, __POSITION** rPosition)
	{
		__POSITION* actual = *rPosition;
		*rPosition = (__POSITION*)*(int*)actual;
		return (iCalendar.CTimeZoneId*)((nint)actual + 8);
	}

	internal static unsafe int GetCalendarCount(CalendarIdList* p) => *(int*)((nint)p + 12);

	internal static unsafe __POSITION* GetCalendarHeadPosition(CalendarIdList* p) => (__POSITION*)*(int*)((nint)p + 4);

	/// <summary>
	/// Same stepping as GetNextEvent, but the payload is a calendar id.
	/// </summary>
	internal static unsafe CalendarMgr.CCalendarId* GetNextCalendar(CalendarIdList* p, __POSITION** rPosition)
	{
		__POSITION* actual = *rPosition;
		*rPosition = (__POSITION*)*(int*)actual;
		return (CalendarMgr.CCalendarId*)((nint)actual + 8);
	}

	/// <summary>
	/// The phone type is at offset 4 and is returned as uint; the number follows at offset 8.
	/// </summary>
	internal static unsafe uint GetTelTypeValue(CContactTel* p) => (uint)*(int*)((nint)p + 4);

	internal static unsafe ATL.ValueBox* GetTelNumberValue(CContactTel* p) => (ATL.ValueBox*)((nint)p + 8);
}
