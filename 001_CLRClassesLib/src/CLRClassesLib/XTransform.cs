/*
 * Wraps a 96-byte native CTransform block. The constructor creates it, the finalizer destroys and
 * deletes it, and initialize writes single double cells into it.
 */
using System.Runtime.InteropServices;

namespace CLRClassesLib
{
    public class XTransform
    {
        private unsafe CTransform *FTransform;
        public unsafe XTransform()
        {
            // Requests 96 bytes, matching CTransform's declared size, and keeps the pointer
            // returned by CTransformInit.
            this.FTransform = Module1.CTransformInit((CTransform*)Module1.@new(96u));
        }
        unsafe ~XTransform()
        {
            CTransform.Destroy(this.FTransform);
            Module1.delete(this.FTransform);
        }
        [return:  MarshalAs(UnmanagedType.U1)]
        public unsafe bool initialize(int i, int j, double value)
        {
            double* cells = (double*)this.FTransform;
            // Cells are laid out in rows of three; for example, i=1, j=2 writes index 5, which is
            // byte offset 40.
            cells[i * 3 + j] = value;
            return true;
        }
    }
}
