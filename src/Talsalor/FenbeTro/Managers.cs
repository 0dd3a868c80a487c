/*
 * Starts and stops four native managers as one unit behind a static lock and flag, and reports
 * native failures as UnmanagedApiException. Init runs the four init calls in order and throws with
 * Module1.GetLastError on the first one that returns false. Term runs the four terminate calls and
 * clears the flag, and Initialized reads the flag under the same lock. UnmanagedApiException
 * carries a source name, a numeric code and an explanation, either given or taken from
 * FormatMessage, and round-trips all three through serialization. The remaining structs are
 * fixed-size native layouts whose copy and release steps are forwarded to Module1 functions.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Talsalor.FenbeTro {
    public class Managers {
        /// <summary>
        /// Guards m_Initialized. Init, Term and Initialized all lock it, so a Term can't run while
        /// an Init is partway through its calls.
        /// </summary>
        private static object m_StaticLock = new object();
        /// <summary>
        /// Set only after all four init calls succeed, and cleared at the end of Term.
        /// </summary>
        private static bool m_Initialized = false;

        /// <summary>
        /// Starts the managers that Term stops, in dependency order: the mail server, domains,
        /// mailboxes, then mail folders. Calling it again once started does nothing.
        /// </summary>
        public static void Init() {
            lock (Managers.m_StaticLock) {
                if (Managers.m_Initialized) {
                    return;
                }
                // || short-circuits, so the first false stops the sequence and the later managers
                // are not started. GetLastError is read straight afterwards, before anything else
                // runs, so its code comes from the failing call.
                if (!Module1.InitMailServerManager() || !Module1.InitDomainManager() || !Module1.InitMailboxManager() || !Module1.InitMailFolderManager()) {
                    throw new UnmanagedApiException("Managers::Init", Module1.GetLastError());
                }
                // Reached only when all four calls succeeded. After a throw the flag stays false,
                // and the next Init runs all four calls again.
                Managers.m_Initialized = true;
            }
        }

        /// <summary>
        /// Does nothing unless Init has finished. The terminate calls return nothing, so no failure
        /// can be reported here.
        /// </summary>
        public static void Term() {
            lock (Managers.m_StaticLock) {
                if (!Managers.m_Initialized) {
                    return;
                }
                {
                    // Managers are terminated in this order: mailboxes, mail folders, domains,
                    // then the mail server. Keep this order when adding managers.
                    Module1.TermMailboxManager();
                    Module1.TermMailFolderManager();
                    Module1.TermDomainManager();
                    Module1.TermMailServerManager();
                    // Clearing the flag lets a later Init start the managers again.
                    Managers.m_Initialized = false;
                }
            }
        }
        
        public static bool Initialized {
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                bool result;
                // Locked so the value read is consistent with any Init or Term running on another
                // thread.
                lock (Managers.m_StaticLock) {
                    result = Managers.m_Initialized;
                }
                return result;
            }
        }
    }
    
    /// <summary>
    /// GetObjectData writes the three fields and the protected constructor reads them back under
    /// the same key names, so renaming a key in one place breaks the other.
    /// </summary>
    [Serializable]
    public class UnmanagedApiException: System.ApplicationException {
        /// <summary>
        /// Kept apart from Exception.Source; ToString shows this value.
        /// </summary>
        private string m_Source;
        private uint m_ErrorCode;
        private string m_Explanation;

        /// <summary>
        /// Copies the three fields from src. The base exception's message and inner exception are
        /// not carried over.
        /// </summary>
        public UnmanagedApiException(Talsalor.FenbeTro.UnmanagedApiException src) {
            this.m_Source = src.m_Source;
            this.m_ErrorCode = src.m_ErrorCode;
            this.m_Explanation = src.m_Explanation;
        }

        public UnmanagedApiException(string source, uint errorCode, string explanation) {
            this.m_Source = source;
            this.m_ErrorCode = errorCode;
            this.m_Explanation = explanation;
        }

        /// <summary>
        /// The explanation is the system text of the error code, as FormatMessage gives it; empty
        /// when the code has none.
        /// </summary>
        public unsafe UnmanagedApiException(string source, uint errorCode) {
            this.m_Source = source;
            this.m_ErrorCode = errorCode;
            // The 512-element stack buffer matches the size passed to FormatMessage, so the
            // message text is bounded by it.
            sbyte* buffer = stackalloc sbyte[512];
            // FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS
            uint length = Module1.FormatMessage(0x1200u, null, errorCode, 0u, buffer, 512u, null);
            // Only the returned length is copied. TrimEnd strips trailing whitespace, such as the
            // line break that system message text ends with.
            this.m_Explanation = new string(buffer, 0, (int)length).TrimEnd();
        }

        /// <summary>
        /// Deserialization constructor; each key must match what GetObjectData writes.
        /// </summary>
        protected UnmanagedApiException(SerializationInfo info, StreamingContext context) : base(info, context) {
            this.m_Source = info.GetString("m_Source");
            this.m_ErrorCode = info.GetUInt32("m_ErrorCode");
            this.m_Explanation = info.GetString("m_Explanation");
        }

        /// <summary>
        /// These are static fields rather than constants, assigned in the static constructor. So
        /// they can't be used as case labels or attribute arguments, and they can be reassigned at
        /// run time.
        /// </summary>
        public static int ErrorSuccess;
        
        public static int ErrorInvalidFunction;
        
        public static int ErrorFileNotFound;
        
        public static int ErrorPathNotFound;
        
        public static int ErrorAccessDenied;
        
        public static int ErrorInvalidData;
        
        public static int ErrorInvalidParameter;
        
        public static int ErrorAlreadyExists;
        
        public static int ErrorInvalidHandleState;
        
        public static int ErrorSharingViolation;
        
        public static int ErrorInvalidIndex;
        
        public static int ErrorNotFound;

        /// <summary>
        /// Runs before the type is first used, so the fields hold these values by the time any code
        /// reads them.
        /// </summary>
        static UnmanagedApiException() {
            ErrorSuccess = 0;
            ErrorInvalidFunction = 1;
            ErrorFileNotFound = 2;
            ErrorPathNotFound = 3;
            ErrorAccessDenied = 5;
            ErrorInvalidData = 13;
            ErrorInvalidParameter = 87;
            ErrorAlreadyExists = 183;
            ErrorInvalidHandleState = 1609;
            ErrorSharingViolation = 32;
            ErrorInvalidIndex = 1413;
            ErrorNotFound = 1168;
        }

        /// <summary>
        /// Adds the three fields before calling the base, so the base's own data is stored
        /// alongside them.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("m_Source", this.m_Source);
            info.AddValue("m_ErrorCode", this.m_ErrorCode);
            info.AddValue("m_Explanation", this.m_Explanation);
            base.GetObjectData(info, context);
        }

        public uint ErrorCode {
            get {
                return this.m_ErrorCode;
            }
        }

        /// <summary>
        /// Example: code 87, source Managers::Init and explanation X give Unmanaged API error 87 in
        /// Managers::Init: X.
        /// </summary>
        public override string ToString() {
            return string.Format("Unmanaged API error {0} in {1}: {2}", this.m_ErrorCode, this.m_Source, this.m_Explanation);
        }
    }
}
namespace Talsalor.FenbeTro.MailServerManager {
    /// <summary>
    /// Pairs a family name with a property name as raw pointers. The constructor stores the
    /// pointers as given, without copying the text, so the strings must outlive the struct.
    /// </summary>
    [Serializable]
    public unsafe struct MailServerProperty {
        internal sbyte* m_FamilyName;
        internal sbyte* m_PropertyName;

        internal MailServerProperty(sbyte* Family, sbyte* Property) {
            m_FamilyName = Family;
            m_PropertyName = Property;
        }
    }
}
namespace ATL {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Microsoft.VisualC;
    
    /// <summary>
    /// Four-byte native value whose copy step goes to Module1.ctor and whose release step goes to
    /// Module1.DestructorH.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal unsafe struct ValueBox {
        [SpecialName]
        public static void AssignValue(ValueBox* p, ValueBox* s) {
            Module1.ctor(p, s);
        }
        
        [SpecialName]
        public static void ReleaseValue(ValueBox* p) {
            Module1.DestructorH(p);
        }
    }
}
/// <summary>
/// 28-byte native layout with a 12-byte node type. That node size fits a next link at 0, a previous
/// link at 4 and a 4-byte element at 8, matching the layout the Module1 list helpers read.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=28)]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
internal unsafe struct SlotRecord {

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=12)]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal unsafe struct CNode {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public static void AssignSlotRecord(SlotRecord* p, SlotRecord* s) {
    }
}
/// <summary>
/// 28-byte native layout whose nested entry type is 16 bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=28)]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
internal unsafe struct BlockRecord {

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=16)]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal unsafe struct CAssoc {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public static void AssignBlockRecord(BlockRecord* p, BlockRecord* s) {
    }
}
namespace ATL {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Microsoft.VisualC;
    
    /// <summary>
    /// Same four-byte shape as ValueBox: copying goes to Module1.ctor and releasing to
    /// Module1.DestructorH.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=4)]
    [MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    internal unsafe struct ValueHandle {
        [SpecialName]
        public static void AssignHandle(ValueHandle* p, ValueHandle* s) {
            Module1.ctor(p, s);
        }
        
        [SpecialName]
        public static void ReleaseHandle(ValueHandle* p) {
            Module1.DestructorH(p);
        }

        /// <summary>
        /// Releases the string, leaving it empty.
        /// </summary>
        public void Cleanup() {
            // fixed pins this instance so the address handed to DestructorH stays valid even when
            // the struct sits in movable managed memory.
            fixed (ValueHandle* p = &this) {
                Module1.DestructorH(p);
            }
        }
    }
}
/// <summary>
/// 28-byte native layout with a 12-byte node type, the same sizes as SlotRecord.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=28)]
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
internal unsafe struct SegmentRecord {

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=12)]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal unsafe struct CNode {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public static void AssignSegmentRecord(SegmentRecord* p, SegmentRecord* s) {
    }
}
/// <summary>
/// 28-byte native layout with a 12-byte node type, the same sizes as SlotRecord.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=28)]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
internal unsafe struct ChunkRecord {

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=12)]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal unsafe struct CNode {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public static void AssignChunkRecord(ChunkRecord* p, ChunkRecord* s) {
    }
}
namespace iCalendar {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Microsoft.VisualC;
    
    [StructLayout(LayoutKind.Sequential, Size=4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe partial struct CDuration {
        /// <summary>
        /// Copying goes through Module1.operatorAssign and releasing through Module1.destructor,
        /// both acting on the four-byte value in place.
        /// </summary>
        [SpecialName]
        public static void AssignDuration(CDuration* p, CDuration* s) {
            Module1.operatorAssign(p, s);
        }
        
        [SpecialName]
        public static void ReleaseDuration(CDuration* p) {
            Module1.destructor(p);
        }
    }
}
/// <summary>
/// 28-byte native layout with a 12-byte node type, the same sizes as SlotRecord.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=28)]
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
internal unsafe struct CellRecord {

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=12)]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal unsafe struct CNode {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public static void AssignCellRecord(CellRecord* p, CellRecord* s) {
    }
}
