/*
 * Static helpers in Module1 work on native object layouts through raw pointers. Fields are read or
 * written at fixed byte offsets, and most wrappers cast a pointer to another type and call that
 * type's overload. Comparison operators are built from an == and a < found elsewhere for the same
 * type. Allocation and release go to mallocH and freeH. The class keeps no state of its own; every
 * method acts only on memory the caller owns. Each object needs its ctor before use and its dtor
 * or DestructorH once at the end.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0809  // Suppress warnings about obsolete members
#pragma warning disable 0649

internal partial class Module1
{
    /// <summary>
    /// Forwards to reset_mctor. The CMailServer, CDomain and CMailbox overloads differ only in the
    /// pointer type they accept.
    /// </summary>
    internal unsafe static void MarkClassAsZCtorFalse(CMailServer* pClass)
    {
        reset_mctor(pClass);
    }

    internal unsafe static void MarkClassAsZCtorFalse(CDomain* pClass)
    {
        reset_mctor(pClass);
    }

    /// <summary>
    /// Copies just the byte at offset 4 from s into __this and leaves every other byte of __this as
    /// it was. It returns __this so assignments can be chained. The two dependancy types below use
    /// the same one-byte copy.
    /// </summary>
    internal unsafe static MailServerHandle* operatorAssign(MailServerHandle* __this, MailServerHandle* s)
    {
        *(byte*)((byte*)(__this) + 4) = *(byte*)((byte*)(s) + 4);
        return __this;
    }

    internal unsafe static CDomainMgrDependancy* operatorAssign(CDomainMgrDependancy* __this, CDomainMgrDependancy* s)
    {
        *(byte*)((byte*)(__this) + 4) = *(byte*)((byte*)(s) + 4);
        return __this;
    }

    internal unsafe static void MarkClassAsZCtorFalse(CMailbox* pClass)
    {
        reset_mctor(pClass);
    }

    internal unsafe static CMlbxMgrDependancy* operatorAssign(CMlbxMgrDependancy* __this, CMlbxMgrDependancy* s)
    {
        *(byte*)((byte*)(__this) + 4) = *(byte*)((byte*)(s) + 4);
        return __this;
    }

    /// <summary>
    /// Each CUtf8String overload in this group treats the object as an ATL.ValueBox at the same
    /// address and hands the work to the matching ValueBox member. The CUtf8String wrapper adds no
    /// logic of its own.
    /// </summary>
    internal unsafe static CUtf8String* ctor(CUtf8String* __this)
    {
        ctor((ATL.ValueBox*)(__this));
        return __this;
    }

    internal unsafe static CUtf8String* ctor(CUtf8String* __this, SByte* String)
    {
        ctor((ATL.ValueBox*)(__this), String);
        return __this;
    }

    /// <summary>
    /// Copies from a plain ValueBox source. The CUtf8String copy constructor below casts its source
    /// too, so both end in the same ValueBox-to-ValueBox constructor.
    /// </summary>
    internal unsafe static CUtf8String* ctor(CUtf8String* __this, ATL.ValueBox* String)
    {
        ctor((ATL.ValueBox*)(__this), String);
        return __this;
    }

    [SpecialName]
    internal unsafe static CUtf8String* ctor(CUtf8String* __this, CUtf8String* String)
    {
        ctor((ATL.ValueBox*)(__this), (ATL.ValueBox*)(String));
        return __this;
    }

    /// <summary>
    /// No new object is made; the result is the same address retyped. It aliases __this and must
    /// not be used after dtor runs on it.
    /// </summary>
    internal unsafe static ATL.ValueBox* operatorCStringW(CUtf8String* __this)
    {
        return (ATL.ValueBox*)(__this);
    }

    internal unsafe static ATL.ValueBox* XTL__CStringW_operatorCC(CUtf8String* __this)
    {
        return (ATL.ValueBox*)(__this);
    }

    /// <summary>
    /// Call this once for each constructed CUtf8String. It releases through the ValueBox
    /// DestructorH, matching the ValueBox constructor the ctor used.
    /// </summary>
    internal unsafe static void dtor(CUtf8String* __this)
    {
        DestructorH((ATL.ValueBox*)(__this));
    }

    internal unsafe static CUtf8String* operatorAssign(CUtf8String* __this, CUtf8String* s)
    {
        operatorAssign((ATL.ValueBox*)(__this), (ATL.ValueBox*)(s));
        return __this;
    }

    /// <summary>
    /// S is the byte count; F and L are passed on to mallocH. The CDummy argument is never read and
    /// only picks this overload. operatorNewArray and malloc below take the same path, so blocks
    /// from any of them can go to any of the delete or free overloads.
    /// </summary>
    internal unsafe static void* operatorNew(UInt32 S, SByte* F, UInt32 L, CDummy __3)
    {
        return mallocH(S, F, L);
    }

    internal unsafe static void operatorDelete(void* p)
    {
        freeH(p);
    }

    /// <summary>
    /// The file and line arguments are ignored here; release is the same freeH call as the
    /// one-argument overload.
    /// </summary>
    internal unsafe static void operatorDelete(void* p, SByte* __1, UInt32 __2, CDummy __3)
    {
        freeH(p);
    }

    internal unsafe static void* operatorNewArray(UInt32 S, SByte* F, UInt32 L, CDummy __3)
    {
        return mallocH(S, F, L);
    }

    internal unsafe static void operatorDeleteArray(void* p)
    {
        freeH(p);
    }

    internal unsafe static void operatorDeleteArray(void* p, SByte* __1, UInt32 __2, CDummy __3)
    {
        freeH(p);
    }

    /// <summary>
    /// The CContentLine layout used here has a ValueBox at offset 4, a group name at 8, a
    /// CParameters block at 12 and a ValueHandle at 40. ContentLine and operatorCStringW return the
    /// same interior pointer, and so do GroupName and GroupNameString. None of them copies, so
    /// writes through the result change the line itself.
    /// </summary>
    internal unsafe static ATL.ValueBox* ContentLine(DirectoryUtils.CContentLine* __this)
    {
        return (ATL.ValueBox*)((byte*)(__this) + 4);
    }

    internal unsafe static ATL.ValueBox* operatorCStringW(DirectoryUtils.CContentLine* __this)
    {
        return (ATL.ValueBox*)((byte*)(__this) + 4);
    }

    internal unsafe static ATL.ValueBox* GroupName(DirectoryUtils.CContentLine* __this)
    {
        return (ATL.ValueBox*)((byte*)(__this) + 8);
    }

    internal unsafe static ATL.ValueBox* GroupNameString(DirectoryUtils.CContentLine* __this)
    {
        return (ATL.ValueBox*)((byte*)(__this) + 8);
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorEqualsEquals(DirectoryUtils.CContentLine* __this, ATL.ValueBox* ContentLine)
    {
        bool retval = false;
        return retval;
    }

    /// <summary>
    /// The parameters block lies between offset 12 and the expanded value at 40, so it occupies at
    /// most 28 bytes.
    /// </summary>
    internal unsafe static DirectoryUtils.CParameters* Params(DirectoryUtils.CContentLine* __this)
    {
        return (DirectoryUtils.CParameters*)((byte*)(__this) + 12);
    }

    internal unsafe static ATL.ValueHandle* ExpandedValue(DirectoryUtils.CContentLine* __this)
    {
        return (ATL.ValueHandle*)((byte*)(__this) + 40);
    }

    /// <summary>
    /// Same allocator path as operatorNew. The free overloads below release through freeH no matter
    /// which allocator overload produced the block.
    /// </summary>
    internal unsafe static void* malloc(UInt32 S, SByte* F, UInt32 L, CDummy __3)
    {
        return mallocH(S, F, L);
    }

    internal unsafe static void free(void* p)
    {
        freeH(p);
    }

    internal unsafe static void free(void* p, SByte* __1, UInt32 __2, CDummy __3)
    {
        freeH(p);
    }

    /// <summary>
    /// Replaces the ValueHandle at offset 44 in place through its own operatorAssign. This method
    /// has no failure path and returns true once the assignment returns.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool set_Language(iCalendar.CTextProperty* __this, ATL.ValueHandle* NewLanguage)
    {
        operatorAssign((ATL.ValueHandle*)((byte*)(__this) + 44), NewLanguage);
        return true;
    }

    /// <summary>
    /// Same pattern at offset 48.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool set_AlternativeTextUri(iCalendar.CTextProperty* __this, ATL.ValueHandle* NewTextUrl)
    {
        operatorAssign((ATL.ValueHandle*)((byte*)(__this) + 48), NewTextUrl);
        return true;
    }

    /// <summary>
    /// Returns the interior ValueHandle at offset 52 rather than a copy, so the caller sees later
    /// changes to the property.
    /// </summary>
    internal unsafe static ATL.ValueHandle* get_AlternativeText(iCalendar.CTextProperty* __this)
    {
        return (ATL.ValueHandle*)((byte*)(__this) + 52);
    }

    /// <summary>
    /// Defined as the exact negation of the CDuration ==, so the two can never both be true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorNotEquals(iCalendar.CDuration* __this, iCalendar.CDuration* Other)
    {
        return !(operatorEqualsEquals(__this, Other));
    }

    /// <summary>
    /// Assigns the default tDurationType value through assign, so any bookkeeping in assign also
    /// runs.
    /// </summary>
    internal unsafe static void clear(iCalendar.CDuration* __this)
    {
        assign(__this, default(iCalendar.CDuration.tDurationType));
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorNotEquals(iCalendar.CTime* __this, iCalendar.CTime* Other)
    {
        return !(operatorEqualsEquals(__this, Other));
    }

    /// <summary>
    /// CDate is laid out as an Int32 date at offset 0, a UInt16 sequence at 4 and an Int32 period
    /// at 8. clear zeroes those three fields directly, and bytes 6 and 7 are not written.
    /// </summary>
    internal unsafe static iCalendar.CDate* clear(iCalendar.CDate* __this)
    {
        *(UInt32*)(__this) = 0;
        *(UInt16*)((byte*)(__this) + 4) = 0;
        *(UInt32*)((byte*)(__this) + 8) = 0;
        return __this;
    }

    /// <summary>
    /// __this is the source and dt the target. Only the date word at offset 0 goes to the
    /// AssignTo(dt, UInt32) overload, and dt is returned for chaining.
    /// </summary>
    internal unsafe static iCalendar.CDate* AssignTo(iCalendar.CDate* __this, iCalendar.CDate* dt)
    {
        AssignTo(dt, (UInt32)(*(Int32*)(__this)));
        return dt;
    }

    /// <summary>
    /// As with AssignTo, only the date word of __this is passed; OutDate is filled by the overload
    /// and returned.
    /// </summary>
    internal unsafe static iCalendar.CDate* Convert(iCalendar.CDate* __this, iCalendar.CDate* OutDate)
    {
        Convert(OutDate, (UInt32)(*(Int32*)(__this)));
        return OutDate;
    }

    /// <summary>
    /// Passes the date word of __this between Day and pDate; the bounds test itself happens in the
    /// three-argument overload.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool IsBetween(iCalendar.CDate* __this, Int32 Day, iCalendar.CDate* pDate)
    {
        return IsBetween(Day, (UInt32)(*(Int32*)(__this)), pDate);
    }

    /// <summary>
    /// The stored Int32 is reinterpreted, not range-checked. For example, a stored -1 is returned
    /// as 4294967295. Period below does the same with offset 8.
    /// </summary>
    internal unsafe static UInt32 Date(iCalendar.CDate* __this)
    {
        return (UInt32)(*(Int32*)(__this));
    }

    internal unsafe static UInt16 Sequence(iCalendar.CDate* __this)
    {
        return *(UInt16*)((byte*)(__this) + 4);
    }

    internal unsafe static UInt32 Period(iCalendar.CDate* __this)
    {
        return (UInt32)(*(Int32*)((byte*)(__this) + 8));
    }

    /// <summary>
    /// A date counts as null exactly when valid_time rejects it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool isNull(iCalendar.CDate* __this)
    {
        return !valid_time(__this);
    }

    /// <summary>
    /// clearTime and clearSequence pass 1 to the setters, whereas clear writes 0 directly. What
    /// ends up stored is decided by set_Period and set_Sequence.
    /// </summary>
    internal unsafe static void clearTime(iCalendar.CDate* __this)
    {
        set_Period(__this, 1);
    }

    internal unsafe static void clearSequence(iCalendar.CDate* __this)
    {
        set_Sequence(__this, 1);
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorNotEquals(iCalendar.CDate* __this, iCalendar.CDate* Other)
    {
        return !(operatorEqualsEquals(__this, Other));
    }

    /// <summary>
    /// The CDate ordering is built from == and &lt;. For equal a and b, &lt;= is true, &gt; is
    /// false and &gt;= is true. For a &lt; b, &lt;= is true and both &gt; and &gt;= are false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorLessEquals(iCalendar.CDate* __this, iCalendar.CDate* Other)
    {
        return operatorEqualsEquals(__this, Other) || operatorLess(__this, Other);
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorGreater(iCalendar.CDate* __this, iCalendar.CDate* Other)
    {
        return !(operatorEqualsEquals(__this, Other) || operatorLess(__this, Other));
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorGreaterEquals(iCalendar.CDate* __this, iCalendar.CDate* Other)
    {
        return (!(operatorLess(__this, Other)));
    }

    /// <summary>
    /// The node and list destructors both run the DateListBase destructor, so neither adds cleanup
    /// of its own.
    /// </summary>
    internal unsafe static void DestructorH(iCalendar.DateListNode* __this)
    {
        destructor((iCalendar.DateListBase*)(__this));
    }

    internal unsafe static void DestructorH(iCalendar.CDateList* __this)
    {
        destructor((iCalendar.DateListBase*)(__this));
    }

    /// <summary>
    /// The base copy runs first. Then the Int32 at offset 28 is set to 0, so the copy never carries
    /// Other's value at that offset. CTimePeriodList and CIntegerList below follow the same two
    /// steps.
    /// </summary>
    internal unsafe static iCalendar.CDateList* ctor(iCalendar.CDateList* __this, iCalendar.CDateList* Other)
    {
        ctor((iCalendar.DateListBase*)(__this), (iCalendar.DateListBase*)(Other));
        *(Int32*)((byte*)(__this) + 28) = 0;
        return __this;
    }

    internal unsafe static UInt32 get_Flags(iCalendar.CDateTime* __this)
    {
        // Flags, sequence (offset 4) and period (offset 8) are read from the block returned by
        // GetDateRef. Their setters go through the packed form instead.
        return (UInt32)(*(Int32*)(GetDateRef(__this)));
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool set_Flags(iCalendar.CDateTime* __this, UInt32 Value)
    {
        return set_Flags(GetDate(__this), Value);
    }

    /// <summary>
    /// The sequence is the UInt16 at offset 4 of the GetDateRef block, and the period getter below
    /// reads the Int32 at offset 8 of that block.
    /// </summary>
    internal unsafe static UInt16 get_Sequence(iCalendar.CDateTime* __this)
    {
        return *(UInt16*)((byte*)(GetDateRef(__this)) + 4);
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool set_Sequence(iCalendar.CDateTime* __this, UInt32 Value)
    {
        return set_Sequence(GetDate(__this), Value);
    }

    internal unsafe static UInt32 get_Period(iCalendar.CDateTime* __this)
    {
        return (UInt32)(*(Int32*)((byte*)(GetDateRef(__this)) + 8));
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool set_Period(iCalendar.CDateTime* __this, UInt32 Value)
    {
        return set_Period(GetDate(__this), Value);
    }

    /// <summary>
    /// Day, month, year, UTC and the null test go through Block(__this), not the GetDateRef or
    /// GetDate routes used for flags, sequence and period.
    /// </summary>
    internal unsafe static UInt16 get_Day(iCalendar.CDateTime* __this)
    {
        return get_Day(Block(__this));
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool set_Day(iCalendar.CDateTime* __this, UInt32 Value)
    {
        return set_Day(Block(__this), Value);
    }

    internal unsafe static UInt16 get_Month(iCalendar.CDateTime* __this)
    {
        return get_Month(Block(__this));
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool set_Month(iCalendar.CDateTime* __this, UInt32 Value)
    {
        return set_Month(Block(__this), Value);
    }

    internal unsafe static UInt16 get_Year(iCalendar.CDateTime* __this)
    {
        return get_Year(Block(__this));
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool set_Year(iCalendar.CDateTime* __this, UInt32 Value)
    {
        return set_Year(Block(__this), Value);
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool isNull(iCalendar.CDateTime* __this)
    {
        return isNull(Block(__this));
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool set_UTC(iCalendar.CDateTime* __this, [MarshalAs(UnmanagedType.I1)] bool isUtc)
    {
        return set_UTC(Block(__this), isUtc);
    }

    /// <summary>
    /// The weekday is derived by makeDayOfWeek from the GetDateRef block, not read from a stored
    /// field.
    /// </summary>
    internal unsafe static UInt16 get_DayOfWeek(iCalendar.CDateTime* __this)
    {
        return makeDayOfWeek(GetDateRef(__this));
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorNotEquals(iCalendar.CDateTime* __this, iCalendar.CDateTime* Other)
    {
        return (!(operatorEqualsEquals(__this, Other)));
    }

    /// <summary>
    /// Only &lt; and &lt;= are consulted. &gt;= is the negation of &lt;, and &gt; is the negation
    /// of &lt;=, so the results stay consistent as long as those two agree with each other.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorGreaterEquals(iCalendar.CDateTime* __this, iCalendar.CDateTime* Other)
    {
        return !(operatorLess(__this, Other));
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorGreater(iCalendar.CDateTime* __this, iCalendar.CDateTime* Other)
    {
        return !(operatorLessEquals(__this, Other));
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorLess(iCalendar.CTimePeriod* __this, iCalendar.CTimePeriod* Other)
    {
        return (!(OverlapsWith(__this, Other)));
    }

    internal unsafe static iCalendar.CTimePeriodList* ctor(iCalendar.CTimePeriodList* __this, iCalendar.CTimePeriodList* Other)
    {
        ctor((iCalendar.TimePeriodListBase*)(__this), (iCalendar.TimePeriodListBase*)(Other));
        *(Int32*)((byte*)(__this) + 28) = 0;
        return __this;
    }

    /// <summary>
    /// CInteger holds one Int32 at offset 0. clear sets it to 0 and ctorWithValue stores the given
    /// value; both return __this.
    /// </summary>
    internal unsafe static iCalendar.CInteger* clear(iCalendar.CInteger* __this)
    {
        *(Int32*)(__this) = 0;
        return __this;
    }

    internal unsafe static iCalendar.CInteger* ctorWithValue(iCalendar.CInteger* __this, Int32 Value)
    {
        *(Int32*)(__this) = Value;
        return __this;
    }

    internal unsafe static Int32 get_Value(iCalendar.CInteger* __this)
    {
        return *(Int32*)(__this);
    }

    /// <summary>
    /// These comparisons use signed Int32 values, so -1 &lt; 1 is true. CDate.Date instead
    /// reinterprets its word as unsigned.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorLess(iCalendar.CInteger* __this, iCalendar.CInteger* Other)
    {
        return *(Int32*)(__this) < *(Int32*)(Other);
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorGreater(iCalendar.CInteger* __this, iCalendar.CInteger* Other)
    {
        return *(Int32*)(__this) > *(Int32*)(Other);
    }

    /// <summary>
    /// For integers, !(a &gt; b) is the same as a &lt;= b. For example, 3 and 3 give true and 4 and
    /// 3 give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorLessEquals(iCalendar.CInteger* __this, iCalendar.CInteger* Other)
    {
        return !(*(Int32*)(__this) > *(Int32*)(Other));
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorGreaterEquals(iCalendar.CInteger* __this, iCalendar.CInteger* Other)
    {
        return !(*(Int32*)(__this) < *(Int32*)(Other));
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorEquals(iCalendar.CInteger* __this, iCalendar.CInteger* Other)
    {
        return *(Int32*)(__this) == *(Int32*)(Other);
    }

    /// <summary>
    /// Both forward to the IntegerListBase destructor.
    /// </summary>
    internal unsafe static void DestructorH(iCalendar.IntegerListNode* __this)
    {
        destructor((iCalendar.IntegerListBase*)(__this));
    }

    internal unsafe static void DestructorH(iCalendar.CIntegerList* __this)
    {
        destructor((iCalendar.IntegerListBase*)(__this));
    }

    internal unsafe static iCalendar.CIntegerList* ctor(iCalendar.CIntegerList* __this, iCalendar.CIntegerList* Other)
    {
        ctor((iCalendar.IntegerListBase*)(__this), (iCalendar.IntegerListBase*)(Other));
        *(Int32*)((byte*)(__this) + 28) = 0;
        return __this;
    }

    /// <summary>
    /// Unlike the other list copy constructors, the CByDayList one below only copies the base and
    /// writes nothing at offset 28.
    /// </summary>
    internal unsafe static void DestructorH(iCalendar.CRecurrence.CByDayList* __this)
    {
        destructor((iCalendar.ByDayListBase*)(__this));
    }

    internal unsafe static iCalendar.CRecurrence.CByDayList* ctor(iCalendar.CRecurrence.CByDayList* __this, iCalendar.CRecurrence.CByDayList* Other)
    {
        ctor((iCalendar.ByDayListBase*)(__this), (iCalendar.ByDayListBase*)(Other));
        return __this;
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorNotEquals(iCalendar.CEventId* __this, iCalendar.CEventId* Other)
    {
        return !(operatorEqualsEquals(__this, Other));
    }

    /// <summary>
    /// CTimeZoneId is handled as an ATL.ValueHandle at the same address, so construction, copy,
    /// destruction and assignment all delegate to ValueHandle members.
    /// </summary>
    internal unsafe static iCalendar.CTimeZoneId* ctor(iCalendar.CTimeZoneId* __this)
    {
        ctor((ATL.ValueHandle*)(__this));
        return __this;
    }

    [SpecialName]
    internal unsafe static iCalendar.CTimeZoneId* ctor(iCalendar.CTimeZoneId* __this, iCalendar.CTimeZoneId* Other)
    {
        ctor((ATL.ValueHandle*)(__this), (ATL.ValueHandle*)(Other));
        return __this;
    }

    /// <summary>
    /// Compares this handle with the string obtained from Other viewed as an ATL.NativeTimeZoneId.
    /// The two are equal only when Compare returns 0, and != below is the exact negation.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorEquals(iCalendar.CTimeZoneId* __this, iCalendar.CTimeZoneId* Other)
    {
        return (Compare((ATL.ValueHandle*)(__this), GetString((ATL.NativeTimeZoneId*)(Other))) == 0);
    }

    [return: MarshalAs(UnmanagedType.I1)]
    internal unsafe static bool operatorNotEquals(iCalendar.CTimeZoneId* __this, iCalendar.CTimeZoneId* Other)
    {
        return !(Compare((ATL.ValueHandle*)(__this), GetString((ATL.NativeTimeZoneId*)(Other))) == 0);
    }

    /// <summary>
    /// Releases through the ValueHandle DestructorH and must run once for each constructed
    /// CTimeZoneId.
    /// </summary>
    internal unsafe static void dtor(iCalendar.CTimeZoneId* __this)
    {
        DestructorH((ATL.ValueHandle*)(__this));
    }

    internal unsafe static iCalendar.CTimeZoneId* operatorAssign(iCalendar.CTimeZoneId* __this, iCalendar.CTimeZoneId* s)
    {
        operatorAssign((ATL.ValueHandle*)(__this), (ATL.ValueHandle*)(s));
        return __this;
    }

    /// <summary>
    /// Returns the interior CTimeZoneId at offset 48 of the property, not a copy.
    /// </summary>
    internal unsafe static iCalendar.CTimeZoneId* TimeZoneId(iCalendar.CDateOrDateTimeProperty* __this)
    {
        return (iCalendar.CTimeZoneId*)((byte*)(__this) + 48);
    }

    /// <summary>
    /// Reads the Int32 at offset 44 with no checks.
    /// </summary>
    internal unsafe static Int32 get_Number(iCalendar.CNumericProperty* __this)
    {
        return *(Int32*)((byte*)(__this) + 44);
    }

    /// <summary>
    /// The numeric property is torn down as a CProperty, and the comment and description properties
    /// below as CTextProperty.
    /// </summary>
    internal unsafe static void DestructorH(iCalendar.CNumericProperty* __this)
    {
        destructor((iCalendar.CProperty*)(__this));
    }

    internal unsafe static void DestructorH(iCalendar.CCommentProperty* __this)
    {
        destructor((iCalendar.CTextProperty*)(__this));
    }

    internal unsafe static void DestructorH(iCalendar.CDescriptionProperty* __this)
    {
        destructor((iCalendar.CTextProperty*)(__this));
    }
}

#pragma warning restore 0809  // Suppress warnings about obsolete members
#pragma warning restore 0649
