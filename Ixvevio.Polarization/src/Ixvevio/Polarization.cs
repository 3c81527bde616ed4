/*
 * Exposes the native polarization functions as static methods over Image.IMG values. Each method
 * converts its input image to its native handle and passes any enum option as a plain int. It then
 * wraps a returned handle in a new Image.IMG. The native status code is returned unchanged: a
 * negative value leaves the out image null, while zero or a positive value yields a wrapped image.
 * Because every result is an Image.IMG, the output of one call can be passed as input to another.
 */
using System;

namespace Ixvevio
{
   public static class Polarization
   {
      /// <summary>
      /// Flags lets a layout value in the low bits be combined with a Bayer colour bit in the upper
      /// half. For example, CVPOL_PATTERN_LINE_0_90_135 | CVPOL_PATTERN_BAYER_RED_GREEN gives
      /// 0x00040001. The zero member is what remains when no layout bit is set.
      /// </summary>
      [Flags]
      public enum Pattern
      {
         CVPOL_PATTERN_90_45_135_0 = 0x0,
         CVPOL_PATTERN_LINE_0_90_135 = 0x00000001,
         CVPOL_PATTERN_BAYER_GREEN_BLUE = 0x00010000,
         CVPOL_PATTERN_BAYER_BLUE_GREEN = 0x00020000,
         CVPOL_PATTERN_BAYER_RED_GREEN = 0x00040000,
         CVPOL_PATTERN_BAYER_GREEN_RED = 0x00080000,
      }

      /// <summary>
      /// Passed to the native call as its integer value: 0 for half, 1 for full.
      /// </summary>
      public enum ImageResolution
      {
         CVPOL_RESOLUTION_HALF = 0x0,
         CVPOL_RESOLUTION_FULL = 0x00000001,
      }

      public static int ConvertToPlanes(
         Image.IMG rawImage,
         Pattern pattern,
         ImageResolution resolution,
         out Image.IMG outImage)
      {
         IntPtr hOutImage;
         // The image converts to its handle, which is what the native call reads.
         int err = Evtetix.Ixvevio.PolarizationLib.CVPolConvertPatternImageToPlanes(
            (IntPtr)rawImage, (int)pattern, (int)resolution, out hOutImage);
         // Only negative codes count as failure, and the handle from a failed call is dropped
         // rather than wrapped.
         if (err < 0) outImage = null;
         else outImage = new Image.IMG(hOutImage);
         return err;
      }

      public static int CalculateStokesImage(
         Image.IMG polarizationImage,
         out Image.IMG outImage)
      {
         IntPtr hOutImage;
         int err = Evtetix.Ixvevio.PolarizationLib.CVPolCalculateStokesImage(
            (IntPtr)polarizationImage, out hOutImage);
         if (err < 0) outImage = null;
         else outImage = new Image.IMG(hOutImage);
         return err;
      }

      public static int CalculateStokes0(
         Image.IMG polarizationImage,
         out Image.IMG outImage)
      {
         IntPtr hOutImage;
         int err = Evtetix.Ixvevio.PolarizationLib.CVPolCalculateStokes0(
            (IntPtr)polarizationImage, out hOutImage);
         if (err < 0) outImage = null;
         else outImage = new Image.IMG(hOutImage);
         return err;
      }

      public static int CalculateStokes1(
         Image.IMG polarizationImage,
         out Image.IMG outImage)
      {
         IntPtr hOutImage;
         int err = Evtetix.Ixvevio.PolarizationLib.CVPolCalculateStokes1(
            (IntPtr)polarizationImage, out hOutImage);
         if (err < 0) outImage = null;
         else outImage = new Image.IMG(hOutImage);
         return err;
      }

      public static int CalculateStokes2(
         Image.IMG polarizationImage,
         out Image.IMG outImage)
      {
         IntPtr hOutImage;
         int err = Evtetix.Ixvevio.PolarizationLib.CVPolCalculateStokes2(
            (IntPtr)polarizationImage, out hOutImage);
         if (err < 0) outImage = null;
         else outImage = new Image.IMG(hOutImage);
         return err;
      }

      public static int CalculateMinReflectionImage(
         Image.IMG polarizationImage,
         out Image.IMG outImage)
      {
         IntPtr hOutImage;
         int err = Evtetix.Ixvevio.PolarizationLib.CVPolCalculateMinReflectionImage(
            (IntPtr)polarizationImage, out hOutImage);
         if (err < 0) outImage = null;
         else outImage = new Image.IMG(hOutImage);
         return err;
      }

      public enum PseudoColorMode
      {
         CVPOL_PCM_HSV_1 = 0,
         CVPOL_PCM_HSV_2 = 1,
         CVPOL_PCM_DEGREE_POL = 2,
         CVPOL_PCM_ANGLE_POL_MONO = 3,
         CVPOL_PCM_ANGLE_POL_COL = 4,
      }

      /// <summary>
      /// Uses the same status handling as the other wrappers. The colour mode reaches the native
      /// call as its integer value, from 0 to 4.
      /// </summary>
      public static int Colorize(
         Image.IMG stokesImage, 
         PseudoColorMode colorMode,
         out Image.IMG outImage)
      {
         IntPtr hOutImage;
         int err = Evtetix.Ixvevio.PolarizationLib.CVPolColorizePolarization(
            (IntPtr)stokesImage, (int)colorMode, out hOutImage);
         if (err < 0) outImage = null;
         else outImage = new Image.IMG(hOutImage);
         return err;
      }
   }
}
