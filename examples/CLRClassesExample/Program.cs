using System;
using CLRClassesLib;

// Sets the offset row and one axis row of a transform, which starts as the identity.
internal static class Program
{
    private static void Main()
    {
        var transform = new XTransform();
        double[,] rows = { { 10.0, 20.0, 30.0 }, { 0.0, 0.0, 1.0 } };
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                Console.WriteLine("cell {0} = {1}: {2}", i * 3 + j, rows[i, j], transform.initialize(i, j, rows[i, j]));
            }
        }
    }
}
