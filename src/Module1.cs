internal partial class Module1 {

    /// <summary>
    /// Scalar-deleting pattern used by every Delete method here. Cleanup always runs, but memory is
    /// released through etc only when bit 0 of flags is set. The same pointer is returned either
    /// way, even after it has been freed.
    /// </summary>
    internal static unsafe void* DeleteDescriptionProperty(iCalendar.CDescriptionProperty* self, uint flags) {
        // Uses the same cleanup helper as the matching Clear method, so deleting and clearing
        // leave the base part in the same state.
        cbq((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearLocationProperty(iCalendar.CLocationProperty* self) => cbq((iCalendar.CTextProperty*)self);

    internal static unsafe void* DeleteLocationProperty(iCalendar.CLocationProperty* self, uint flags) {
        cbq((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearResourcesProperty(iCalendar.CResourcesProperty* self) => cbq((iCalendar.CTextProperty*)self);

    internal static unsafe void* DeleteResourcesProperty(iCalendar.CResourcesProperty* self, uint flags) {
        cbq((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearSummaryProperty(iCalendar.CSummaryProperty* self) => cbq((iCalendar.CTextProperty*)self);

    internal static unsafe void* DeleteSummaryProperty(iCalendar.CSummaryProperty* self, uint flags) {
        cbq((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearEndTimeProperty(iCalendar.CEndTimeProperty* self) => cfu((iCalendar.CDateOrDateTimeProperty*)self);

    internal static unsafe void* DeleteEndTimeProperty(iCalendar.CEndTimeProperty* self, uint flags) {
        cfu((iCalendar.CDateOrDateTimeProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearStartTimeProperty(iCalendar.CStartTimeProperty* self) => cfu((iCalendar.CDateOrDateTimeProperty*)self);

    internal static unsafe void* DeleteStartTimeProperty(iCalendar.CStartTimeProperty* self, uint flags) {
        cfu((iCalendar.CDateOrDateTimeProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearPolarDurationProperty(iCalendar.CPolarDurationProperty* self) => eta((iCalendar.CProperty*)self);

    internal static unsafe void* DeletePolarDurationProperty(iCalendar.CPolarDurationProperty* self, uint flags) {
        eta((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearDurationProperty(iCalendar.CDurationProperty* self) => eta((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteDurationProperty(iCalendar.CDurationProperty* self, uint flags) {
        eta((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearTimeZoneIdProperty(iCalendar.CTimeZoneIdProperty* self) => cbq((iCalendar.CTextProperty*)self);

    internal static unsafe void* DeleteTimeZoneIdProperty(iCalendar.CTimeZoneIdProperty* self, uint flags) {
        cbq((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearTimeZoneNameProperty(iCalendar.CTimeZoneNameProperty* self) => cbq((iCalendar.CTextProperty*)self);

    internal static unsafe void* DeleteTimeZoneNameProperty(iCalendar.CTimeZoneNameProperty* self, uint flags) {
        cbq((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearOffsetFromProperty(iCalendar.COffsetFromProperty* self) => eta((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteOffsetFromProperty(iCalendar.COffsetFromProperty* self, uint flags) {
        eta((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearOffsetToProperty(iCalendar.COffsetToProperty* self) => eta((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteOffsetToProperty(iCalendar.COffsetToProperty* self, uint flags) {
        eta((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearTimeZoneUrlProperty(iCalendar.CTimeZoneURLProperty* self) => eta((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteTimeZoneUrlProperty(iCalendar.CTimeZoneURLProperty* self, uint flags) {
        eta((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearFreeBusyProperty(iCalendar.CFreeBusyProperty* self) => eta((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteFreeBusyProperty(iCalendar.CFreeBusyProperty* self, uint flags) {
        eta((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearFreeBusyPropertyList(iCalendar.CFreeBusyPropertyList* self) { }

    internal static unsafe void FinalizeFreeBusyPropertyList(iCalendar.CFreeBusyPropertyList* self) { }

    /// <summary>
    /// Always returns null, so a walk that starts here visits no entries.
    /// </summary>
    internal static unsafe __POSITION* GetFirstFreeBusyPosition(iCalendar.CFreeBusyPropertyList* self) => null;

    internal static unsafe __POSITION* GetNextFreeBusyPosition(iCalendar.CFreeBusyPropertyList* self) => null;

    internal static unsafe void* DeleteFreeBusyPropertyList(iCalendar.CFreeBusyPropertyList* self, uint flags) {
        ero(self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearTransparencyProperty(iCalendar.CTransparencyProperty* self) => eta((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteTransparencyProperty(iCalendar.CTransparencyProperty* self, uint flags) {
        eta((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearContactProperty(iCalendar.CContactProperty* self) => cbq((iCalendar.CTextProperty*)self);

    internal static unsafe void* DeleteContactProperty(iCalendar.CContactProperty* self, uint flags) {
        cbq((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearOrganizerProperty(iCalendar.COrganizerProperty* self) => cbq((iCalendar.CTextProperty*)self);

    internal static unsafe void* DeleteOrganizerProperty(iCalendar.COrganizerProperty* self, uint flags) {
        cbq((iCalendar.CTextProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearRecurrenceIdProperty(iCalendar.CRecurrenceIdProperty* self) => cfu((iCalendar.CDateOrDateTimeProperty*)self);

    internal static unsafe void* DeleteRecurrenceIdProperty(iCalendar.CRecurrenceIdProperty* self, uint flags) {
        cfu((iCalendar.CDateOrDateTimeProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void ClearUidProperty(iCalendar.CUidProperty* self) => eta((iCalendar.CProperty*)self);

    internal static unsafe void* DeleteUidProperty(iCalendar.CUidProperty* self, uint flags) {
        eta((iCalendar.CProperty*)self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    /// <summary>
    /// Returns a pointer into the property at offset 48. It stays valid only as long as the
    /// property itself.
    /// </summary>
    internal static unsafe iCalendar.CTimeZoneId* GetExDateTimeZoneId(iCalendar.CExDateProperty* self) => (iCalendar.CTimeZoneId*)((nint)self + 48);

    /// <summary>
    /// Returns a pointer into the property at offset 44. It stays valid only as long as the
    /// property itself.
    /// </summary>
    internal static unsafe iCalendar.CRecurrence* GetRRuleRecurrence(iCalendar.CRRuleProperty* self) => (iCalendar.CRecurrence*)((nint)self + 44);

    internal static unsafe void* DeleteCreatedProperty(iCalendar.CCreatedProperty* self, uint flags) {
        cmc(self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void* DeleteTimeStampProperty(iCalendar.CTimeStampProperty* self, uint flags) {
        cmi(self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe void* DeleteLastModifiedProperty(iCalendar.CLastModifiedProperty* self, uint flags) {
        cmo(self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe iCalendar.CProperty.tProperty GetPropertyKind(iCalendar.CEventPropertyInfo* self) => *(iCalendar.CProperty.tProperty*)self;

    internal static unsafe iCalendar.CEventPropertyInfo.tConformance GetConformanceLevel(iCalendar.CEventPropertyInfo* self) => *(iCalendar.CEventPropertyInfo.tConformance*)((nint)self + 8);

    internal static unsafe bool IsNotEqualEventPropertyInfo(iCalendar.CEventPropertyInfo* self, iCalendar.CEventPropertyInfo* Other) => !erj(self, Other);

    /// <summary>
    /// Only the value box at offset 4 is cleared. The kind and conformance fields are left
    /// untouched.
    /// </summary>
    internal static unsafe void ClearEventPropertyInfo(iCalendar.CEventPropertyInfo* self) => etf((ATL.ValueBox*)((nint)self + 4));

    /// <summary>
    /// Each entry is 12 bytes: the property kind at 0, a value box at 4 copied through ete, and the
    /// conformance level at 8. The kind and conformance are raw copies, so these offsets must match
    /// GetPropertyKind and GetConformanceLevel.
    /// </summary>
    internal static unsafe iCalendar.CEventPropertyInfo* CopyEventPropertyInfo(iCalendar.CEventPropertyInfo* self, iCalendar.CEventPropertyInfo* source) {
        *(iCalendar.CProperty.tProperty*)self = *(iCalendar.CProperty.tProperty*)source;
        ete((ATL.ValueBox*)((nint)self + 4), (ATL.ValueBox*)((nint)source + 4));
        *(iCalendar.CEventPropertyInfo.tConformance*)((nint)self + 8) = *(iCalendar.CEventPropertyInfo.tConformance*)((nint)source + 8);
        return (iCalendar.CEventPropertyInfo*)self;
    }

    internal static unsafe iCalendar.CEventProperties* CopyEventProperties(iCalendar.CEventProperties* self, iCalendar.CEventProperties* source) {
        // The table holds 29 entries of 12 bytes each, at offsets 0, 12, ... 336 (336 / 12 = 28,
        // plus the entry at 0). Changing the bound or the step misaligns every entry after the
        // first.
        for (int offset = 0; offset <= 336; offset += 12) {
            CopyEventPropertyInfo((iCalendar.CEventPropertyInfo*)((nint)self + offset), (iCalendar.CEventPropertyInfo*)((nint)source + offset));
        }
        return (iCalendar.CEventProperties*)self;
    }

    internal static unsafe void* DeleteUtcOffsetList(iCalendar.CUtcOffsetList* self, uint flags) {
        eri(self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    internal static unsafe bool IsNotEqualTimeZone(iCalendar.CTimeZone* self, iCalendar.CTimeZone* Other) => !erh(self, Other);

    /// <summary>
    /// The count is read directly from offset 12 of the list.
    /// </summary>
    internal static unsafe int GetTimeZoneListCount(iCalendar.CTimeZoneList* self) => *(int*)((nint)self + 12);

    internal static unsafe void* DeleteTimeZoneList(iCalendar.CTimeZoneList* self, uint flags) {
        erf(self);
        if ((flags & 1u) != 0u) {
            etc((void*)self);
        }
        return (void*)self;
    }

    /// <summary>
    /// The date part keeps a 32-bit value at 0, a 16-bit value at 4 and a 32-bit value at 8. The
    /// getters read through fxp, while the setters go through esq and return its result.
    /// </summary>
    internal static unsafe uint GetLocalDateValue(iCalendar.CLocalTime* self) => (uint)*(int*)fxp((iCalendar.CDateTime*)self);

    internal static unsafe bool SetLocalDateValue(iCalendar.CLocalTime* self, uint Value) => esr(esq((iCalendar.CDateTime*)self), Value);

    internal static unsafe ushort GetLocalDateShort(iCalendar.CLocalTime* self) => *(ushort*)((nint)fxp((iCalendar.CDateTime*)self) + 4);

    internal static unsafe bool SetLocalDateShort(iCalendar.CLocalTime* self, uint Value) => esp(esq((iCalendar.CDateTime*)self), Value);

    internal static unsafe uint GetLocalDateLong(iCalendar.CLocalTime* self) => (uint)*(int*)((nint)fxp((iCalendar.CDateTime*)self) + 8);

    internal static unsafe bool SetLocalDateLong(iCalendar.CLocalTime* self, uint Value) => eso(esq((iCalendar.CDateTime*)self), Value);

    /// <summary>
    /// Time getters read through fxo, and the matching setters write through esl.
    /// </summary>
    internal static unsafe ushort GetLocalTimeShort(iCalendar.CLocalTime* self) => esn(fxo((iCalendar.CDateTime*)self));

    internal static unsafe bool SetLocalTimeShort(iCalendar.CLocalTime* self, uint Value) => esm(esl((iCalendar.CDateTime*)self), Value);

    internal static unsafe ushort GetLocalTimeWord(iCalendar.CLocalTime* self) => esk(fxo((iCalendar.CDateTime*)self));

    internal static unsafe bool SetLocalTimeWord(iCalendar.CLocalTime* self, uint Value) => esj(esl((iCalendar.CDateTime*)self), Value);

    internal static unsafe ushort GetLocalTimeByte(iCalendar.CLocalTime* self) => esi(fxo((iCalendar.CDateTime*)self));

    internal static unsafe bool SetLocalTimeByte(iCalendar.CLocalTime* self, uint Value) => esh(esl((iCalendar.CDateTime*)self), Value);

    internal static unsafe bool IsLocalTimeFlagSet(iCalendar.CLocalTime* self) => esg(fxo((iCalendar.CDateTime*)self));

    internal static unsafe ushort GetLocalDateByte(iCalendar.CLocalTime* self) => ese(fxp((iCalendar.CDateTime*)self));

    internal static unsafe iCalendar.CDateTime* AsDateTime(iCalendar.CLocalTime* self) => (iCalendar.CDateTime*)self;

    internal static unsafe iCalendar.CDateTime* AsDateTimeRef(iCalendar.CLocalTime* self) => (iCalendar.CDateTime*)self;

    internal static unsafe iCalendar.CDate* GetDate(iCalendar.CLocalTime* self) => esq((iCalendar.CDateTime*)self);

    internal static unsafe iCalendar.CDate* GetDateRef(iCalendar.CLocalTime* self) => fxp((iCalendar.CDateTime*)self);

    internal static unsafe iCalendar.CTime* GetTime(iCalendar.CLocalTime* self) => esl((iCalendar.CDateTime*)self);

    internal static unsafe iCalendar.CTime* GetTimeRef(iCalendar.CLocalTime* self) => fxo((iCalendar.CDateTime*)self);

    /// <summary>
    /// Returns the address of the zone inside this object, not a copy. The Ref variant below
    /// returns the same address.
    /// </summary>
    internal static unsafe iCalendar.CTimeZone* GetTimeZone(iCalendar.CLocalTime* self) => (iCalendar.CTimeZone*)((nint)self + 4);

    internal static unsafe iCalendar.CTimeZone* GetTimeZoneRef(iCalendar.CLocalTime* self) => (iCalendar.CTimeZone*)((nint)self + 4);

    internal static unsafe bool IsNotEqualLocalTime(iCalendar.CLocalTime* self, iCalendar.CLocalTime* Other) => !eqy(self, Other);

    /// <summary>
    /// True only when neither eqx nor eqy holds. The overload taking a CDateTime follows the same
    /// rule.
    /// </summary>
    internal static unsafe bool IsLessThanLocalTime(iCalendar.CLocalTime* self, iCalendar.CLocalTime* Other) {
        if (eqx(self, Other)) {
            return false;
        }
        return !eqy(self, Other);
    }

    /// <summary>
    /// This is always the exact negation of IsLessThanLocalTime for the same pair. Keep the two in
    /// step if either one changes.
    /// </summary>
    internal static unsafe bool IsLessOrEqualLocalTime(iCalendar.CLocalTime* self, iCalendar.CLocalTime* Other) => eqx(self, Other) || eqy(self, Other);

    internal static unsafe bool IsNotEqualLocalTimeIgnoringZone(iCalendar.CLocalTime* self, iCalendar.CLocalTime* Other) => !eqx(self, Other);

    internal static unsafe bool IsNotEqualLocalTime(iCalendar.CLocalTime* self, iCalendar.CDateTime* Other) => !eqy(self, Other);

    internal static unsafe bool IsLessThanLocalTime(iCalendar.CLocalTime* self, iCalendar.CDateTime* Other) {
        if (eqx(self, Other)) {
            return false;
        }
        return !eqy(self, Other);
    }

    internal static unsafe bool IsLessOrEqualLocalTime(iCalendar.CLocalTime* self, iCalendar.CDateTime* Other) => eqx(self, Other) || eqy(self, Other);

    internal static unsafe bool IsNotEqualLocalTimeIgnoringZone(iCalendar.CLocalTime* self, iCalendar.CDateTime* Other) => !eqx(self, Other);

    /// <summary>
    /// A local time is a date-time at offset 0 followed by a time zone at offset 4. Both halves
    /// must be copied to keep the zone paired with its date-time.
    /// </summary>
    internal static unsafe iCalendar.CLocalTime* CopyLocalTime(iCalendar.CLocalTime* self, iCalendar.CLocalTime* source) {
        era((iCalendar.CDateTime*)self, (iCalendar.CDateTime*)source);
        eqz((iCalendar.CTimeZone*)((nint)self + 4), (iCalendar.CTimeZone*)((nint)source + 4));
        return (iCalendar.CLocalTime*)self;
    }

    internal static unsafe iCalendar.CLocalTimeList* CopyLocalTimeList(iCalendar.CLocalTimeList* self, iCalendar.CLocalTimeList* source) {
        dha((iCalendar.TimeListBase*)self, (iCalendar.TimeListBase*)source);
        *(int*)((nint)self + 28) = 0;
        return (iCalendar.CLocalTimeList*)self;
    }

    internal static unsafe void ClearCalendarId(CalendarMgr.CCalendarId* self) => eol((ATL.ValueHandle*)self);

    internal static unsafe CalendarMgr.CCalendarId* GetEventCalendarId(CalendarMgr.CEventId* self) => (CalendarMgr.CCalendarId*)self;

    internal static unsafe ATL.ValueHandle* GetEventKey(CalendarMgr.CEventId* self) => (ATL.ValueHandle*)((nint)self + 4);

    /// <summary>
    /// Replaces the key stored at offset 4 through eom. The source handle is left in place.
    /// </summary>
    internal static unsafe void SetEventKey(CalendarMgr.CEventId* self, ATL.ValueHandle* PluginEventId) => eom((ATL.ValueHandle*)((nint)self + 4), PluginEventId);

    internal static unsafe iCalendar.CEventId* GetEventIdentifier(CalendarMgr.CEventId* self) => (iCalendar.CEventId*)((nint)self + 8);

    internal static unsafe bool GetEventFlag(CalendarMgr.CEventId* self) => *(byte*)((nint)self + 16) != 0;

    /// <summary>
    /// The value is stored as an int and returned as uint, so a stored -1 comes back as 4294967295.
    /// </summary>
    internal static unsafe uint GetEventSequence(CalendarMgr.CEventId* self) => (uint)*(int*)((nint)self + 20);

    /// <summary>
    /// Copies the fields in layout order: calendar id at 0, event key at 4, event identifier at 8,
    /// a one-byte flag at 16 and the sequence at 20. A new field must be added here as well, or it
    /// will stay uncopied.
    /// </summary>
    internal static unsafe CalendarMgr.CEventId* CopyEventId(CalendarMgr.CEventId* self, CalendarMgr.CEventId* source) {
        eqw((CalendarMgr.CCalendarId*)self, (CalendarMgr.CCalendarId*)source);
        eom((ATL.ValueHandle*)((nint)self + 4), (ATL.ValueHandle*)((nint)source + 4));
        eqv((iCalendar.CEventId*)((nint)self + 8), (iCalendar.CEventId*)((nint)source + 8));
        *(bool*)((nint)self + 16) = *(bool*)((nint)source + 16);
        *(int*)((nint)self + 20) = *(int*)((nint)source + 20);
        return (CalendarMgr.CEventId*)self;
    }

    internal static unsafe void ClearPublishedCalendarViewId(CalendarMgr.CPublishedCalendarViewId* self) => eol((ATL.ValueHandle*)self);

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe CalendarMgr.CPublishedCalendarViewId* CopyPublishedCalendarViewId(CalendarMgr.CPublishedCalendarViewId* self, CalendarMgr.CPublishedCalendarViewId* source) {
        // Copy goes through eok, while assignment below goes through eom. The two paths use
        // different helpers on the same handle.
        eok((ATL.ValueHandle*)self, (ATL.ValueHandle*)source);
        return (CalendarMgr.CPublishedCalendarViewId*)self;
    }

    internal static unsafe CalendarMgr.CPublishedCalendarViewId* AssignPublishedCalendarViewId(CalendarMgr.CPublishedCalendarViewId* self, CalendarMgr.CPublishedCalendarViewId* source) {
        eom((ATL.ValueHandle*)self, (ATL.ValueHandle*)source);
        return (CalendarMgr.CPublishedCalendarViewId*)self;
    }

    internal static unsafe iCalendar.CFilter* AssignFilter(iCalendar.CFilter* self, iCalendar.CFilter* source) => self;

    /// <summary>
    /// Every event matches, whatever its contents.
    /// </summary>
    internal static unsafe bool MatchesAllEvents(iCalendar.CBooleanFilter* self, iCalendar.CEvent* calendarEvent) => true;

    internal static unsafe iCalendar.CBooleanFilter* AssignBooleanFilter(iCalendar.CBooleanFilter* self, iCalendar.CBooleanFilter* source) => self;

    /// <summary>
    /// True exactly when eoh reports false for the address characters.
    /// </summary>
    internal static unsafe bool IsValidRfc822Address(CRfc822Address* self) => !eoh((ATL.NativeChars*)self);
}
