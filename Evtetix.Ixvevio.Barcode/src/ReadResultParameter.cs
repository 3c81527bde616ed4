using System;
namespace Evtetix.Ixvevio.Barcode
{
    /// <summary>
    ///   State and data of a parameter of a barcode result
    /// </summary>
    /// <typeparam name="T">Type of the parameter</typeparam>
    public class ReadResultParameter<T>
    {
        internal T _value;
        internal ReadResultParameterState _state;

        /// <summary>
        ///   Constructor; for propper use do not use frecuently in applications
        /// </summary>
        /// <param name="value"></param>
        /// <param name="state"></param>
        public ReadResultParameter(T value, ReadResultParameterState state)
        {
            _value = value;
            _state = state;
        }

        /// <summary>
        ///   The value of this parameter
        /// </summary>
        public T Value
        {
            get { return _value; }
        }

        /// <summary>
        ///   The state of this parameter
        /// </summary>
        public ReadResultParameterState State
        {
            get { return _state; }
        }
    }
    /// <summary>
    ///   State of a parameter of a barcode result
    /// </summary>
    public enum ReadResultParameterState
    {
        /// <summary>
        ///   The reader did not report the parameter
        /// </summary>
        NotAvailable,
        /// <summary>
        ///   The parameter holds the value the reader reported
        /// </summary>
        Available
    }

    /// <summary>
    ///   Container for barcode reading results
    /// </summary>
    public partial class ReadResult
    {
        internal string _decodedString;
        internal int _numSymbols;

        /// <summary>
        /// General description of this barcode type
        /// </summary>
        public string CodeName
        {
            get
            {
                // The first call only asks for the length of the name. A zero return with a zero
                // length is treated as an invalid result handle.
                var result = BarcodeLib.GetDecodeInfoFromResultEx(_nativeResult, 106, out int length, out _, 0, "");
                if ((0 == result) && (0 == length))
                {
                    return "INVALID_BARCODE_HANDLE";
                }

                // Any non-zero return code gives the literal text "ERROR" instead of throwing.
                if (0 != result)
                {
                    return "ERROR";
                }
                // One extra character of capacity is allowed beyond the reported length. Only
                // length characters are converted afterwards.
                var buffer = new System.Text.StringBuilder(length + 1);
                BarcodeLib.GetDecodeInfoFromResultEx(_nativeResult, 106, out _, out _, buffer.Capacity, buffer);
                return NativeText.FromAsciiBytes(buffer, length);
            }
        }

        /// <summary>
        ///   Whether or not the reading finished without any error
        /// </summary>
        public bool Success
        {
            get
            {
                // A read counts as successful only if at least one barcode was found and the read
                // was 100 percent complete. At 99 percent it still fails.
                return _nativeResult.BarcodesFound > 0 && _nativeResult.ReadCompletePercent == 100;
            }
        }
    }
}
