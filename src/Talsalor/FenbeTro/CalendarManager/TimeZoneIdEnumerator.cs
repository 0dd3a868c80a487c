namespace Talsalor.FenbeTro.CalendarManager
{
  using System;
  using System.Xml.Serialization;
  using Microsoft.VisualC;
  using CalendarMgr = global::CalendarMgr;
  
  public /* managed */ partial class TimeZoneIdEnumerator : IDisposable
  {
    
    private unsafe CalendarMgr.CTimeZoneIdEnumerator* m_pTimeZoneIdEnumerator;
    private DateTime m_Version;
    private uint m_StartErrorCode;
    
    /// <summary>
    /// Boxes the DateTime, so callers must cast the result back to DateTime.
    /// </summary>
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
      // Starts at 1601-01-01 UTC, the Windows file-time epoch.
      DateTime v2 = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      m_Version = v2;
    }
    
    protected virtual unsafe void Dispose(bool p)
    {
      CalendarMgr.CTimeZoneIdEnumerator* v1 = m_pTimeZoneIdEnumerator;
      if (v1 != null)
      {
        Module1.DestroyTimeZoneEnumerator(v1, 1u);
      }
      m_pTimeZoneIdEnumerator = null;
    }
    
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
