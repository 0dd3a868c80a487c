/*
 * Changes a mailbox's size and message count through a native call on the mailbox's handle. It
 * returns false when that call fails with error 0x718, and throws UnmanagedApiException for any
 * other failure code.
 */
using Talsalor.FenbeTro.MailboxManager;
using Talsalor.FenbeTro.MailUtil;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Talsalor.FenbeTro.MailCmn
{
    public class MailboxQuota : MarshalByRefObject
    {		
	    [return: MarshalAs(UnmanagedType.U1)]
	    public static unsafe bool ChangeMailboxSize(Mailbox mailbox, int deltaMsgSizeBytes, int deltaNoMsgs, [MarshalAs(UnmanagedType.U1)] bool unconditional)
	    {
		    #region Locals
		    bool br;
		    uint t;
		    _tMailbox* tMailboxPtr;
		    // mailbox must be non-null, or this call throws before any native work starts.
		    IntPtr t2 = mailbox.GetHandle();
		    tMailboxPtr = (_tMailbox*)t2.ToPointer();
		    #endregion

		    // Only a native result of exactly 1 counts as success; the unconditional flag is
		    // passed as 1 or 0.
		    br = (bool)(1 == Module1.ChangeMailboxSizeByHandle(tMailboxPtr, deltaMsgSizeBytes, deltaNoMsgs, unconditional ? 1 : 0));
		    if (!br)
		    {
			    t = Module1.GetLastError();
			    // Every other code, including 0, is thrown with the code attached; only 0x718
			    // becomes a plain false.
			    if (t != 0x718)
			    {
				    throw new UnmanagedApiException("MailCmn::WithinMailboxQuotaLimitsByHandle", t);
			    }
			    return false;
		    }
		    return true;
	    }
    }
}
