/*
 * Declares the native entry points of CVPolarization.dll that the polarization wrappers call. Each
 * function takes an image handle as an IntPtr, plus an integer option for some of them. Each
 * returns an Int32 status and hands its result image back as a handle through an out IntPtr.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace Evtetix.Ixvevio
{
   /// <summary>
   /// Suppressing the unmanaged-code security check removes the runtime's per-call stack walk into
   /// native code. The class has no access modifier, so it is internal and only this assembly can
   /// call these methods directly.
   /// </summary>
   [SuppressUnmanagedCodeSecurity]
   static class PolarizationLib
   {
      public const string POLARIZATIONLIB = "CVPolarization";

      [DllImport("CVPolarization.dll")]
      public static extern Int32 CVPolConvertPatternImageToPlanes(
         IntPtr RawImage,
         Int32 Pattern,
         Int32 Resolution,
         out IntPtr OutImage);

      [DllImport("CVPolarization.dll")]
      public static extern Int32 CVPolCalculateStokesImage(
         IntPtr PolarizationImage,
         out IntPtr OutImage);

      [DllImport("CVPolarization.dll")]
      public static extern Int32 CVPolCalculateStokes0(
         IntPtr PolarizationImage,
         out IntPtr OutImage);

      [DllImport("CVPolarization.dll")]
      public static extern Int32 CVPolCalculateStokes1(
         IntPtr PolarizationImage,
         out IntPtr OutImage);

      [DllImport("CVPolarization.dll")]
      public static extern Int32 CVPolCalculateStokes2(
         IntPtr PolarizationImage,
         out IntPtr OutImage);

      [DllImport("CVPolarization.dll")]
      public static extern Int32 CVPolCalculateMinReflectionImage(
         IntPtr PolarizationImage,
         out IntPtr OutImage);

      [DllImport("CVPolarization.dll")]
      public static extern Int32 CVPolColorizePolarization(
         IntPtr StokesImage,
         Int32 ColorMode,
         out IntPtr OutImage);
   }
}
