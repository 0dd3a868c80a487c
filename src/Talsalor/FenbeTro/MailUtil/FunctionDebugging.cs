using Talsalor.FenbeTro.MailUtil;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Talsalor.FenbeTro.MailUtil;

public partial class FunctionDebugging : IDisposable
{
    private unsafe CFunctionDebugging* m_pDebugging;

    private unsafe void ReleaseNative()
    {
        // Reached only from Dispose(false). The native object is still freed with
        // DestructFunctionDebugging and then operatorDelete, and the missing Dispose() call is then
        // reported by an exception with code 170.
        CFunctionDebugging* debugging = m_pDebugging;
        if (debugging != null)
        {
            Module1.DestructFunctionDebugging(debugging);
            Module1.operatorDelete(debugging);
            throw new UnmanagedApiException("FunctionDebugging::~FunctionDebugging", 170u, "FunctionDebugging object not explicitly Dispose()d");
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool TurnOff()
    {
        // Passes an empty rule string to SetEventCaptureRules and returns its result.
        return SetEventCaptureRules(string.Empty);
    }

    /// <summary>
    /// Sets the server's event capture rules; an empty string turns capture off.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool SetEventCaptureRules(string rules)
    {
        fixed (byte* p = System.Text.Encoding.UTF8.GetBytes(rules + "\0"))
        {
            return Module1.SetEventCaptureRules((sbyte*)p);
        }
    }

    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool p)
    {
        if (p)
        {
            CFunctionDebugging* debugging = m_pDebugging;
            if (debugging != null)
            {
                Module1.DestructFunctionDebugging(debugging);
                Module1.operatorDelete(debugging);
            }

            // Cleared so that a later ReleaseNative finds nothing to free and does not throw.
            m_pDebugging = null;
            return;
        }

        ReleaseNative();
    }

    public void Dispose()
    {
        Dispose(p: true);
        GC.SuppressFinalize(this);
    }
}
