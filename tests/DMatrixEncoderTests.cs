/*
 * These xunit tests fix the encoder's contract. Each setter returns false on bad input and leaves
 * a T_RESULT code in lastError. A new encoder reports a 10 x 10 matrix, and Crear returns it to
 * that size. Each test builds its own encoder, so no state carries between tests.
 */
using DMatrixEncode;
using Xunit;

namespace DMatrixEncode.Tests
{
    public class DMatrixEncoderTests
    {
        [Fact]
        public void SetScheme_TakesKnownSchemeAndRefusesOther()
        {
            var encoder = new DMatrixEncoder();

            Assert.True(encoder.SetScheme(T_SCHEME.schC40));
            // A successful call is expected to leave lastError at zero.
            Assert.Equal(0, encoder.lastError);

            Assert.False(encoder.SetScheme((T_SCHEME)7));
            Assert.Equal((int)T_RESULT.DME_RES_PARAMS, encoder.lastError);
        }

        [Fact]
        public void SetDimensions_GivesWidthAndHeight()
        {
            var encoder = new DMatrixEncoder();
            var size = encoder.GetMatrixSize();
            Assert.Equal(10, size.width);
            Assert.Equal(10, size.height);

            Assert.True(encoder.SetDimensions(T_DIMENSION.dim_48_16));
            size = encoder.GetMatrixSize();
            Assert.Equal(48, size.width);
            Assert.Equal(16, size.height);

            Assert.False(encoder.SetDimensions((T_DIMENSION)30));
            Assert.Equal((int)T_RESULT.DME_RES_DIMENSION, encoder.lastError);
            // A refused dimension must keep the earlier 48 x 16 setting.
            Assert.Equal(48, encoder.GetMatrixSize().width);
        }

        [Fact]
        public void Crear_BringsSizeBack()
        {
            var encoder = new DMatrixEncoder();
            encoder.SetDimensions(T_DIMENSION.dim_20_20);

            encoder.Crear();

            Assert.Equal(10, encoder.GetMatrixSize().width);
            Assert.Equal(10, encoder.GetMatrixSize().height);
        }

        [Fact]
        public void SetSignUser_IsRefusedWithoutProtection()
        {
            var encoder = new DMatrixEncoder();

            // Disabling is accepted, while enabling is refused with DME_RES_UserID.
            Assert.True(encoder.SetSignUser(false));

            Assert.False(encoder.SetSignUser(true));
            Assert.Equal((int)T_RESULT.DME_RES_UserID, encoder.lastError);
        }

        [Fact]
        public void SetSignProduct_ChecksIdAndIsRefusedWithoutProtection()
        {
            var encoder = new DMatrixEncoder();

            // null is accepted, and an empty id fails the id check with DME_RES_ProdID. A 13-digit
            // id gets past that check, only to be refused with DME_RES_UNREGISTR.
            Assert.True(encoder.SetSignProduct(null));

            Assert.False(encoder.SetSignProduct(""));
            Assert.Equal((int)T_RESULT.DME_RES_ProdID, encoder.lastError);

            Assert.False(encoder.SetSignProduct("4607001234567"));
            Assert.Equal((int)T_RESULT.DME_RES_UNREGISTR, encoder.lastError);
        }
    }
}
