// Stand-in for the Windows API functions that the native layer calls: the thread's last error,
// FormatMessageA over the system error texts, WideCharToMultiByte, lstrlenW, the BSTR and VARIANT
// helpers, InterlockedExchange, GetVersion and wcscpy_s.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

internal unsafe partial class Module1
{
    [ThreadStatic]
    private static uint t_lastError;

    private static uint s_versionCheckFlags;
    private static bool s_isWin9x;

    internal static void SetLastError(uint dwErrCode) => t_lastError = dwErrCode;

    internal static uint GetLastError() => t_lastError;

    private const uint FormatMessageFromSystem = 0x1000;

    /// <summary>
    /// The system message table for the error codes the library reports.
    /// </summary>
    private static readonly Dictionary<uint, string> s_systemMessages = new Dictionary<uint, string>
    {
        { 0, "The operation completed successfully." },
        { 1, "Incorrect function." },
        { 2, "The system cannot find the file specified." },
        { 3, "The system cannot find the path specified." },
        { 5, "Access is denied." },
        { 8, "Not enough memory resources are available to process this command." },
        { 13, "The data is invalid." },
        { 32, "The process cannot access the file because it is being used by another process." },
        { 50, "The request is not supported." },
        { 87, "The parameter is incorrect." },
        { 122, "The data area passed to a system call is too small." },
        { 183, "Cannot create a file when that file already exists." },
        { 1413, "Invalid index." },
        { 1609, "The handle is in an invalid state." },
        { 1816, "Not enough quota is available to process this command." },
        { 1168, "Element not found." },
    };

    /// <summary>
    /// Writes the system text of dwMessageId into lpBuffer and returns its length, or 0 with last
    /// error 317 when the code has no text, or 122 when the buffer is too small.
    /// </summary>
    internal static uint FormatMessageA(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, sbyte* lpBuffer, uint nSize, sbyte** Arguments)
    {
        if ((dwFlags & FormatMessageFromSystem) == 0 || !s_systemMessages.TryGetValue(dwMessageId, out string text))
        {
            SetLastError(317);
            return 0;
        }
        byte[] bytes = Encoding.ASCII.GetBytes(text + "\r\n");
        if (bytes.Length >= nSize)
        {
            SetLastError(122);
            return 0;
        }
        for (int i = 0; i < bytes.Length; i++)
        {
            lpBuffer[i] = (sbyte)bytes[i];
        }
        lpBuffer[bytes.Length] = 0;
        return (uint)bytes.Length;
    }

    /// <summary>
    /// Converts cchWideChar UTF-16 units (-1: up to and with the terminator) to the code page.
    /// With cbMultiByte 0 it returns the size needed; a short buffer gives 0 and last error 122.
    /// </summary>
    internal static int WideCharToMultiByte(uint CodePage, uint dwFlags, char* lpWideCharStr, int cchWideChar, sbyte* lpMultiByteStr, int cbMultiByte, sbyte* lpDefaultChar, int* lpUsedDefaultChar)
    {
        if (cchWideChar < 0)
        {
            cchWideChar = lstrlenW(lpWideCharStr) + 1;
        }
        Encoding encoding = CodePage == 0 || CodePage == 65001 ? Encoding.UTF8 : Encoding.GetEncoding((int)CodePage);
        int nBytes = encoding.GetByteCount(lpWideCharStr, cchWideChar);
        if (cbMultiByte == 0)
        {
            return nBytes;
        }
        if (nBytes > cbMultiByte)
        {
            SetLastError(122);
            return 0;
        }
        return encoding.GetBytes(lpWideCharStr, cchWideChar, (byte*)lpMultiByteStr, cbMultiByte);
    }

    internal static int lstrlenW(char* lpString)
    {
        int n = 0;
        if (lpString != null)
        {
            while (lpString[n] != '\0')
            {
                n++;
            }
        }
        return n;
    }

    /// <summary>
    /// A BSTR is a 4-byte byte length followed by the characters and a terminator, on the native
    /// heap; the BSTR points after the length.
    /// </summary>
    internal static char* SysAllocStringByteLen(char* psz, uint len)
    {
        byte* p = (byte*)malloc(len + 6);
        *(uint*)p = len;
        if (psz != null)
        {
            Buffer.MemoryCopy(psz, p + 4, len, len);
        }
        p[len + 4] = 0;
        p[len + 5] = 0;
        return (char*)(p + 4);
    }

    internal static uint SysStringByteLen(uint bstr) => bstr == 0 ? 0 : *(uint*)(bstr - 4);

    internal static void SysFreeString(char* bstr)
    {
        if (bstr != null)
        {
            free((byte*)bstr - 4);
        }
    }

    /// <summary>
    /// VARIANT: the type at 0, the value at 8. A BSTR value is copied, anything else by value.
    /// </summary>
    internal static int VariantCopy(tagVARIANT* pvargDest, tagVARIANT* pvargSrc)
    {
        const short VT_BSTR = 8;
        if (*(short*)pvargDest == VT_BSTR)
        {
            SysFreeString((char*)*((int*)pvargDest + 2));
        }
        Buffer.MemoryCopy(pvargSrc, pvargDest, 16, 16);
        if (*(short*)pvargSrc == VT_BSTR && *((int*)pvargSrc + 2) != 0)
        {
            uint bstr = (uint)*((int*)pvargSrc + 2);
            *((int*)pvargDest + 2) = (int)SysAllocStringByteLen((char*)bstr, SysStringByteLen(bstr));
        }
        return 0;
    }

    internal static void* InterlockedExchange(int* Target, void* Value) => (void*)Interlocked.Exchange(ref *Target, (int)Value);

    /// <summary>
    /// An NT-family version word: the high bit clear.
    /// </summary>
    internal static uint GetVersion() => (uint)(Environment.OSVersion.Version.Major & 0xFF) | ((uint)(Environment.OSVersion.Version.Minor & 0xFF) << 8);

    internal static bool QueryPlatformSupport(uint dwLevel) => true;

    /// <summary>
    /// Copies _S2 with its terminator into _S1 of _S1max characters: 22 (EINVAL) for a null
    /// argument, 34 (ERANGE) when it does not fit, 0 otherwise.
    /// </summary>
    internal static int wcscpy_s(char* _S1, uint _S1max, char* _S2)
    {
        if (_S1 == null || _S2 == null)
        {
            return 22;
        }
        uint n = (uint)lstrlenW(_S2) + 1;
        if (n > _S1max)
        {
            if (_S1max > 0)
            {
                _S1[0] = '\0';
            }
            return 34;
        }
        Buffer.MemoryCopy(_S2, _S1, _S1max * 2L, n * 2L);
        return 0;
    }
}
