/*
 * Drives one DMatrixEncoder from the console. It prints each setter's boolean result and, on
 * refusal, the code left in lastError. It also prints the matrix size after each dimension change.
 * Every call shares the same encoder, so later output depends on the settings made before it.
 */
using System;
using DMatrixEncode;

namespace DMatrixEncode.Example
{
    class Program
    {
        static void PrintSize(DMatrixEncoder encoder, T_DIMENSION dim)
        {
            // GetMatrixSize reports the dimension set just before it, so the setter has to run
            // first.
            encoder.SetDimensions(dim);
            DMatrixSize size = encoder.GetMatrixSize();
            Console.WriteLine("{0}: {1} x {2}", dim, size.width, size.height);
        }

        static void PrintResult(string call, bool ok, DMatrixEncoder encoder)
        {
            // lastError matters only when ok is false; casting it to T_RESULT makes a defined code
            // print by name.
            Console.WriteLine("{0}: {1}", call, ok ? "ok" : "refused, " + (T_RESULT)encoder.lastError);
        }

        static void Main()
        {
            var encoder = new DMatrixEncoder();

            PrintResult("SetScheme(schC40)", encoder.SetScheme(T_SCHEME.schC40), encoder);

            PrintSize(encoder, T_DIMENSION.dim_20_20);
            PrintSize(encoder, T_DIMENSION.dim_36_12);
            PrintSize(encoder, T_DIMENSION.dim_auto);

            // The cast passes a plain number, to show how a refused dimension is reported.
            PrintResult("SetDimensions(100)", encoder.SetDimensions((T_DIMENSION)100), encoder);

            PrintResult("SetSignUser(true)", encoder.SetSignUser(true), encoder);
            PrintResult("SetSignUser(false)", encoder.SetSignUser(false), encoder);
            PrintResult("SetSignProduct(\"4607001234567\")", encoder.SetSignProduct("4607001234567"), encoder);
            PrintResult("SetSignProduct(null)", encoder.SetSignProduct(null), encoder);

            encoder.SetDimensions(T_DIMENSION.dim_48_16);
            // The tests expect Crear to bring the size back to the 10 x 10 of a new encoder.
            encoder.Crear();
            DMatrixSize size = encoder.GetMatrixSize();
            Console.WriteLine("after Crear: {0} x {1}", size.width, size.height);
        }
    }
}
