using System;
using System.Text;

namespace DMatrixEncode
{
    /// <summary>
    /// Result codes returned as int by the native Set functions; the values are positional from
    /// zero, so member order must match the library.
    /// </summary>
    public enum T_RESULT
    {
		DME_RES_OK = 0,       // успешное выполнение
		DME_RES_LONG1,        // длина 1-го сообщения слишком большая
		DME_RES_LONG2,        // длина 2-го сообщения слишком большая
		DME_RES_ANSIX12,      // ошибка, символы не из набора Ansi X12
		DME_RES_EDIFACT,      // ошибка, символы не из набора EDIFACT
		DME_RES_AU_FAIL,      // ошибка, невозможно записать ключ
		DME_RES_TYPE,         // ошибка, неподходящий тип DataMatix кода
		DME_RES_DIMENSION,    // ошибка, DataMatix код данного размера невозможен
		DME_RES_PARAMS,       // ошибка входных параметров
		DME_RES_UNREGISTR,    // ошибка, нет системы защиты структуры кода
		DME_RES_UserID,       // ошибка, нет системы защиты структуры пользователя
		DME_RES_STRUCTURE,    // ошибка при установке структуры кода
		DME_RES_CRYPTO,       // ошибка при вычислении подписи к коду
		DME_RES_MATRIX,       // ошибка при работе с матричным полем кода
		DME_RES_EMPTY,        // нет закодированнных данных
		DME_RES_ProdID,       // ошибка, неверные данные для ProductID
		DME_RES_UNREALIZED,   // режим не реализован
		DME_RES_ALGORITHM,    // ошибка в алгоритме (необработанный случай)
		DME_RES_UNKNOWN       // unknown error
	};

    /// <summary>
    /// Passed by value to the native library, so member order and the zero start must stay as
    /// declared.
    /// </summary>
    public enum T_SCHEME
    {
		schAUTO = 0,    // Auto choice
		schASC,         // ASCII
		schC40,         // C40 codeset
		sch256,         // 8-битный режим        
		schEDF,         // EDIFACT codeset
		schTXT,         // TEXT codeset
		schX12          // AnsiX12 codeset
	};

    /// <summary>
    /// Values are positional from -1 and must match both the native library and the
    /// dimensions_ecc200 table below.
    /// </summary>
    public enum T_DIMENSION
    {
		dim_auto = -1,       // Auto Dimensions
		dim_10_10 = 0,       // 10 x 10 modules, 8 x 8 bytes in data area 
		dim_12_12,           // 12 x 12 modules, 10 x 10 bytes in data area 
		dim_14_14,           // 14 x 14 modules, 12 x 12 bytes in data area 
		dim_16_16,           // 16 x 16 modules, 14 x 14 bytes in data area  
		dim_18_18,           // 18 x 18 modules, 16 x 16 bytes in data area 
		dim_20_20,           // 20 x 20 modules, 18 x 18 bytes in data area 
		dim_22_22,           // 22 x 22 modules, 20 x 20 bytes in data area 
		dim_24_24,           // 24 x 24 modules, 22 x 22 bytes in data area 
		dim_26_26,           // 26 x 26 modules, 24 x 24 bytes in data area 
		dim_32_32,           // 32 x 32 modules, 30 x 30 bytes in data area 
		dim_36_36,           // 36 x 36 modules, 34 x 34 bytes in data area 
		dim_40_40,           // 40 x 40 modules, 38 x 38 bytes in data area 
		dim_44_44,           // 44 x 44 modules, 42 x 42 bytes in data area 
		dim_48_48,           // 48 x 48 modules, 46 x 46 bytes in data area 
		dim_52_52,           // 52 x 52 modules, 50 x 50 bytes in data area 
		dim_64_64,           // 64 x 64 modules, 62 x 62 bytes in data area 
		dim_72_72,           // 72 x 72 modules, 70 x 70 bytes in data area 
		dim_80_80,           // 80 x 80 modules, 78 x 78 bytes in data area 
		dim_88_88,           // 88 x 88 modules, 86 x 86 bytes in data area 
		dim_96_96,           // 96 x 96 modules, 94 x 94 bytes in data area 
		dim_104_104,         // 104 x 104 modules, 102 x 102 bytes in data area 
		dim_120_120,         // 120 x 120 modules, 118 x 118 bytes in data area 
		dim_132_132,         // 132 x 132 modules, 130 x 130 bytes in data area 
		dim_144_144,         // 144 x 144 modules, 142 x 142 bytes in data area 

		dim_18_8,            //  18 x 8  modules, 16 x  6 bytes in data area 
		dim_32_8,            //  32 x 8  modules, 30 x  6 bytes in data area 
		dim_26_12,           //  26 x 12 modules, 24 x 10 bytes in data area 
		dim_36_12,           //  36 x 12 modules, 34 x 10 bytes in data area 
		dim_36_16,           //  36 x 16 modules, 34 x 14 bytes in data area 
		dim_48_16            //  48 x 16 modules, 46 x 14 bytes in data area 
	};

    /// <summary>
    /// Size of a symbol in modules, filled by GetMatrixSize.
    /// </summary>
    public struct DMatrixSize
    {
        public int width;
        public int height;
    }

    /// <summary>
    /// Owns one native ECC200 symbol handle per instance; the handle is freed only by the
    /// finalizer.
    /// </summary>
    public class DMatrixEncoder
    {
        private const string DLL_NAME = "ECC200.dll";

        [System.Runtime.InteropServices.DllImport(DLL_NAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern IntPtr CreateSymbol_ECC200();

        [System.Runtime.InteropServices.DllImport(DLL_NAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern void DeleteSymbol_ECC200(IntPtr encoder);

        [System.Runtime.InteropServices.DllImport(DLL_NAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern void Clear_ECC200(IntPtr encoder);

        [System.Runtime.InteropServices.DllImport(DLL_NAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern int SetScheme_ECC200(IntPtr encoder, T_SCHEME schema);

        [System.Runtime.InteropServices.DllImport(DLL_NAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern T_SCHEME GetScheme_ECC200(IntPtr encoder);

        [System.Runtime.InteropServices.DllImport(DLL_NAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern int SetDimension_ECC200(IntPtr encoder, T_DIMENSION dim);

        [System.Runtime.InteropServices.DllImport(DLL_NAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern T_DIMENSION GetDimension_ECC200(IntPtr encoder);

        [System.Runtime.InteropServices.DllImport(DLL_NAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern int SetSignUser_ECC200(IntPtr encoder, bool sign);

        [System.Runtime.InteropServices.DllImport(DLL_NAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal unsafe static extern int SetSignProduct_ECC200(IntPtr encoder, bool sign, byte* ProductID);

        [System.Runtime.InteropServices.DllImport(DLL_NAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal unsafe static extern int SetDataToEncoding_ECC200(IntPtr encoder, byte* data, int dataSize);

        [System.Runtime.InteropServices.DllImport(DLL_NAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal unsafe static extern int WriteEncodedSymbolToBMP_ECC200(IntPtr encoder, int modul, int QZ, byte* filePath);

        [System.Runtime.InteropServices.DllImport(DLL_NAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal unsafe static extern int WriteEncodedSymbolToBuf_ECC200(IntPtr encoder, byte* dest, int maxDestSize);

        /// <summary>
        /// Every native call below passes this handle unchanged; it stays valid from construction
        /// until finalization.
        /// </summary>
        private IntPtr encoder = IntPtr.Zero;
        /// <summary>
        /// Holds the raw int result of the most recent Set call, comparable with T_RESULT values.
        /// GetMatrixSize and Crear do not update it, so it may refer to an earlier call.
        /// </summary>
        public int lastError = 0;

        /// <summary>
        /// Pairs follow T_DIMENSION order exactly. For the rectangular sizes the smaller number is
        /// stored first, so entry pairs read as height, width, e.g. 8 then 18 for dim_18_8. Adding
        /// or reordering enum members requires the same change here.
        /// </summary>
        private readonly static int[] dimensions_ecc200 = {
            10, 10,
            12, 12,
            14, 14,
            16, 16,
            18, 18,
            20, 20,
            22, 22,
            24, 24,
            26, 26,
            32, 32,
            36, 36,
            40, 40,
            44, 44,
            48, 48,
            52, 52,
            64, 64,
            72, 72,
            80, 80,
            88, 88,
            96, 96,
            104, 104,
            120, 120,
            132, 132,
            144, 144,
            8, 18,
            8, 32,
            12, 26,
            12, 36,
            16, 36,
            16, 48
        };

        public DMatrixEncoder()
        {
            encoder = CreateSymbol_ECC200();
            // CreateSymbol_ECC200 returns a zero handle, IntPtr.Zero, when it fails.
            if (encoder == IntPtr.Zero)
                throw new Exception("Failed CreateSymbol_ECC200!");
        }

        ~DMatrixEncoder()
        {
            // The finalizer runs on the finalizer thread at an unpredictable time, and it is the
            // only place the native symbol is released. Resetting the handle afterwards keeps a
            // second release from passing a freed handle.
            if (encoder != IntPtr.Zero)
                DeleteSymbol_ECC200(encoder);
            encoder = IntPtr.Zero;
        }

        /// <summary>
        /// Выбор режима кодирования
        /// </summary>
        /// <param name="scheme">Режим</param>
        public bool SetScheme( T_SCHEME scheme)
        {
            // The native result is stored before comparison so that callers can read the specific
            // T_RESULT reason after a false return.
            lastError = SetScheme_ECC200(encoder, scheme);
            return lastError == (int)T_RESULT.DME_RES_OK;
        }

        /// <summary>
        /// Установка размеров DataMatrix.
        /// </summary>
        /// <param name="dim">Размер.</param>
        public bool SetDimensions(T_DIMENSION dim)
        {
            lastError = SetDimension_ECC200(encoder, dim);
            return lastError == (int)T_RESULT.DME_RES_OK;
        }

        /// <summary>
        /// Возвращает указанный размер DataMatrix.
        /// </summary>
        /// <returns>Размер DataMatrix.</returns>
        public DMatrixSize GetMatrixSize()
        {
            DMatrixSize res;
            // The size is read back from the library rather than cached, so it reflects whatever
            // the library currently holds.
            T_DIMENSION dim = GetDimension_ECC200(encoder);
            // The table holds two entries per T_DIMENSION value, so the enum value times two
            // indexes its pair; the square sizes come first in enum order, then the rectangular
            // ones. For example, dim_26_12 is value 26 and reads entries 52 and 53. dim_auto is -1
            // and would give index -2, so this assumes the library reports a concrete size.
            res.height = dimensions_ecc200[(int)dim * 2];
            // The second number of each pair is the width; for dim_48_16 this gives height 16 and
            // width 48.
            res.width = dimensions_ecc200[(int)dim * 2 + 1];

            return res;
        }

        /// <summary>
        /// Устанавливает, будет ли использован Пользовательский ключ.
        /// </summary>
        /// <param name="sign">Пользовательский ключ.</param>
        public bool SetSignUser(bool sign)
        {
            lastError = SetSignUser_ECC200(encoder, sign);
            return lastError == (int)T_RESULT.DME_RES_OK;
        }

        /// <summary>
        /// Устанавливает использование идентификационного номера продукта.
        /// </summary>
        /// <param name="productID">Идентификационный номер продукта.</param>
        public unsafe bool SetSignProduct(string productID)
        {
            if (productID == null)
            {
                // A null product ID turns product signing off and passes no buffer.
                lastError = SetSignProduct_ECC200(encoder, false, null);
            }
            else
            {
                // An empty string still turns signing on, with an empty, zero-terminated ID.
                var data = Encoding.UTF8.GetBytes(productID + "\0");
                // The byte array is pinned only for the duration of the call, so the library must
                // not keep the pointer after it returns. No length is passed, so the bytes end
                // with a terminating zero.
                fixed(byte *dataBuf = data)
                    lastError = SetSignProduct_ECC200(encoder, true, dataBuf);
            }
            return lastError == (int)T_RESULT.DME_RES_OK;
        }

        /// <summary>
        /// Calls the library's clear function on the same handle; lastError is left unchanged.
        /// </summary>
        public void Crear()
        {
            Clear_ECC200(encoder);
        } 
    }

}
