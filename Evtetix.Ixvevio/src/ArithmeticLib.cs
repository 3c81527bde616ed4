/*
 * Declares managed entry points into the native Arithmetic library for per-pixel work on images
 * passed as native handles: two-image combination, bit-depth cut and extension, lookup tables, and
 * multiply/divide with gain and offset. Every method forwards its arguments positionally and
 * returns the native int unchanged. All but AriLog8to8MMX return their result through a ref
 * IntPtr, and each of those has a VPAT twin with the same parameter list.
 */
using System;
using System.Runtime.InteropServices;

namespace Evtetix.Ixvevio
{
    /// <summary>
    /// On the .NET Framework this removes the per-call unmanaged-code permission demand for every
    /// import below. ARILIB is resolved on the first call, so a missing library shows up then as
    /// DllNotFoundException.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static class ArithmeticLib 
    { 
        //1. Version 8

    #region 1	Version 8.x

            public const string ARILIB="Arithmetic";

        #region 1.1	Single and multi plane functions

    //AriLog:
        [DllImport(ARILIB)]
        public static extern int AriLog8to8(IntPtr inImage1,int plane1,IntPtr inImage2,int plane2,int mode,int offset,ref IntPtr outImage);

        /// <summary>
        /// No EntryPoint is given, so each import binds by its C# name, and renaming a method makes
        /// its first call throw EntryPointNotFoundException.
        /// </summary>
        [DllImport(ARILIB)]
        public static extern int AriLog8to8VPAT(IntPtr inImage1,int plane1,IntPtr inImage2,int plane2,int mode,int offset,ref IntPtr outImage);

        /// <summary>
        /// This form takes base addresses, pointer-sized row increments and an explicit width and
        /// height, and passes the output address by value, so the native side cannot hand back a
        /// new output pointer.
        /// </summary>
        [DllImport(ARILIB)]
        public static extern int AriLog8to8MMX(IntPtr inImageBase1,IntPtr yInc1,IntPtr inImageBase2,IntPtr yInc2, 
            int mode,int imageWidth,int imageHeight,IntPtr outImageBase,IntPtr outYInc);

        /// <summary>
        /// SetLastError is not set, so the int return is the only error channel, and
        /// Marshal.GetLastWin32Error reports nothing about these calls.
        /// </summary>
        [DllImport(ARILIB)]
        public static extern int AriLog8to16(IntPtr inImage1,int plane1,IntPtr inImage2,int plane2,int mode,int offset,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int AriLog8to16VPAT(IntPtr inImage1,int plane1,IntPtr inImage2,int plane2,int mode,int offset,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int AriLog16to16(IntPtr inImage1,int plane1,IntPtr inImage2,int plane2,int mode,int offset,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int AriLog16to16VPAT(IntPtr inImage1,int plane1,IntPtr inImage2,int plane2,int mode,int offset,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int AriLog816to16(IntPtr inImage1,int plane1,IntPtr inImage2,int plane2,int mode,int offset,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int AriLog816to16VPAT(IntPtr inImage1,int plane1,IntPtr inImage2,int plane2,int mode,int offset,ref IntPtr outImage);

        //Basics
        [DllImport(ARILIB)]
        public static extern int Cut16to8Bit(IntPtr inImage,int plane,int offset,ref IntPtr outImage);

        /// <summary>
        /// ref passes the caller's variable by address, so whatever the native code writes there
        /// replaces its value.
        /// </summary>
        [DllImport(ARILIB)]
        public static extern int Cut16to8BitVPAT(IntPtr inImage,int plane,int offset,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int Ext8to16Bit(IntPtr inImage,int plane,int offset,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int Ext8to16BitVPAT(IntPtr inImage,int plane,int offset,ref IntPtr outImage);

    //LUTs:
        [DllImport(ARILIB)]
        public static extern int LUT8to8(IntPtr inImage1,int plane1,IntPtr inImage2,int plane2,IntPtr lut,ref IntPtr outImage);

        /// <summary>
        /// inPlane1 and inPlane2 differ from plane1 and plane2 in the plain form, but marshalling
        /// goes by position and type, so the names do not affect the binding.
        /// </summary>
        [DllImport(ARILIB)]
        public static extern int LUT8to8VPAT(IntPtr inImage1,int inPlane1,IntPtr inImage2,int inPlane2,IntPtr lut,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int LUT8(IntPtr inImage,int plane,IntPtr lut,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int LUT8VPAT(IntPtr inImage,int plane,IntPtr lut,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int LUT16(IntPtr inImage,int plane,IntPtr lut,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int LUT16VPAT(IntPtr inImage,int plane,IntPtr lut,ref IntPtr outImage);

    //MulDiv:
        [DllImport(ARILIB)]
        public static extern int MulDiv8to16(IntPtr inImage1,int plane1,IntPtr inImage2,int plane2,int mode,double gain,int offset,ref IntPtr outImage);

        /// <summary>
        /// gain is marshalled as an 8-byte double and offset as a 32-bit int, and changing either
        /// C# type would stop matching the native signature.
        /// </summary>
        [DllImport(ARILIB)]
        public static extern int MulDiv8to16VPAT(IntPtr inImage1,int plane1,IntPtr inImage2,int plane2,int mode,double gain,int offset,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int MulDiv16to16(IntPtr inImage1,int plane1,IntPtr inImage2,int plane2,int mode,double gain,int offset,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int MulDiv16to16VPAT(IntPtr inImage1,int plane1,IntPtr inImage2,int plane2,int mode,double gain,int offset,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int MulDiv16(IntPtr inImage,int plane,int mode,double gain,int offset,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int MulDiv16VPAT(IntPtr inImage,int plane,int mode,double gain,int offset,ref IntPtr outImage);

        /// <summary>
        /// The single-image forms drop the second image and plane but keep mode, gain, offset and
        /// outImage in the same order.
        /// </summary>
        [DllImport(ARILIB)]
        public static extern int MulDiv8(IntPtr inImage,int plane,int mode,double gain,int offset,ref IntPtr outImage);

        [DllImport(ARILIB)]
        public static extern int MulDiv8VPAT(IntPtr inImage,int inPlane,int mode,double gain,int offset,ref IntPtr outImage);

        #endregion
    }
    #endregion
}
