/*
 * Describes a 12-byte native contact identifier and tears it down by passing its address, viewed
 * as an ATL.ValueBox, to Module1.DestructorH.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using Talsalor.FenbeTro.MailUtil;
using Talsalor.FenbeTro.ContactManager;

namespace ContactMgr
{
	#region Native structure layouts
    [DebugInfoInPDB, MiscellaneousBits(64), NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct CContactId
    {
        [SpecialName]
        public static unsafe void Destruct(ContactMgr.CContactId* p)
        {
            // The pointer is reinterpreted, not converted, so the id's first bytes must have the
            // layout DestructorH expects.
            Module1.DestructorH((ATL.ValueBox*)p);
        }
    }
	#endregion
}
