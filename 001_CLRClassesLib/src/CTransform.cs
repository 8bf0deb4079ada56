/*
 * Declares a 96-byte opaque value type. Its static Copy and Destroy methods pass their pointers
 * directly to Module1 functions.
 */
using Microsoft.VisualC;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[DebugInfoInPDB, MiscellaneousBits(64), NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 96)]
internal struct CTransform
{
    [SpecialName]
    public static unsafe void Copy(CTransform* a, CTransform* b)
    {
        Module1.fc(a, b);
    }
    [SpecialName]
    public static unsafe void Destroy(CTransform* a)
    {
        Module1.fd(a);
    }
}
