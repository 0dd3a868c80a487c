/*
 * Owns a zero-filled native time zone repository and hands out enumerators over its ids. Each
 * GetEnumerator call starts a new native enumeration wrapped in a TimeZoneIdEnumerator, whose
 * native enumerator is destroyed only by that wrapper's own Dispose. Disposing the repository
 * cleans up and frees the native block.
 */
namespace Talsalor.FenbeTro.CalendarManager
{
  using System;
  using System.Runtime.InteropServices;
  using System.Xml.Serialization;
  using Microsoft.VisualC;
  using ComTypes = global::System.Runtime.InteropServices.ComTypes;
  using CalendarMgr = global::CalendarMgr;
  
  public /* managed */ class TimeZoneRepository : MarshalByRefObject, IDisposable
  {
    
    private unsafe CalendarMgr.CTimeZoneRepository* m_pTimeZoneRepository;
    
    /// <summary>
    /// Creates an empty native repository; its time zone ids load on first enumeration.
    /// </summary>
    public unsafe TimeZoneRepository()
    {
      // calloc zero-fills the block, so the native repository starts with every field zero.
      m_pTimeZoneRepository = (CalendarMgr.CTimeZoneRepository*)Module1.calloc(1, (uint)sizeof(CalendarMgr.CTimeZoneRepository));
    }
    
    private void DestroyInstance()
    {
      ReleaseNativeRepository();
    }
    
    private unsafe void ReleaseNativeRepository()
    {
      CalendarMgr.CTimeZoneRepository* pRepository = m_pTimeZoneRepository;
      if (pRepository != null)
      {
        Module1.CleanupTimeZoneRepository(pRepository);
        Module1.operatorDelete(pRepository);
      }
      // Nulling the pointer makes a repeated release skip the cleanup.
      m_pTimeZoneRepository = null;
    }
    
    public unsafe TimeZoneIdEnumerator GetEnumerator()
    {
      return new TimeZoneIdEnumerator(Module1.StartTimeZoneIdEnumeration(m_pTimeZoneRepository));
    }
    
    internal unsafe CalendarMgr.CTimeZoneRepository* UnWrap()
    {
      // Ownership stays with this object; after Dispose this returns null.
      return m_pTimeZoneRepository;
    }
    
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool p)
    {
      // Both branches end in ReleaseNativeRepository, so the flag does not change what is freed.
      if (p)
      {
        DestroyInstance();
      }
      else
      {
        ReleaseNativeRepository();
      }
    }
    
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
