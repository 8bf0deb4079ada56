using System.Runtime.InteropServices;

/// <summary>
/// Three doubles, x, y and z, at byte offsets 0, 8 and 16.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct CPoint3
{
}

/// <summary>
/// The rotation matrix view of a CTransform: the same four rows of three doubles.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 96)]
internal struct ac
{
}

internal partial class Module1
{
    internal unsafe static void fc(CTransform* a, CTransform* b)
    {
        CTransformInit(a, b);
    }

    internal unsafe static void fd(CTransform* a)
    {
        CTransformDestroy(a);
    }

    /// <summary>
    /// Sets the three axis rows to the rotation by (cos, sin) within the work plane (as
    /// dmis_pol2cart numbers it); the offset row stays.
    /// </summary>
    internal unsafe static int math_for_rotmat(ac* matrix, double cos, double sin, int workplane)
    {
        double* plane = stackalloc double[9];
        plane[0] = cos; plane[1] = sin; plane[2] = 0.0;
        plane[3] = -sin; plane[4] = cos; plane[5] = 0.0;
        plane[6] = 0.0; plane[7] = 0.0; plane[8] = 1.0;
        double* unit = stackalloc double[3];
        double* cart = stackalloc double[3];
        for (int i = 0; i < 3; i++)
        {
            unit[0] = unit[1] = unit[2] = 0.0;
            unit[i] = 1.0;
            dmis_pol2cart(unit, cart, workplane);
            int row = cart[0] == 1.0 ? 0 : (cart[1] == 1.0 ? 1 : 2);
            dmis_pol2cart(plane + i * 3, (double*)((byte*)matrix + (row + 1) * 24), workplane);
        }
        return 1;
    }
}
