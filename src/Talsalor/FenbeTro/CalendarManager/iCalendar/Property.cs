/*
 * Wraps a native iCalendar property pointer without copying it and exposes the property's
 * parameters through a Parameters object that views memory twelve bytes into the native object.
 * Dispose or the finalizer calls DESTROY_OBJECTS, and UnWrap returns the raw pointer to other
 * internal code.
 */
using System;
using System.Runtime.InteropServices;
using iCalendar;
using DirectoryUtils;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	public partial class Property : MarshalByRefObject, IDisposable
	{
		private unsafe CProperty* m_pProperty;
		internal unsafe Property(CProperty* pProperty)
		{
			m_pProperty = pProperty;
		}

		/// <summary>
		/// With no native object behind it, UnWrap returns null.
		/// </summary>
		internal unsafe Property()
		{
			m_pProperty = null;
		}

		/// <summary>
		/// Chains to the three-argument constructor, passing a newly made Parameters.
		/// </summary>
		public Property(PropertyName name, String mainValue)
			: this(name, new Parameters(), mainValue)
		{
		}

		~Property()
		{
			Dispose(false);
		}

		public unsafe Parameters Params
		{
			// Each read builds a new Parameters over the same native memory.
			get { return new Parameters((CParameters*)(((byte*)m_pProperty) + 12)); }
		}

		/***************** INTERNAL ***************/
		internal virtual unsafe CProperty* UnWrap()
		{
			return m_pProperty;
		}

		/***************** OVERIDABLES ***************/
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool Disposing)
		{
			if (!Disposing)
			{
				DESTROY_OBJECTS();
				return;
			}
			DESTROY_OBJECTS();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
