/*
 * Checks the native 3x4 transform held by XTransform by reading its twelve cells through the
 * private FTransform pointer: a new transform must hold the identity pattern, and initialize must
 * write exactly the cell its row and column select.
 */
using System;
using System.Reflection.Emit;
using CLRClassesLib;
using Xunit;

public class CLRClassesLibTests
{
    // The transform is private: its cells are read through the pointer the object holds (loaded by IL,
    // since Mono's reflection reads pointer fields as null).
    private static unsafe double* Cells(XTransform transform)
    {
        // The DynamicMethod belongs to XTransform's module and skips visibility checks, so its IL
        // can load the private pointer field and return it boxed as an IntPtr.
        var load = new DynamicMethod("Cells", typeof(IntPtr), new[] { typeof(XTransform) }, typeof(XTransform).Module, true);
        ILGenerator il = load.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldfld, typeof(XTransform).GetField("FTransform", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
        il.Emit(OpCodes.Ret);
        return (double*)(IntPtr)load.Invoke(null, new object[] { transform });
    }

    [Fact]
    public unsafe void XTransformStartsAsIdentityAndSetsCellIByThreePlusJ()
    {
        var transform = new XTransform();
        double* cells = Cells(transform);
        Assert.Equal(new double[] { 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1 }, Read(cells));
        // initialize(i, j, v) writes cell i*3+j: (2, 1) replaces the 1 in cell 7 with 5.5, and (0,
        // 2) puts -3 in cell 2, as the expected array shows.
        Assert.True(transform.initialize(2, 1, 5.5));
        Assert.True(transform.initialize(0, 2, -3.0));
        Assert.Equal(new double[] { 0, 0, -3, 1, 0, 0, 0, 5.5, 0, 0, 0, 1 }, Read(cells));
    }

    private static unsafe double[] Read(double* cells)
    {
        var result = new double[12];
        for (int i = 0; i < 12; i++)
        {
            result[i] = cells[i];
        }
        return result;
    }
}
