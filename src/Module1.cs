internal partial class Module1 {

    /// <summary>
    /// Scalar-deleting pattern used by every Delete method here. Cleanup always runs, but memory is
    /// released through operatorDelete only when bit 0 of flags is set. The same pointer is
    /// returned either way, even after it has been freed.
    /// </summary>
    internal static unsafe void* DeleteDescriptionProperty(iCalendar.CDescriptionProperty* self, uint flags) {
        // The only cleanup here is the CTextProperty destructor reached through a base-pointer
        // cast, so nothing specific to the description type runs before the optional free.
        destructor((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            // Only bit 0 is tested, so flags 1 or 3 free the block, while flags 0 or 2 leave the
            // memory with the caller after the destructor has run.
            operatorDelete(self);
        }
        // When bit 0 was set this address points at freed memory, so callers may compare it but
        // must not read through it.
        return (void*)self;
    }

    /// <summary>
    /// Clear runs the same CTextProperty destructor as DeleteLocationProperty but never calls
    /// operatorDelete, which matches calling Delete with flags 0.
    /// </summary>
    internal static unsafe void ClearLocationProperty(iCalendar.CLocationProperty* self) => destructor((iCalendar.CTextProperty*)self);

    /// <summary>
    /// Location, resources, summary, contact, organizer and the two time zone text properties all
    /// share this CTextProperty teardown; only the pointer type differs.
    /// </summary>
    internal static unsafe void* DeleteLocationProperty(iCalendar.CLocationProperty* self, uint flags) {
        destructor((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearResourcesProperty(iCalendar.CResourcesProperty* self) => destructor((iCalendar.CTextProperty*)self);

    internal static unsafe void* DeleteResourcesProperty(iCalendar.CResourcesProperty* self, uint flags) {
        destructor((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearSummaryProperty(iCalendar.CSummaryProperty* self) => destructor((iCalendar.CTextProperty*)self);

    internal static unsafe void* DeleteSummaryProperty(iCalendar.CSummaryProperty* self, uint flags) {
        destructor((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    /// <summary>
    /// End time is torn down through the CDateOrDateTimeProperty destructor instead of the text
    /// base, so its cleanup follows the date property chain.
    /// </summary>
    internal static unsafe void ClearEndTimeProperty(iCalendar.CEndTimeProperty* self) => destructor((iCalendar.CDateOrDateTimeProperty*)self);

    internal static unsafe void* DeleteEndTimeProperty(iCalendar.CEndTimeProperty* self, uint flags) {
        // The cast to CDateOrDateTimeProperty must match the base used by ClearEndTimeProperty, so
        // both paths run identical cleanup.
        destructor((iCalendar.CDateOrDateTimeProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    /// <summary>
    /// Start time uses the same CDateOrDateTimeProperty destructor as end time and recurrence id.
    /// </summary>
    internal static unsafe void ClearStartTimeProperty(iCalendar.CStartTimeProperty* self) => destructor((iCalendar.CDateOrDateTimeProperty*)self);

    internal static unsafe void* DeleteStartTimeProperty(iCalendar.CStartTimeProperty* self, uint flags) {
        destructor((iCalendar.CDateOrDateTimeProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    /// <summary>
    /// Polar duration skips any intermediate base and goes straight to the CProperty destructor, as
    /// do duration, offsets, time zone URL, free/busy, transparency and UID.
    /// </summary>
    internal static unsafe void ClearPolarDurationProperty(iCalendar.CPolarDurationProperty* self) => destructor((iCalendar.CProperty*)self);

    internal static unsafe void* DeletePolarDurationProperty(iCalendar.CPolarDurationProperty* self, uint flags) {
        destructor((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearDurationProperty(iCalendar.CDurationProperty* self) => destructor((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteDurationProperty(iCalendar.CDurationProperty* self, uint flags) {
        destructor((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearTimeZoneIdProperty(iCalendar.CTimeZoneIdProperty* self) => destructor((iCalendar.CTextProperty*)self);

    internal static unsafe void* DeleteTimeZoneIdProperty(iCalendar.CTimeZoneIdProperty* self, uint flags) {
        destructor((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearTimeZoneNameProperty(iCalendar.CTimeZoneNameProperty* self) => destructor((iCalendar.CTextProperty*)self);

    internal static unsafe void* DeleteTimeZoneNameProperty(iCalendar.CTimeZoneNameProperty* self, uint flags) {
        destructor((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    /// <summary>
    /// Offset-from and offset-to use the CProperty destructor even though the time zone name and id
    /// properties next to them use CTextProperty.
    /// </summary>
    internal static unsafe void ClearOffsetFromProperty(iCalendar.COffsetFromProperty* self) => destructor((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteOffsetFromProperty(iCalendar.COffsetFromProperty* self, uint flags) {
        destructor((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearOffsetToProperty(iCalendar.COffsetToProperty* self) => destructor((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteOffsetToProperty(iCalendar.COffsetToProperty* self, uint flags) {
        destructor((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearTimeZoneUrlProperty(iCalendar.CTimeZoneURLProperty* self) => destructor((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteTimeZoneUrlProperty(iCalendar.CTimeZoneURLProperty* self, uint flags) {
        destructor((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearFreeBusyProperty(iCalendar.CFreeBusyProperty* self) => destructor((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteFreeBusyProperty(iCalendar.CFreeBusyProperty* self, uint flags) {
        destructor((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    /// <summary>
    /// The body is empty, so calling it leaves the list exactly as it was.
    /// </summary>
    internal static unsafe void ClearFreeBusyPropertyList(iCalendar.CFreeBusyPropertyList* self) { }

    /// <summary>
    /// Also an empty body; it performs no release of its own.
    /// </summary>
    internal static unsafe void FinalizeFreeBusyPropertyList(iCalendar.CFreeBusyPropertyList* self) { }

    /// <summary>
    /// Returns null whatever the list holds; GetNextFreeBusyPosition returns null in the same way.
    /// </summary>
    internal static unsafe __POSITION* GetFirstFreeBusyPosition(iCalendar.CFreeBusyPropertyList* self) => null;

    internal static unsafe __POSITION* GetNextFreeBusyPosition(iCalendar.CFreeBusyPropertyList* self) => null;

    internal static unsafe void* DeleteFreeBusyPropertyList(iCalendar.CFreeBusyPropertyList* self, uint flags) {
        // Unlike the property deletes, this calls destructor on the list type itself with no base
        // cast.
        destructor(self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearTransparencyProperty(iCalendar.CTransparencyProperty* self) => destructor((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteTransparencyProperty(iCalendar.CTransparencyProperty* self, uint flags) {
        destructor((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearContactProperty(iCalendar.CContactProperty* self) => destructor((iCalendar.CTextProperty*)self);

    internal static unsafe void* DeleteContactProperty(iCalendar.CContactProperty* self, uint flags) {
        destructor((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearOrganizerProperty(iCalendar.COrganizerProperty* self) => destructor((iCalendar.CTextProperty*)self);

    internal static unsafe void* DeleteOrganizerProperty(iCalendar.COrganizerProperty* self, uint flags) {
        destructor((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearRecurrenceIdProperty(iCalendar.CRecurrenceIdProperty* self) => destructor((iCalendar.CDateOrDateTimeProperty*)self);

    internal static unsafe void* DeleteRecurrenceIdProperty(iCalendar.CRecurrenceIdProperty* self, uint flags) {
        destructor((iCalendar.CDateOrDateTimeProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearUidProperty(iCalendar.CUidProperty* self) => destructor((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteUidProperty(iCalendar.CUidProperty* self, uint flags) {
        destructor((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    /// <summary>
    /// Returns an interior pointer 48 bytes into the property, not a copy, so it is only usable
    /// while the ExDate property itself is alive.
    /// </summary>
    internal static unsafe iCalendar.CTimeZoneId* GetExDateTimeZoneId(iCalendar.CExDateProperty* self) => (iCalendar.CTimeZoneId*)((nint)self + 48);

    /// <summary>
    /// The recurrence is embedded 44 bytes into the RRULE property, and the returned pointer shares
    /// its lifetime.
    /// </summary>
    internal static unsafe iCalendar.CRecurrence* GetRRuleRecurrence(iCalendar.CRRuleProperty* self) => (iCalendar.CRecurrence*)((nint)self + 44);

    internal static unsafe void* DeleteCreatedProperty(iCalendar.CCreatedProperty* self, uint flags) {
        // Created, timestamp and last-modified properties call destructor on their own type rather
        // than casting to a base.
        destructor(self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void* DeleteTimeStampProperty(iCalendar.CTimeStampProperty* self, uint flags) {
        destructor(self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    internal static unsafe void* DeleteLastModifiedProperty(iCalendar.CLastModifiedProperty* self, uint flags) {
        destructor(self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    /// <summary>
    /// Reads the first field of the 12-byte entry directly, which is the same slot
    /// CopyEventPropertyInfo copies raw.
    /// </summary>
    internal static unsafe iCalendar.CProperty.tProperty GetPropertyKind(iCalendar.CEventPropertyInfo* self) => *(iCalendar.CProperty.tProperty*)self;

    /// <summary>
    /// Reads the field at offset 8 with no bounds check, so self must point at a full entry.
    /// </summary>
    internal static unsafe iCalendar.CEventPropertyInfo.tConformance GetConformanceLevel(iCalendar.CEventPropertyInfo* self) => *(iCalendar.CEventPropertyInfo.tConformance*)((nint)self + 8);

    /// <summary>
    /// Defined purely as the negation of operatorEqualsEquals, so the two can never disagree for
    /// the same pair.
    /// </summary>
    internal static unsafe bool IsNotEqualEventPropertyInfo(iCalendar.CEventPropertyInfo* self, iCalendar.CEventPropertyInfo* Other) => !operatorEqualsEquals(self, Other);

    /// <summary>
    /// Only the value box at offset 4 is destroyed; the kind at 0 and the conformance at 8 are left
    /// holding their old values.
    /// </summary>
    internal static unsafe void ClearEventPropertyInfo(iCalendar.CEventPropertyInfo* self) => DestructorH((ATL.ValueBox*)((nint)self + 4));

    /// <summary>
    /// Each entry is 12 bytes: the property kind at 0, a value box at 4 copied through
    /// operatorAssign, and the conformance level at 8. The kind and conformance are raw copies, so
    /// these offsets must match GetPropertyKind and GetConformanceLevel.
    /// </summary>
    internal static unsafe iCalendar.CEventPropertyInfo* CopyEventPropertyInfo(iCalendar.CEventPropertyInfo* self, iCalendar.CEventPropertyInfo* source) {
        *(iCalendar.CProperty.tProperty*)self = *(iCalendar.CProperty.tProperty*)source;
        // The value box is assigned through operatorAssign instead of a raw copy, so the box
        // type's own assignment decides how its contents are shared or duplicated.
        operatorAssign((ATL.ValueBox*)((nint)self + 4), (ATL.ValueBox*)((nint)source + 4));
        *(iCalendar.CEventPropertyInfo.tConformance*)((nint)self + 8) = *(iCalendar.CEventPropertyInfo.tConformance*)((nint)source + 8);
        // Returning self lets callers chain the copy, as CopyEventProperties does per entry.
        return (iCalendar.CEventPropertyInfo*)self;
    }

    internal static unsafe iCalendar.CEventProperties* CopyEventProperties(iCalendar.CEventProperties* self, iCalendar.CEventProperties* source) {
        // Offsets 0, 12, ... 336 give 29 entries of 12 bytes, covering 348 bytes; the 336 bound
        // must move if the entry count or the 12-byte stride changes.
        for (int offset = 0; offset <= 336; offset += 12) {
            // Each entry goes through CopyEventPropertyInfo, so every value box is assigned
            // properly rather than copied as raw bytes.
            CopyEventPropertyInfo((iCalendar.CEventPropertyInfo*)((nint)self + offset), (iCalendar.CEventPropertyInfo*)((nint)source + offset));
        }
        // The source table is only read; no entry in it is changed.
        return (iCalendar.CEventProperties*)self;
    }

    internal static unsafe void* DeleteUtcOffsetList(iCalendar.CUtcOffsetList* self, uint flags) {
        // The UTC offset list is destroyed through its own destructor before the optional free.
        destructor(self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    /// <summary>
    /// Defined purely as the negation of operatorEqualsEquals on the two time zones.
    /// </summary>
    internal static unsafe bool IsNotEqualTimeZone(iCalendar.CTimeZone* self, iCalendar.CTimeZone* Other) => !operatorEqualsEquals(self, Other);

    /// <summary>
    /// The count is a raw int read 12 bytes into the list object, so it reflects whatever the list
    /// last stored there.
    /// </summary>
    internal static unsafe int GetTimeZoneListCount(iCalendar.CTimeZoneList* self) => *(int*)((nint)self + 12);

    internal static unsafe void* DeleteTimeZoneList(iCalendar.CTimeZoneList* self, uint flags) {
        // Destruction uses the time zone list's own destructor; the count field read above is not
        // touched here.
        destructor(self);
        if ((flags & 1u) != 0u) {
            operatorDelete(self);
        }
        return (void*)self;
    }

    /// <summary>
    /// The date part keeps a 32-bit value at 0, a 16-bit value at 4 and a 32-bit value at 8. The
    /// getters read through GetDateRef, while the setters go through GetDate and return its result.
    /// </summary>
    internal static unsafe uint GetLocalDate(iCalendar.CLocalTime* self) => (uint)*(int*)GetDateRef((iCalendar.CDateTime*)self);

    /// <summary>
    /// Writes go through the non-ref GetDate accessor and set_Flags, and the bool the setter
    /// returns is passed straight back to the caller.
    /// </summary>
    internal static unsafe bool SetLocalDate(iCalendar.CLocalTime* self, uint Value) => set_Flags(GetDate((iCalendar.CDateTime*)self), Value);

    /// <summary>
    /// The 16-bit value sits at offset 4 of the date; a 32-bit read here would also pull in the
    /// neighbouring bytes.
    /// </summary>
    internal static unsafe ushort GetLocalSequence(iCalendar.CLocalTime* self) => *(ushort*)((nint)GetDateRef((iCalendar.CDateTime*)self) + 4);

    /// <summary>
    /// set_Sequence receives the full uint, so any range checking is left to that setter.
    /// </summary>
    internal static unsafe bool SetLocalSequence(iCalendar.CLocalTime* self, uint Value) => set_Sequence(GetDate((iCalendar.CDateTime*)self), Value);

    /// <summary>
    /// The value at offset 8 is read as int and reinterpreted as uint, so a stored -1 comes back as
    /// 4294967295.
    /// </summary>
    internal static unsafe uint GetLocalPeriod(iCalendar.CLocalTime* self) => (uint)*(int*)((nint)GetDateRef((iCalendar.CDateTime*)self) + 8);

    /// <summary>
    /// Like the other date setters, this returns the setter's bool unchanged.
    /// </summary>
    internal static unsafe bool SetLocalPeriod(iCalendar.CLocalTime* self, uint Value) => set_Period(GetDate((iCalendar.CDateTime*)self), Value);

    /// <summary>
    /// Time getters read through GetTimeRef, and the matching setters write through GetTime.
    /// </summary>
    internal static unsafe ushort GetLocalHour(iCalendar.CLocalTime* self) => get_Hour(GetTimeRef((iCalendar.CDateTime*)self));

    /// <summary>
    /// Each time setter reports the bool from its matching set_ call on the time part.
    /// </summary>
    internal static unsafe bool SetLocalHour(iCalendar.CLocalTime* self, uint Value) => set_Hour(GetTime((iCalendar.CDateTime*)self), Value);

    internal static unsafe ushort GetLocalMinute(iCalendar.CLocalTime* self) => get_Minute(GetTimeRef((iCalendar.CDateTime*)self));

    internal static unsafe bool SetLocalMinute(iCalendar.CLocalTime* self, uint Value) => set_Minute(GetTime((iCalendar.CDateTime*)self), Value);

    internal static unsafe ushort GetLocalSecond(iCalendar.CLocalTime* self) => get_Second(GetTimeRef((iCalendar.CDateTime*)self));

    internal static unsafe bool SetLocalSecond(iCalendar.CLocalTime* self, uint Value) => set_Second(GetTime((iCalendar.CDateTime*)self), Value);

    /// <summary>
    /// The UTC flag comes from the time part, not from the CTimeZone stored at offset 4.
    /// </summary>
    internal static unsafe bool IsLocalTimeUtc(iCalendar.CLocalTime* self) => get_UTC(GetTimeRef((iCalendar.CDateTime*)self));

    /// <summary>
    /// Day is read through get_Day rather than a raw offset, unlike the three date getters above.
    /// </summary>
    internal static unsafe ushort GetLocalDay(iCalendar.CLocalTime* self) => get_Day(GetDateRef((iCalendar.CDateTime*)self));

    /// <summary>
    /// CDateTime sits at offset 0 of CLocalTime, so this and AsDateTimeRef return the same address
    /// as self.
    /// </summary>
    internal static unsafe iCalendar.CDateTime* AsDateTime(iCalendar.CLocalTime* self) => (iCalendar.CDateTime*)self;

    internal static unsafe iCalendar.CDateTime* AsDateTimeRef(iCalendar.CLocalTime* self) => (iCalendar.CDateTime*)self;

    /// <summary>
    /// These four accessors only forward to the CDateTime overloads after the same offset-0 cast.
    /// </summary>
    internal static unsafe iCalendar.CDate* GetDate(iCalendar.CLocalTime* self) => GetDate((iCalendar.CDateTime*)self);

    internal static unsafe iCalendar.CDate* GetDateRef(iCalendar.CLocalTime* self) => GetDateRef((iCalendar.CDateTime*)self);

    internal static unsafe iCalendar.CTime* GetTime(iCalendar.CLocalTime* self) => GetTime((iCalendar.CDateTime*)self);

    internal static unsafe iCalendar.CTime* GetTimeRef(iCalendar.CLocalTime* self) => GetTimeRef((iCalendar.CDateTime*)self);

    /// <summary>
    /// The time zone starts 4 bytes in, and GetTimeZoneRef returns the identical address.
    /// </summary>
    internal static unsafe iCalendar.CTimeZone* GetTimeZone(iCalendar.CLocalTime* self) => (iCalendar.CTimeZone*)((nint)self + 4);

    internal static unsafe iCalendar.CTimeZone* GetTimeZoneRef(iCalendar.CLocalTime* self) => (iCalendar.CTimeZone*)((nint)self + 4);

    /// <summary>
    /// Defined purely as the negation of LocalTimeEquals.
    /// </summary>
    internal static unsafe bool IsNotEqualLocalTime(iCalendar.CLocalTime* self, iCalendar.CLocalTime* Other) => !LocalTimeEquals(self, Other);

    /// <summary>
    /// True only when neither LocalTimeEqualsIgnoringZone nor LocalTimeEquals holds. The overload
    /// taking a CDateTime follows the same rule.
    /// </summary>
    internal static unsafe bool IsLessThanLocalTime(iCalendar.CLocalTime* self, iCalendar.CLocalTime* Other) {
        // Example: if the two values match when zones are ignored, the result is false even when
        // LocalTimeEquals would differ.
        if (LocalTimeEqualsIgnoringZone(self, Other)) {
            return false;
        }
        return !LocalTimeEquals(self, Other);
    }

    /// <summary>
    /// This is A or B, while IsLessThanLocalTime is not A and not B, so for any pair exactly one of
    /// the two returns true.
    /// </summary>
    internal static unsafe bool IsLessOrEqualLocalTime(iCalendar.CLocalTime* self, iCalendar.CLocalTime* Other) => LocalTimeEqualsIgnoringZone(self, Other) || LocalTimeEquals(self, Other);

    /// <summary>
    /// Defined purely as the negation of the zone-ignoring equality.
    /// </summary>
    internal static unsafe bool IsNotEqualLocalTimeIgnoringZone(iCalendar.CLocalTime* self, iCalendar.CLocalTime* Other) => !LocalTimeEqualsIgnoringZone(self, Other);

    internal static unsafe bool IsNotEqualLocalTime(iCalendar.CLocalTime* self, iCalendar.CDateTime* Other) => !LocalTimeEquals(self, Other);

    /// <summary>
    /// Mirrors the CLocalTime overload step for step; only the type of Other differs.
    /// </summary>
    internal static unsafe bool IsLessThanLocalTime(iCalendar.CLocalTime* self, iCalendar.CDateTime* Other) {
        if (LocalTimeEqualsIgnoringZone(self, Other)) {
            return false;
        }
        return !LocalTimeEquals(self, Other);
    }

    /// <summary>
    /// Again the exact complement of the matching IsLessThanLocalTime overload.
    /// </summary>
    internal static unsafe bool IsLessOrEqualLocalTime(iCalendar.CLocalTime* self, iCalendar.CDateTime* Other) => LocalTimeEqualsIgnoringZone(self, Other) || LocalTimeEquals(self, Other);

    internal static unsafe bool IsNotEqualLocalTimeIgnoringZone(iCalendar.CLocalTime* self, iCalendar.CDateTime* Other) => !LocalTimeEqualsIgnoringZone(self, Other);

    internal static unsafe iCalendar.CLocalTime* CopyLocalTime(iCalendar.CLocalTime* self, iCalendar.CLocalTime* source) {
        // The date-time at offset 0 is assigned first, then the time zone at offset 4, each
        // through its own operatorAssign.
        operatorAssign((iCalendar.CDateTime*)self, (iCalendar.CDateTime*)source);
        operatorAssign((iCalendar.CTimeZone*)((nint)self + 4), (iCalendar.CTimeZone*)((nint)source + 4));
        return (iCalendar.CLocalTime*)self;
    }

    internal static unsafe iCalendar.CLocalTimeList* CopyLocalTimeList(iCalendar.CLocalTimeList* self, iCalendar.CLocalTimeList* source) {
        // After the base list is assigned, the int at offset 28 is set to 0 rather than copied, so
        // after a copy the target always holds zero there whatever the source had.
        operatorAssign((iCalendar.TimeListBase*)self, (iCalendar.TimeListBase*)source);
        *(int*)((nint)self + 28) = 0;
        return (iCalendar.CLocalTimeList*)self;
    }

    /// <summary>
    /// Destroys the handle at offset 0, the same slot GetEventCalendarId exposes inside CEventId.
    /// </summary>
    internal static unsafe void ClearCalendarId(CalendarMgr.CCalendarId* self) => DestructorH((ATL.ValueHandle*)self);

    /// <summary>
    /// The calendar id is the first member of the event id, so both pointers have the same address.
    /// </summary>
    internal static unsafe CalendarMgr.CCalendarId* GetEventCalendarId(CalendarMgr.CEventId* self) => (CalendarMgr.CCalendarId*)self;

    /// <summary>
    /// The key handle lives at offset 4, the same slot SetEventKey assigns and CopyEventId copies.
    /// </summary>
    internal static unsafe ATL.ValueHandle* GetEventKey(CalendarMgr.CEventId* self) => (ATL.ValueHandle*)((nint)self + 4);

    /// <summary>
    /// Replaces the key stored at offset 4 through operatorAssign. The source handle is left in
    /// place.
    /// </summary>
    internal static unsafe void SetEventKey(CalendarMgr.CEventId* self, ATL.ValueHandle* PluginEventId) => operatorAssign((ATL.ValueHandle*)((nint)self + 4), PluginEventId);

    /// <summary>
    /// Returns the embedded event identifier at offset 8 by address, not by copy.
    /// </summary>
    internal static unsafe iCalendar.CEventId* GetEventIdentifier(CalendarMgr.CEventId* self) => (iCalendar.CEventId*)((nint)self + 8);

    /// <summary>
    /// Any nonzero byte reads as true, while CopyEventId copies that byte unchanged.
    /// </summary>
    internal static unsafe bool GetEventFlag(CalendarMgr.CEventId* self) => *(byte*)((nint)self + 16) != 0;

    /// <summary>
    /// The int at offset 20 is reinterpreted as uint, so a stored -1 reads as 4294967295.
    /// </summary>
    internal static unsafe uint GetEventSequence(CalendarMgr.CEventId* self) => (uint)*(int*)((nint)self + 20);

    internal static unsafe CalendarMgr.CEventId* CopyEventId(CalendarMgr.CEventId* self, CalendarMgr.CEventId* source) {
        // The three handle-like members are copied in offset order, each through its own
        // operatorAssign.
        operatorAssign((CalendarMgr.CCalendarId*)self, (CalendarMgr.CCalendarId*)source);
        operatorAssign((ATL.ValueHandle*)((nint)self + 4), (ATL.ValueHandle*)((nint)source + 4));
        operatorAssign((iCalendar.CEventId*)((nint)self + 8), (iCalendar.CEventId*)((nint)source + 8));
        *(bool*)((nint)self + 16) = *(bool*)((nint)source + 16);
        *(int*)((nint)self + 20) = *(int*)((nint)source + 20);
        // The offsets used here (0, 4, 8, 16, 20) must stay in step with the getters above.
        return (CalendarMgr.CEventId*)self;
    }

    /// <summary>
    /// Releases the single handle that makes up the view id.
    /// </summary>
    internal static unsafe void ClearPublishedCalendarViewId(CalendarMgr.CPublishedCalendarViewId* self) => DestructorH((ATL.ValueHandle*)self);

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe CalendarMgr.CPublishedCalendarViewId* CopyPublishedCalendarViewId(CalendarMgr.CPublishedCalendarViewId* self, CalendarMgr.CPublishedCalendarViewId* source) {
        // Copy goes through ctor, while assignment below goes through operatorAssign. The two paths
        // use different helpers on the same handle.
        ctor((ATL.ValueHandle*)self, (ATL.ValueHandle*)source);
        // The result is self, now holding a handle built from source.
        return (CalendarMgr.CPublishedCalendarViewId*)self;
    }

    internal static unsafe CalendarMgr.CPublishedCalendarViewId* AssignPublishedCalendarViewId(CalendarMgr.CPublishedCalendarViewId* self, CalendarMgr.CPublishedCalendarViewId* source) {
        // Assignment replaces the handle through operatorAssign instead of constructing a new one.
        operatorAssign((ATL.ValueHandle*)self, (ATL.ValueHandle*)source);
        return (CalendarMgr.CPublishedCalendarViewId*)self;
    }

    /// <summary>
    /// Nothing is read from source; self is returned as it is.
    /// </summary>
    internal static unsafe iCalendar.CFilter* AssignFilter(iCalendar.CFilter* self, iCalendar.CFilter* source) => self;

    /// <summary>
    /// Returns true for every event without reading calendarEvent or self.
    /// </summary>
    internal static unsafe bool MatchesAllEvents(iCalendar.CBooleanFilter* self, iCalendar.CEvent* calendarEvent) => true;

    /// <summary>
    /// Like AssignFilter, this copies nothing and returns self.
    /// </summary>
    internal static unsafe iCalendar.CBooleanFilter* AssignBooleanFilter(iCalendar.CBooleanFilter* self, iCalendar.CBooleanFilter* source) => self;

    /// <summary>
    /// True exactly when IsEmpty reports false for the address characters.
    /// </summary>
    internal static unsafe bool IsValidRfc822Address(CRfc822Address* self) => !IsEmpty((ATL.NativeChars*)self);
}
