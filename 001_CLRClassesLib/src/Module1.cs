/*
 * Pointer-level 3D point and transform math over raw memory, built in the style of C++
 * constructors and operators. A CPoint3 is read as three consecutive doubles (x, y, z at byte
 * offsets 0, 8, 16). A CTransform is read as 96 bytes holding twelve doubles in four rows of
 * three: row 0 is what CTransformGetOffset reads, and rows 1 to 3 are set to an identity matrix by
 * CTransformSetIdentity. Each operation takes its target as self, changes it in place and usually
 * returns that same pointer so calls can chain. The caller owns every block, which comes from @new
 * and goes back through delete; the Destroy and Dispose methods are empty because the fields are
 * plain doubles. Workplane component permutations, a Givens helper and a quadrant-aware arctangent
 * complete the set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Allocates p0 bytes on the unmanaged HGlobal heap; blocks from here must be released with
    /// delete, which uses the matching FreeHGlobal.
    /// </summary>
    public static unsafe void* @new(uint p0) => (void*)Marshal.AllocHGlobal((int)p0);

    /// <summary>
    /// Declared extern with an unmanaged implementation; the result is marshaled as a one-byte bool
    /// and both arguments are raw 16-bit char pointers.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool UnzipOneFile(char* p0, char* p1);

    public static unsafe void delete(void* p0) => Marshal.FreeHGlobal((IntPtr)p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ZipOneFile(char* p0, char* p1);

    /// <summary>
    /// C-runtime-named wrappers forward straight to System.Math, so the methods below can call
    /// sqrt, fabs, sin, cos and atan by these names.
    /// </summary>
    public static double sin(double p0) => Math.Sin(p0);

    public static double fabs(double p0) => Math.Abs(p0);

    public static double atan(double p0) => Math.Atan(p0);

    public static double acos(double p0) => Math.Acos(p0);

    public static double cos(double p0) => Math.Cos(p0);

    public static double sqrt(double p0) => Math.Sqrt(p0);

    public static double atan2(double p0, double p1) => Math.Atan2(p0, p1);

    /// <summary>
    /// Keeps the C argument order (destination p0, source p1) and returns the destination. It maps
    /// onto Buffer.MemoryCopy, whose source comes first.
    /// </summary>
    public static unsafe void* memcpy(void* p0, void* p1, uint p2) { Buffer.MemoryCopy(p1, p0, p2, p2); return p0; }

    /// <summary>
    /// Default construction yields (0, 0, 0).
    /// </summary>
    internal unsafe static CPoint3* CPoint3Init(CPoint3* self)
    {
        *(double*)((byte*)self + 16) = 0.0;
        *(double*)((byte*)self + 8) = 0.0;
        *(double*)self = 0.0;
        return self;
    }

    internal unsafe static void CPoint3Destroy(CPoint3* self)
    {
    }

    /// <summary>
    /// A null source gives the zero point instead of dereferencing it.
    /// </summary>
    internal unsafe static CPoint3* CPoint3Init(CPoint3* self, double* dblpnt)
    {
        if (dblpnt != null)
        {
            *(double*)self = *dblpnt;
            *(double*)((byte*)self + 8) = *(double*)((byte*)dblpnt + 8);
            *(double*)((byte*)self + 16) = *(double*)((byte*)dblpnt + 16);
        }
        else
        {
            *(double*)((byte*)self + 16) = 0.0;
            *(double*)((byte*)self + 8) = 0.0;
            *(double*)self = 0.0;
        }
        return self;
    }

    internal unsafe static CPoint3* CPoint3Init(CPoint3* self, double x, double y, double z)
    {
        *(double*)self = x;
        *(double*)((byte*)self + 8) = y;
        *(double*)((byte*)self + 16) = z;
        return self;
    }
    /// <summary>
    /// Copy construction copies the three components of r.
    /// </summary>
    [SpecialName]
    internal unsafe static CPoint3* CPoint3Init(CPoint3* self, CPoint3* r)
    {
        *(double*)self = *(double*)r;
        *(double*)((byte*)self + 8) = *(double*)((byte*)r + 8);
        *(double*)((byte*)self + 16) = *(double*)((byte*)r + 16);
        return self;
    }
    /// <summary>
    /// Reads three floats at a 4-byte stride and widens each to double. Unlike
    /// CPoint3Assign(float*), it does not check for null.
    /// </summary>
    internal unsafe static CPoint3* CPoint3Init(CPoint3* self, float* pts)
    {
        *(double*)self = *pts;
        *(double*)((byte*)self + 8) = *(float*)((byte*)pts + 4);
        *(double*)((byte*)self + 16) = *(float*)((byte*)pts + 8);
        return self;
    }

    /// <summary>
    /// The returned pointer aliases the point itself, so writes through it change x, y and z
    /// directly.
    /// </summary>
    internal unsafe static double* CPoint3AsDoubles(CPoint3* self)
    {
        double* result = (double*)self;
        return result;
    }

    internal unsafe static double* CPoint3AsConstDoubles(CPoint3* self)
    {
        double* result = (double*)self;
        return result;
    }
    /// <summary>
    /// Component-wise addition, returning self so results can be chained.
    /// </summary>
    internal unsafe static CPoint3* CPoint3Add(CPoint3* self, CPoint3* r)
    {
        *(double*)self += *(double*)r;
        *(double*)((byte*)self + 8) += *(double*)((byte*)r + 8);
        *(double*)((byte*)self + 16) += *(double*)((byte*)r + 16);
        CPoint3* result = self;
        return result;
    }
    internal unsafe static CPoint3* CPoint3Add(CPoint3* self, double* offset)
    {
        *(double*)self += *offset;
        *(double*)((byte*)self + 8) += *(double*)((byte*)offset + 8);
        *(double*)((byte*)self + 16) += *(double*)((byte*)offset + 16);
        CPoint3* result = self;
        return result;
    }
    /// <summary>
    /// Adds the same scalar to every component, e.g. (1, 2, 3) + 0.5 gives (1.5, 2.5, 3.5).
    /// </summary>
    internal unsafe static CPoint3* CPoint3Add(CPoint3* self, double offset)
    {
        *(double*)self += offset;
        *(double*)((byte*)self + 8) += offset;
        *(double*)((byte*)self + 16) += offset;
        CPoint3* result = self;
        return result;
    }

    internal unsafe static CPoint3* CPoint3Subtract(CPoint3* self, CPoint3* r)
    {
        *(double*)self -= *(double*)r;
        *(double*)((byte*)self + 8) -= *(double*)((byte*)r + 8);
        *(double*)((byte*)self + 16) -= *(double*)((byte*)r + 16);
        CPoint3* result = self;
        return result;
    }

    /// <summary>
    /// Component-wise product, not a dot or cross product: (1, 2, 3) times (2, 0, -1) gives (2, 0,
    /// -3).
    /// </summary>
    internal unsafe static CPoint3* CPoint3Multiply(CPoint3* self, CPoint3* r)
    {
        *(double*)self *= *(double*)r;
        *(double*)((byte*)self + 8) *= *(double*)((byte*)r + 8);
        *(double*)((byte*)self + 16) *= *(double*)((byte*)r + 16);
        return self;
    }

    internal unsafe static CPoint3* CPoint3Subtract(CPoint3* self, double* offset)
    {
        *(double*)self -= *offset;
        *(double*)((byte*)self + 8) -= *(double*)((byte*)offset + 8);
        *(double*)((byte*)self + 16) -= *(double*)((byte*)offset + 16);
        CPoint3* result = self;
        return result;
    }
    internal unsafe static CPoint3* CPoint3Subtract(CPoint3* self, double offset)
    {
        *(double*)self -= offset;
        *(double*)((byte*)self + 8) -= offset;
        *(double*)((byte*)self + 16) -= offset;
        CPoint3* result = self;
        return result;
    }
    internal unsafe static CPoint3* CPoint3Assign(CPoint3* self, CPoint3* r)
    {
        *(double*)self = *(double*)r;
        *(double*)((byte*)self + 8) = *(double*)((byte*)r + 8);
        *(double*)((byte*)self + 16) = *(double*)((byte*)r + 16);
        CPoint3* result = self;
        return result;
    }

    /// <summary>
    /// A null source zeroes the point; otherwise three floats at a 4-byte stride are widened to
    /// double.
    /// </summary>
    internal unsafe static CPoint3* CPoint3Assign(CPoint3* self, float* r)
    {
        if (r != null)
        {
            *(double*)self = *r;
            *(double*)((byte*)self + 8) = *(float*)((byte*)r + 4);
            *(double*)((byte*)self + 16) = *(float*)((byte*)r + 8);
        }
        else
        {
            *(double*)self = 0.0;
            *(double*)((byte*)self + 8) = 0.0;
            *(double*)((byte*)self + 16) = 0.0;
        }
        CPoint3* result = self;
        return result;
    }
    internal unsafe static CPoint3* CPoint3Assign(CPoint3* self, double* r)
    {
        if (r != null)
        {
            *(double*)self = *r;
            *(double*)((byte*)self + 8) = *(double*)((byte*)r + 8);
            *(double*)((byte*)self + 16) = *(double*)((byte*)r + 16);
        }
        else
        {
            *(double*)self = 0.0;
            *(double*)((byte*)self + 8) = 0.0;
            *(double*)((byte*)self + 16) = 0.0;
        }
        CPoint3* result = self;
        return result;
    }

    /// <summary>
    /// Broadcasts one scalar into all three components.
    /// </summary>
    internal unsafe static CPoint3* CPoint3Assign(CPoint3* self, double r)
    {
        *(double*)self = r;
        *(double*)((byte*)self + 8) = r;
        *(double*)((byte*)self + 16) = r;
        CPoint3* result = self;
        return result;
    }

    /// <summary>
    /// Exact comparison with no tolerance, unlike CTransformEquals, which allows 1e-6 per element.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CPoint3Equals(CPoint3* self, CPoint3* other)
    {
        if (*(double*)self == *(double*)other && *(double*)((byte*)self + 8) == *(double*)((byte*)other + 8) && *(double*)((byte*)self + 16) == *(double*)((byte*)other + 16))
        {
            return true;
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CPoint3NotEquals(CPoint3* self, CPoint3* other)
    {
        if (*(double*)self == *(double*)other && *(double*)((byte*)self + 8) == *(double*)((byte*)other + 8) && *(double*)((byte*)self + 16) == *(double*)((byte*)other + 16))
        {
            return false;
        }
        return true;
    }

    internal unsafe static void CPoint3Dispose(CPoint3* self)
    {
    }

    /// <summary>
    /// Sum of component products, e.g. (1, 2, 3)·(4, 5, 6) = 4 + 10 + 18 = 32.
    /// </summary>
    internal unsafe static double DotProduct(CPoint3* a, CPoint3* b)
    {
        double result = *(double*)a * *(double*)b + *(double*)((byte*)a + 8) * *(double*)((byte*)b + 8) + *(double*)((byte*)a + 16) * *(double*)((byte*)b + 16);
        return result;
    }
    internal unsafe static CPoint3* CPoint3Multiply(CPoint3* self, double mult)
    {
        *(double*)self *= mult;
        *(double*)((byte*)self + 8) *= mult;
        *(double*)((byte*)self + 16) *= mult;
        CPoint3* result = self;
        return result;
    }
    /// <summary>
    /// Component-wise division. Unlike the scalar overload there is no zero check, so a zero
    /// component in divisor gives infinity or NaN under IEEE rules.
    /// </summary>
    internal unsafe static CPoint3* CPoint3Divide(CPoint3* self, CPoint3* divisor)
    {
        *(double*)self /= *(double*)divisor;
        *(double*)((byte*)self + 8) /= *(double*)((byte*)divisor + 8);
        *(double*)((byte*)self + 16) /= *(double*)((byte*)divisor + 16);
        CPoint3* result = self;
        return result;
    }
    internal unsafe static CPoint3* CPoint3Divide(CPoint3* self, double divisor)
    {
        // A zero divisor produces the zero point rather than infinities.
        if (divisor != 0.0)
        {
            *(double*)self /= divisor;
            *(double*)((byte*)self + 8) /= divisor;
            *(double*)((byte*)self + 16) /= divisor;
        }
        else
        {
            *(double*)((byte*)self + 16) = 0.0;
            *(double*)((byte*)self + 8) = 0.0;
            *(double*)self = 0.0;
        }
        CPoint3* result = self;
        return result;
    }
    /// <summary>
    /// Euclidean length, e.g. (2, 3, 6) gives sqrt(4 + 9 + 36) = 7.
    /// </summary>
    internal unsafe static double CPoint3Length(CPoint3* self)
    {
        double result = sqrt(*(double*)self * *(double*)self + *(double*)((byte*)self + 8) * *(double*)((byte*)self + 8) + *(double*)((byte*)self + 16) * *(double*)((byte*)self + 16));
        return result;
    }

    /// <summary>
    /// Scales the point to unit length and returns the length it had before. (3, 0, 4) becomes
    /// (0.6, 0, 0.8) and 5 is returned; a zero point becomes (0, 0, 1) and 0 is returned.
    /// </summary>
    internal unsafe static double CPoint3Normalize(CPoint3* a)
    {
        double num = CPoint3Length(a);
        if (num > 0.0)
        {
            for (int i = 0; i < 3; i++)
            {
                *(double*)((byte*)a + i * 8) /= num;
            }
        }
        else
        {
            *(double*)((byte*)a + 16) = 1.0;
        }
        return num;
    }

    internal unsafe static double CPoint3LengthSquared(CPoint3* a)
    {
        double result = *(double*)a * *(double*)a + *(double*)((byte*)a + 8) * *(double*)((byte*)a + 8) + *(double*)((byte*)a + 16) * *(double*)((byte*)a + 16);
        return result;
    }

    /// <summary>
    /// Returns the largest absolute component and, if Index is not null, stores its position there.
    /// For (3, -5, 5) it returns 5 with Index 1, because the strict comparison keeps the first of
    /// equal values.
    /// </summary>
    internal unsafe static double CPoint3MaxAbs(CPoint3* a, int* Index)
    {
        // Starting below any absolute value guarantees that component 0 is always recorded first.
        double num = -1.0;
        for (int i = 0; i < 3; i++)
        {
            if (fabs(*(double*)((byte*)a + i * 8)) > num)
            {
                if (Index != null)
                {
                    *Index = i;
                }
                num = fabs(*(double*)((byte*)a + i * 8));
            }
        }
        return num;
    }
    /// <summary>
    /// Same writes as the three-value CPoint3Init but returns nothing.
    /// </summary>
    internal unsafe static void CPoint3Set(CPoint3* self, double x, double y, double z)
    {
        *(double*)self = x;
        *(double*)((byte*)self + 8) = y;
        *(double*)((byte*)self + 16) = z;
    }

    /// <summary>
    /// A default-constructed transform is the identity.
    /// </summary>
    internal unsafe static CTransform* CTransformInit(CTransform* self)
    {
        CTransformSetIdentity(self);
        return self;
    }
    internal unsafe static CTransform* CTransformInit(CTransform* self, double* matrix)
    {
        // The index math i / 3 * 24 + i % 3 * 8 equals i * 8, so the twelve doubles are copied
        // contiguously in row-major order; for example i = 7 lands in row 2, column 1, at byte 56.
        for (int i = 0; i < 12; i++)
        {
            *(double*)((byte*)self + i / 3 * 24 + i % 3 * 8) = *(double*)((byte*)matrix + i * 8);
        }
        return self;
    }
    [SpecialName]
    internal unsafe static CTransform* CTransformInit(CTransform* self, CTransform* r)
    {
        // 96 bytes is the full transform of twelve doubles.
        memcpy(self, r, 96u);
        return self;
    }

    internal unsafe static void CTransformDestroy(CTransform* self)
    {
    }

    /// <summary>
    /// Axis picks a 24-byte row: 1 to 3 give the rows after the offset, and 0 returns the offset
    /// row itself. There is no range check.
    /// </summary>
    internal unsafe static void CTransformGetAxis(CTransform* self, CPoint3* AxisVec, byte Axis)
    {
        for (int i = 0; i < 3; i++)
        {
            *(double*)((byte*)AxisVec + i * 8) = *(double*)((byte*)self + Axis * 24 + i * 8);
        }
    }

    internal unsafe static void CTransformGetOffset(CTransform* self, CPoint3* OffsetPnt)
    {
        for (int i = 0; i < 3; i++)
        {
            *(double*)((byte*)OffsetPnt + i * 8) = ((double*)self)[i];
        }
    }

    /// <summary>
    /// Zeroes the offset row and sets rows 1 to 3 to (1,0,0), (0,1,0) and (0,0,1).
    /// </summary>
    internal unsafe static void CTransformSetIdentity(CTransform* self)
    {
        CTransform* ptr = self;
        ((double*)ptr)[0] = 0.0;
        ((double*)ptr)[1] = 0.0;
        ((double*)ptr)[2] = 0.0;
        ((double*)ptr)[3] = 1.0;
        ((double*)ptr)[4] = 0.0;
        ((double*)ptr)[5] = 0.0;
        ((double*)ptr)[6] = 0.0;
        ((double*)ptr)[7] = 1.0;
        ((double*)ptr)[8] = 0.0;
        ((double*)ptr)[9] = 0.0;
        ((double*)ptr)[10] = 0.0;
        ((double*)ptr)[11] = 1.0;
    }

    /// <summary>
    /// Same algorithm as CPoint3Normalize, applied to a raw triple of doubles.
    /// </summary>
    internal unsafe static double normalize(double* @in)
    {
        double num2 = sqrt(*@in * *@in + *(double*)((byte*)@in + 8) * *(double*)((byte*)@in + 8) + *(double*)((byte*)@in + 16) * *(double*)((byte*)@in + 16));
        if (num2 > 0.0)
        {
            for (int i = 0; i < 3; i++)
            {
                *(double*)((byte*)@in + i * 8) /= num2;
            }
        }
        else
        {
            *(double*)((byte*)@in + 16) = 1.0;
        }
        return num2;
    }

    /// <summary>
    /// Computes c = a / r and s = b / r with r = sqrt(a² + b²). For a = 3, b = 4: num = 7, the
    /// scaled hypotenuse is 5/7, r = 5, so c = 0.6 and s = 0.8.
    /// </summary>
    internal unsafe static void GivRot(double a, double b, double* c, double* s)
    {
        // Dividing by |a| + |b| before squaring keeps the squares from overflowing for large
        // inputs.
        double num = fabs(a) + fabs(b);
        // When a and b are both zero there is no direction, so the identity pair c = 1, s = 0 is
        // returned.
        if (num == 0.0)
        {
            *(double*)c = 1.0;
            *(double*)s = 0.0;
            return;
        }
        double num2 = a / num;
        double num3 = b / num;
        double num4 = num * sqrt(num2 * num2 + num3 * num3);
        *(double*)c = a / num4;
        *(double*)s = b / num4;
    }
    /// <summary>
    /// Converts the angle (radians, as Math.Cos and Math.Sin expect) to a cosine and sine pair and
    /// returns the result of math_for_rotmat on the transform.
    /// </summary>
    internal unsafe static int SetRotation(CTransform* arg_matrix, double angle, int workplane)
    {
        double num = cos(angle);
        double sinp = sin(angle);
        return math_for_rotmat((ac*)arg_matrix, num, sinp, workplane);
    }

    /// <summary>
    /// Passes x and y in the same two positions that the angle overload uses for cosine and sine.
    /// </summary>
    internal unsafe static int SetRotation(CTransform* arg_matrix, double x, double y, int workplane)
    {
        return math_for_rotmat((ac*)arg_matrix, x, y, workplane);
    }

    /// <summary>
    /// Copies all four rows of three columns, the same data as the 96-byte memcpy copy.
    /// </summary>
    internal unsafe static CTransform* CTransformAssign(CTransform* self, CTransform* r)
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                *(double*)((byte*)self + j * 24 + i * 8) = *(double*)((byte*)r + j * 24 + i * 8);
            }
        }
        return self;
    }
    /// <summary>
    /// Compares only rows 1 to 3, so two transforms that differ only in the offset row count as
    /// equal. Each element may differ by up to 1e-6; the result is 1 or 0 as an int.
    /// </summary>
    internal unsafe static int CTransformEquals(CTransform* r1, CTransform* r2)
    {
        for (int i = 1; i < 4; i++)
        {
            double* ptr = (double*)((byte*)r1 + i * 24);
            double* other = (double*)((byte*)r2 + i * 24);
            for (int j = 0; j < 3; j++)
            {
                double num3 = fabs(ptr[j] - other[j]);
                if (num3 > 1E-06)
                {
                    return 0;
                }
            }
        }
        return 1;
    }
    /// <summary>
    /// Exact mirror of CTransformEquals: it returns 1 as soon as any element in rows 1 to 3 differs
    /// by more than 1e-6.
    /// </summary>
    internal unsafe static int CTransformNotEquals(CTransform* a, CTransform* r2)
    {
        for (int i = 1; i < 4; i++)
        {
            double* ptr = (double*)((byte*)a + i * 24);
            double* other = (double*)((byte*)r2 + i * 24);
            for (int j = 0; j < 3; j++)
            {
                double num3 = fabs(ptr[j] - other[j]);
                if (num3 > 1E-06)
                {
                    return 1;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Cyclically permutes the three components by workplane. Workplanes 1 and 4 map (a, b, c) to
    /// (c, a, b); workplanes 2 and 5 map it to (b, c, a); any other value copies unchanged.
    /// </summary>
    internal unsafe static void dmis_pol2cart(double* @in, double* @out, int workpl)
    {
        int num = workpl;
        // Decrementing first makes workplanes 1 and 4 land on cases 0 and 3, which share a branch.
        num--;
        switch (num)
        {
            case 0:
            case 3:
                *(double*)((byte*)@out + 8) = *@in;
                *(double*)((byte*)@out + 16) = *(double*)((byte*)@in + 8);
                *(double*)@out = *(double*)((byte*)@in + 16);
                break;
            case 1:
            case 4:
                *(double*)((byte*)@out + 16) = *@in;
                *(double*)@out = *(double*)((byte*)@in + 8);
                *(double*)((byte*)@out + 8) = *(double*)((byte*)@in + 16);
                break;
            default:
                *(double*)@out = *@in;
                *(double*)((byte*)@out + 8) = *(double*)((byte*)@in + 8);
                *(double*)((byte*)@out + 16) = *(double*)((byte*)@in + 16);
                break;
        }
    }

    /// <summary>
    /// Inverse of dmis_pol2cart for the same workpl. With workplane 1, (c, a, b) goes back to (a,
    /// b, c), and with workplane 2, (b, c, a) goes back to (a, b, c).
    /// </summary>
    internal unsafe static void dmis_cart2pol(double* @in, double* @out, int workpl)
    {
        int num = workpl;
        num--;
        switch (num)
        {
            case 0:
            case 3:
                *(double*)@out = *(double*)((byte*)@in + 8);
                *(double*)((byte*)@out + 8) = *(double*)((byte*)@in + 16);
                *(double*)((byte*)@out + 16) = *@in;
                break;
            case 1:
            case 4:
                *(double*)@out = *(double*)((byte*)@in + 16);
                *(double*)((byte*)@out + 8) = *@in;
                *(double*)((byte*)@out + 16) = *(double*)((byte*)@in + 8);
                break;
            default:
                *(double*)@out = *@in;
                *(double*)((byte*)@out + 8) = *(double*)((byte*)@in + 8);
                *(double*)((byte*)@out + 16) = *(double*)((byte*)@in + 16);
                break;
        }
    }

    /// <summary>
    /// Quadrant-aware angle of the point (xx, yy), returned in the range (-π, π].
    /// </summary>
    internal static double atan3(double xx, double yy)
    {
        double num = 0.0;
        // On the y axis the angle is ±π/2 according to the sign of yy, or 0 at the origin.
        if (xx == 0.0)
        {
            num = Math.PI / 2.0;
            if (yy == 0.0)
            {
                num = 0.0;
            }
            if (yy < 0.0)
            {
                num = 0.0 - num;
            }
        }
        else
        {
            num = atan(yy / xx);
            // atan only covers (-π/2, π/2), so left-half points get π added. For (-1, 1), -π/4
            // becomes 3π/4; on the negative x axis the result is π.
            if (xx <= 0.0)
            {
                if (yy == 0.0)
                {
                    num = ((!(xx < 0.0)) ? 0.0 : Math.PI);
                }
                else
                {
                    num += Math.PI;
                }
            }
        }
        // Points in the third quadrant come out above π and wrap into the negative range. For (-1,
        // -1), π/4 + π = 5π/4 becomes -3π/4.
        if (num > Math.PI)
        {
            num -= 2.0 * Math.PI;
        }
        return num;
    }

}
