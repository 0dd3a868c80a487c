/*
 * Walks a native list of time zone ids and turns each entry into a managed iCalendar.TimeZoneId
 * through the standard IEnumerator pattern. The constructor takes ownership of a native enumerator
 * pointer and reads the list's head position. MoveNext then fetches one entry per call until the
 * position becomes null. Dispose destroys the native enumerator and clears both pointers, after
 * which MoveNext returns false.
 */
namespace Talsalor.FenbeTro.CalendarManager
{
  using System;
  using System.Collections.Generic;
  using System.Xml.Serialization;
  using Microsoft.VisualC;
  using CalendarMgr = global::CalendarMgr;
  
  public /* managed */ partial class TimeZoneIdEnumerator : IEnumerator<iCalendar.TimeZoneId>, IDisposable
  {
    
    private unsafe CalendarMgr.CTimeZoneIdEnumerator* m_pTimeZoneIdEnumerator;
    private DateTime m_Version;
    private uint m_StartErrorCode;
    private unsafe __POSITION* m_Position;
    private iCalendar.TimeZoneId m_Current;
    
    public virtual ValueType Version
    {
      get
      {
        return m_Version;
      }
    }
    
    internal unsafe TimeZoneIdEnumerator(CalendarMgr.CTimeZoneIdEnumerator* pOther)
      : base()
    {
      m_pTimeZoneIdEnumerator = pOther;
      // Set to midnight, 1 January 1601 UTC, and never changed by the code here.
      m_Version = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      // The enumerator pointer is read as a list, so the position starts at that list's head.
      m_Position = Module1.GetTimeZoneHeadPosition((TimeZoneIdList*)pOther);
    }
    
    /// <summary>
    /// Advances to the next time zone id of the native list.
    /// </summary>
    public virtual unsafe bool MoveNext()
    {
      __POSITION* position = m_Position;
      if (position == null)
        return false;
      // GetNextTimeZone returns the entry at the local position and moves that position on; the
      // native id is copied into a new managed string.
      m_Current = new iCalendar.TimeZoneId(new string(Module1.GetNextTimeZone((TimeZoneIdList*)m_pTimeZoneIdEnumerator, &position)->Id()));
      // The position is stored only after the entry was read, so a null position means the last
      // entry has already been returned.
      m_Position = position;
      return true;
    }
    
    /// <summary>Sets the enumerator to its initial position, which is before the first element in the collection.</summary>
    public virtual unsafe void Reset()
    {
      m_Position = Module1.GetTimeZoneHeadPosition((TimeZoneIdList*)m_pTimeZoneIdEnumerator);
      m_Current = null;
    }
    
    /// <summary>Gets the current time zone id; null before the first MoveNext.</summary>
    public virtual iCalendar.TimeZoneId Current
    {
      get
      {
        return m_Current;
      }
    }
    
    object System.Collections.IEnumerator.Current
    {
      get
      {
        return m_Current;
      }
    }
    
    protected virtual unsafe void Dispose(bool p)
    {
      CalendarMgr.CTimeZoneIdEnumerator* pEnumerator = m_pTimeZoneIdEnumerator;
      if (pEnumerator != null)
      {
        Module1.DestroyTimeZoneEnumerator(pEnumerator, 1u);
      }
      // Clearing the pointer makes a second Dispose skip the native destroy call.
      m_pTimeZoneIdEnumerator = null;
      m_Position = null;
    }
    
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
