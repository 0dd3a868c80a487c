/*
 * Wraps native iCalendar property objects in managed classes. Each class keeps a raw pointer to
 * its native counterpart, hands that pointer to code in the same assembly through UnWrap, and
 * passes disposal on to its base class. Text-valued and date-time-valued kinds derive from
 * TextProperty and DateTimeProperty, which add their own pointer fields, and DateTimeProperty
 * reads its UTC, local and floating flags through Module1 helpers. The second namespace holds
 * CalendarId, which keeps a calendar identifier as a managed string.
 */
namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	/// <summary>
	/// Managed wrapper for a native transparency property; the native object is reached only
	/// through m_pTransparencyProperty.
	/// </summary>
	public sealed class TransparencyProperty : Property
	{
		/// <summary>
		/// Raw native pointer. Nothing in this class assigns it, so it keeps whatever value the
		/// rest of the class sets, or null by default.
		/// </summary>
		private unsafe global::iCalendar.CTransparencyProperty* m_pTransparencyProperty;

		/// <summary>
		/// Returns the stored pointer as is, with no null check, so internal callers must check it
		/// before dereferencing.
		/// </summary>
		internal unsafe global::iCalendar.CTransparencyProperty* UnWrap()
		{
			return m_pTransparencyProperty;
		}

		/// <summary>
		/// Both branches end in base.Dispose with the same flag, so Property's disposal logic runs
		/// whether the call comes from Dispose() (true) or from a finalizer (false). The class has
		/// no cleanup of its own.
		/// </summary>
		protected override sealed void Dispose(bool p)
		{
			// The true branch returns early so the false-path base call below never runs a second
			// time.
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class DurationProperty : Property
	{
		private unsafe global::iCalendar.CDurationProperty* m_pDurationProperty;

		internal unsafe global::iCalendar.CDurationProperty* UnWrap()
		{
			return m_pDurationProperty;
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class RDateProperty : Property
	{
		private unsafe global::iCalendar.CRDateProperty* m_pRDateProperty;

		internal unsafe global::iCalendar.CRDateProperty* UnWrap()
		{
			return m_pRDateProperty;
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class ExDateProperty : Property
	{
		private unsafe global::iCalendar.CExDateProperty* m_pExDateProperty;

		internal unsafe global::iCalendar.CExDateProperty* UnWrap()
		{
			return m_pExDateProperty;
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class RRuleProperty : Property
	{
		private unsafe global::iCalendar.CRRuleProperty* m_pRRuleProperty;

		/// <summary>
		/// Unlike the other wrappers, this returns the native pointer cast to the base CProperty
		/// type rather than CRRuleProperty, so callers get only the base interface.
		/// </summary>
		internal unsafe global::iCalendar.CProperty* UnWrap()
		{
			return (global::iCalendar.CProperty*)(m_pRRuleProperty);
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class UidProperty : Property
	{
		private unsafe global::iCalendar.CUidProperty* m_pUidProperty;

		internal unsafe global::iCalendar.CUidProperty* UnWrap()
		{
			return m_pUidProperty;
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public partial class TextProperty : Property
	{
		private unsafe global::iCalendar.CTextProperty* m_pTextProperty;

		/// <summary>
		/// Parameterless internal constructor that leaves the text pointer null; a derived kind
		/// such as CommentProperty can be built this way and then use its own pointer field.
		/// </summary>
		internal unsafe TextProperty()
		{
			this.m_pTextProperty = null;
		}
		/// <summary>
		/// Chains to the three-argument constructor with a newly built Parameters object, so
		/// callers can pass just a name and a value.
		/// </summary>
		public TextProperty(PropertyName name, string mainValue)
			: this(name, new Parameters(), mainValue)
		{
		}

		/// <summary>
		/// Virtual, but the subclasses below declare UnWrap with a different return type, which
		/// hides this method rather than overriding it. A call through a TextProperty reference
		/// therefore returns m_pTextProperty, not the subclass pointer.
		/// </summary>
		internal virtual unsafe global::iCalendar.CTextProperty* UnWrap()
		{
			return m_pTextProperty;
		}

		protected override void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class CommentProperty : TextProperty
	{
		private unsafe global::iCalendar.CCommentProperty* m_pCommentProperty;

		/// <summary>
		/// Returns the comment-specific pointer. This is a separate field from the inherited
		/// m_pTextProperty, and the two are not kept in sync anywhere shown.
		/// </summary>
		internal unsafe global::iCalendar.CCommentProperty* UnWrap()
		{
			return m_pCommentProperty;
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class DescriptionProperty : TextProperty
	{
		private unsafe global::iCalendar.CDescriptionProperty* m_pDescriptionProperty;

		internal unsafe global::iCalendar.CDescriptionProperty* UnWrap()
		{
			return m_pDescriptionProperty;
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class LocationProperty : TextProperty
	{
		private unsafe global::iCalendar.CLocationProperty* m_pLocationProperty;

		internal unsafe global::iCalendar.CLocationProperty* UnWrap()
		{
			return m_pLocationProperty;
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class ResourcesProperty : TextProperty
	{
		private unsafe global::iCalendar.CResourcesProperty* m_pResourcesProperty;

		internal unsafe global::iCalendar.CResourcesProperty* UnWrap()
		{
			return m_pResourcesProperty;
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class SummaryProperty : TextProperty
	{
		private unsafe global::iCalendar.CSummaryProperty* m_pSummaryProperty;

		internal unsafe global::iCalendar.CSummaryProperty* UnWrap()
		{
			return m_pSummaryProperty;
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class ContactProperty : TextProperty
	{
		private unsafe global::iCalendar.CContactProperty* m_pContactProperty;

		internal unsafe global::iCalendar.CContactProperty* UnWrap()
		{
			return m_pContactProperty;
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public partial class DateTimeProperty : Property
	{
		private unsafe global::iCalendar.CDateTimeProperty* m_pDateTimeProperty;

		/// <summary>
		/// Leaves m_pDateTimeProperty null. If the pointer is still null, the isUtc, isLocalTime
		/// and isFloating getters pass null to Module1.
		/// </summary>
		internal unsafe DateTimeProperty()
		{
			this.m_pDateTimeProperty = null;
		}
		/// <summary>
		/// Chains to the (name, Parameters, bool) constructor with a new Parameters object, passing
		/// now through unchanged.
		/// </summary>
		public DateTimeProperty(PropertyName name, bool now)
			: this(name, new Parameters(), now)
		{
		}
		
		/// <summary>
		/// Each flag getter hands the raw pointer to a Module1 helper on every read. Nothing is
		/// cached, so the result follows the current native state.
		/// </summary>
		public unsafe bool isUtc {
			get {
				return Module1.getDatePropertyIsUtc(this.m_pDateTimeProperty);
			}
		}
		public unsafe bool isLocalTime {
			get {
				return Module1.getDatePropertyIsLocal(this.m_pDateTimeProperty);
			}
		}
		public unsafe bool isFloating {
			get {
				return Module1.getDatePropertyIsFloating(this.m_pDateTimeProperty);
			}
		}

		/// <summary>
		/// Hidden by the UnWrap methods in CreatedProperty, TimeStampProperty and
		/// LastModifiedProperty, in the same way as TextProperty.UnWrap.
		/// </summary>
		internal virtual unsafe global::iCalendar.CDateTimeProperty* UnWrap()
		{
			return m_pDateTimeProperty;
		}

		protected override void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class CreatedProperty : DateTimeProperty
	{
		private unsafe global::iCalendar.CCreatedProperty* m_pCreatedProperty;

		internal unsafe global::iCalendar.CCreatedProperty* UnWrap()
		{
			return m_pCreatedProperty;
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class TimeStampProperty : DateTimeProperty
	{
		private unsafe global::iCalendar.CTimeStampProperty* m_pTimeStampProperty;

		internal unsafe global::iCalendar.CTimeStampProperty* UnWrap()
		{
			return m_pTimeStampProperty;
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
	public sealed class LastModifiedProperty : DateTimeProperty
	{
		private unsafe global::iCalendar.CLastModifiedProperty* m_pLastModifiedProperty;

		internal unsafe global::iCalendar.CLastModifiedProperty* UnWrap()
		{
			return m_pLastModifiedProperty;
		}

		protected override sealed void Dispose(bool p)
		{
			if ( p) {
				try {
				}
				finally {
					base.Dispose(true);
				}
				return;
			}
			try {
			}
			finally {
				base.Dispose(false);
			}
		}
	}
}

namespace Talsalor.FenbeTro.CalendarManager
{
	/// <summary>
	/// Holds a calendar identifier as an immutable managed string, built either from a native id or
	/// directly from text.
	/// </summary>
	public class CalendarId
	{
		private string m_Id;

		/// <summary>
		/// Reinterprets the native CCalendarId pointer as ATL.NativeTimeZoneId* before passing it
		/// to getAsciiCalendarId. new string then copies the returned characters up to the
		/// terminating null into managed memory, so m_Id does not depend on the native buffer
		/// afterwards.
		/// </summary>
		internal unsafe CalendarId(CalendarMgr.CCalendarId* calendarId)
		{
			this.m_Id = new string(Module1.getAsciiCalendarId((ATL.NativeTimeZoneId*)calendarId));
		}
		/// <summary>
		/// Stores the argument without validation; a null or empty string is kept as given.
		/// </summary>
		public CalendarId(string calendarId)
		{
			this.m_Id = calendarId;
		}

		/// <summary>
		/// Returns the stored identifier unchanged, so it is null if the string constructor
		/// received null.
		/// </summary>
		public override string ToString()
		{
			return this.m_Id;
		}
	}
}
