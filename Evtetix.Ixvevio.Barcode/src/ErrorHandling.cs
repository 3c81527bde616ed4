using System;

namespace Evtetix.Ixvevio.Barcode
{
	/// <summary>
	/// Maps the engine's 16-bit codes to IXVEVIO result codes and exceptions.
	/// </summary>
	internal static class ErrorHandling
	{
		/// <summary>
		/// Values must equal the engine's return codes, because raw shorts are cast to this enum. 0
		/// means success and every negative value is a condition.
		/// </summary>
		public enum NativeError
		{
			NoError            =   0,
			NoMemory           =  -1, // allocation errors
			ParameterError     =  -2, // a parameter has a wrong value
			ParameterWarning   =  -3, // a parameter has not a recommended value
			NoDongle           =  -4, // Sentinel Dongle not found
			InvalidLicenseNumber = -5, // license code invalid
			WrongLicenseNumber =  -6, // calculated and entered license code differ
			FileNotFound       =  -7, // file not found
			FileNotWritable    =  -8, // file could not be written
			NotInitialized     =  -9,
			TimelimitReached   = -10, // decoding time limit reached 
			FormatError        = -11, // failure while reading a file
			NoImage            = -101, // no valid image at the beginning
			Not8Bit            = -102, // wrong image format (not 8 bit)
			InvalidPlane       = -103, // invalid plane parameter
			InvalidRect        = -104,  // invalid RectAoi parameter
			NoFreeConfiguration= -105, // no free configuration (CreateConfiguration)
		}

		/// <summary>
		/// Translates error codes from the barcode library into IXVEVIO error codes.
		/// </summary>
		public static int TranslateBarcodeError(int err)
		{
			// A value outside the enum still casts. It then falls through to the default success
			// result.
			return TranslateBarcodeError((NativeError)err);
		}

		/// <summary>
		/// Translates error codes from the barcode library into IXVEVIO error codes.
		/// </summary>
		public static int TranslateBarcodeError(NativeError err)
		{
			// The hex results exceed int.MaxValue, so unchecked keeps their bit pattern as
			// negative ints. For example, 0x80000003 becomes -2147483645.
			switch (err)
			{
				case NativeError.NoError:              return 0; // ixvevioSuccess;
				case NativeError.NoMemory:             return unchecked((int)0x80000005); // ixvevioErrInsufficientMemory;
				case NativeError.ParameterError:       return unchecked((int)0x80000002); // ixvevioErrArgument;
				case NativeError.NoDongle:             return unchecked((int)0x80010004);
				case NativeError.InvalidLicenseNumber: return unchecked((int)0x80010005);
				case NativeError.WrongLicenseNumber:   return unchecked((int)0x80010006);
				case NativeError.FileNotFound:         return unchecked((int)0x80000003);
				// Reading and writing file failures share one IXVEVIO code, so the two cannot be told
				// apart afterwards.
				case NativeError.FileNotWritable:      return unchecked((int)0x80000003);
				case NativeError.NotInitialized:       return unchecked((int)0x8000001E);
				case NativeError.TimelimitReached:     return unchecked((int)0x80000004); // ixvevioErrWaitTimeout
				case NativeError.FormatError:          return unchecked((int)0x8001000B);
				case NativeError.NoImage:              return unchecked((int)0x80000010); // ixvevioErrInvalidHandle
				case NativeError.Not8Bit:              return unchecked((int)0x8000001C); // ixvevioErrImageFormatUnsupported
				case NativeError.InvalidPlane:         return unchecked((int)0x80000006);
				case NativeError.InvalidRect:          return unchecked((int)0x80010068);
				// Shares the insufficient-memory code with NoMemory.
				case NativeError.NoFreeConfiguration:  return unchecked((int)0x80000005); // ixvevioErrInsufficientMemory
				// Warnings are not mapped to errors, otherwise they would be turned into exceptions.
				case NativeError.ParameterWarning: return 0;

			}

			// Unknown codes are treated as success
			return 0;
		}
		
		/// <summary>
		/// Translate error code to exception. Returns null if the code does not
		/// describe an error.
		/// </summary>    
		public static Exception ExceptionFromBarcodeError(int err)
		{
			// Any int casts to the enum. Unknown codes give null, meaning no error.
			return ExceptionFromBarcodeError((NativeError)err);
		}

		/// <summary>
		/// Translate error code to exception. Returns null if the code does not
		/// describe an error.
		/// </summary>    
		public static Exception ExceptionFromBarcodeError(NativeError err)
		{
			// Every IXVEVIO error code has the high bit set and is negative. Zero or above means no
			// exception. For example, -7 maps to 0x80000003, which is negative and so raises an
			// exception.
			int translate = TranslateBarcodeError(err);
			if (translate >= 0)
				return null;
			else
				return IxvevioException.FromIxvevioResult(TranslateBarcodeError(err));
		}
	}
}
