using System;
using Ixvevio;
using Evtetix.Ixvevio;

namespace Ixvevio
{
    public static class BayerToRGB
    {
        /// <summary>
        /// Three ints in this order must match the native struct, because the struct is marshalled
        /// by reference into every native call. Do not reorder, add or retype fields.
        /// </summary>
        public struct WB
        {
            public int ScaleFactorR;            /**< R color weight */
            public int ScaleFactorG;            /**< G color weight */
            public int ScaleFactorB;            /**< B color weight */
        }

        /// <summary>
        /// Passed as a plain int to the native library, so RESET must stay 0 and SET 1. Do not
        /// reorder.
        /// </summary>
        public enum WBM
        {
            RESET,                   		    /**< default WhiteBalance output*/
            SET,                 			/**< copy scalefactors from WB-struct to output color channels R G B  */
        };

        /// <summary>
        /// Passed as a plain int starting at 0. The order must match the native pixel mode
        /// numbering.
        /// </summary>
        public enum PM
        {
            GREENBLUE,                          /**< 2x2 ImgIn pixel mode: First pixel = GREEN, Second pixel = BLUE */
            BLUEGREEN,                          /**< 2x2 ImgIn pixel mode: First pixel = BLUE,  Second pixel = GREEN*/
            REDGREEN,                           /**< 2x2 ImgIn pixel mode: First pixel = RED,   Second pixel = GREEN*/
            GREENRED,                           /**< 2x2 ImgIn pixel mode: First pixel = GREEN, Second pixel = RED*/
        };

        /// <summary>
        /// Numbering starts at 1, not 0, and is passed as a plain int. Keep the explicit first
        /// value and the order.
        /// </summary>
        public enum RGB
        {
            INTERPOLATE = 1,                    /**< output should be RGB interpolated */
            NEIGHBOUR,                          /**< output should be neighboured RGB*/
            HALF,                               /**< output is half as big as input and interpolated */
        };

        /// <summary>
        /// Numbering starts at 1, like RGB, and is passed as a plain int. Keep the explicit first
        /// value and the order.
        /// </summary>
        public enum GAMMA
        {
            G100 = 1,                           /**< Gamme 1.0 */
            G045,                               /**< Gamma 0.45 */
            G060                                /**< Gamma 0.60 */
        };

        /// <summary>
        /// This function makes white balance on a bayer image.
        /// It gets the R G and B averages in a region of a 1 Byte per pixel bayer
        /// input image and creates the scale factors to match white for the RGB output image.
        /// If there is a division by zero on an channel weight, there will be 4096
        /// (2^12) returned.
        /// </summary>
        /// <param name="imgIn">Input grayscale image of 1 Byte per pixel. Any of the bayer pattern formats is allowed(GRBG, RGGB, BGGR, GBRG).
        /// The white balanced region is the full image.
        /// If the input image has a width and height that is not /2 integer, the RGB output image will be smarler.
        /// For example if ImgIn is 161x121 Pix the ImgOut will be 160x120 Pix.</param>
        /// <param name="pixelMode">For description see the PM enum.</param>
        /// <param name="WBMode">For description see the WBM enum.</param>
        /// <param name="imgArea">Specifies the input image area that is used for WB calculation.</param>
        /// <param name="imgWB">If the WBMode is WBM.SET, the ScaleFactors will be used as input otherwise the ScaleFactors are means as output parameters.</param>
        public static int WhiteBalance( 
            Image.IMG imgIn, 
            PM pixelMode, 
            WBM WBMode, 
            Image.TArea imgArea, 
            ref WB imgWB)
        {
            // imgArea is passed by reference only to satisfy the native signature. Any change the
            // library makes to it stays in this local copy. imgWB, in contrast, goes back to the
            // caller.
            return BayerToRGBLib.etWhiteBalance(imgIn, (int)pixelMode, (int)WBMode, ref imgArea, ref imgWB);
        }

        /// <summary>
        /// This function takes a bayer input picture ImgIn and creates a RGB bitmap depending on the
        /// Gamma, PixelMode and RGBMode parameters and creates a OutputImage.
        /// This function supports 8 and 12 bit images.
        /// </summary>
        /// <param name="imgIn">Input bayer image to be converted.
        /// The white balanced region is the full image.
        /// If the input image has a width and height that is not /2 integer, the RGB output image will be smarler.
        /// For example if ImgIn is 161x121 Pix the ImgOut will be 160x120 Pix.</param>
        /// <param name="imgOut">Output RGB image. If it not be attached, this function creates one.</param>
        /// <param name="pixelMode">For description see the PM enum.</param>
        /// <param name="RGBMode">For description see the RGB enum.</param>
        /// <param name="gammaMode">For description see the GAMMA enum.</param>
        /// <param name="imgWB">If the WBMode is WBM.SET, the ScaleFactors will be used as input otherwise the ScaleFactors are means as output parameters.</param>
        public static int Convert (
            Image.IMG imgIn, 
            ref Image.IMG imgOut, 
            PM pixelMode, 
            RGB RGBMode, 
            GAMMA gammaMode, 
            ref WB imgWB)
        {
            // A zero handle tells the native library that no output image exists yet, so it must
            // allocate one.
            IntPtr imgOutHandle = System.IntPtr.Zero;
            int result;
            // When the caller supplies an image, its handle is passed in so the library can write
            // into it instead of allocating.
            if (imgOut != null)
                imgOutHandle = imgOut.ToIntPtr();
            // The library may replace imgOutHandle, for example when the supplied image does not
            // fit the requested output. That is why the handle goes in by reference.
            result = BayerToRGBLib.etBayerToRGB(imgIn, ref imgOutHandle, (int)pixelMode, (int)RGBMode, (int)gammaMode, ref imgWB);
            // On error the caller's imgOut is left untouched and no new wrapper is created.
            if (result < 0)
                return result;
            // Only wrap the handle again when it is new. Re-wrapping the same handle would leave
            // two IMG objects over one native image.
            if ((imgOut == null) || (imgOutHandle != imgOut.ToIntPtr()))
                imgOut = new Image.IMG(imgOutHandle);
            return result;
        }

        /// <summary>
        /// As Convert() but creates the RGB image with 1 byte per channel and pixel or 2 bytes
        /// per channel and pixel depending on the input image.
        /// If RGBMode is RGB.INTERPOLATE and ImgIn is 161x121 Pix, ImgOut will be 160x120 Pix.
        /// </summary>
        /// <param name="imgIn">Input bayer image to be converted.
        /// The white balanced region is the full image.
        /// If the input image has a width and height that is not /2 integer, the RGB output image will be smarler.
        /// For example if ImgIn is 161x121 Pix the ImgOut will be 160x120 Pix.</param>
        /// <param name="imgOut">Pointer to the ImageHandle to where the new RGB image handle is returned.</param>
        /// <param name="RGBMode">For description see the RGB enum.</param>
        /// <returns>A negative return value indicates an error occurred.
        /// If a non-negative value is returned, the ImgOut handle is valid.</returns>
        public static int CreateOutputImage(
            Image.IMG imgIn,
            out Image.IMG imgOut,
            RGB RGBMode
    )
        {
            IntPtr imgOutHandle;
            int result;
            // The native call allocates the output image. Nothing the caller holds is passed in.
            result = BayerToRGBLib.etCreateOutputImage(imgIn, out imgOutHandle, (int)RGBMode);
            // The handle is wrapped whatever the result is. Callers must check for a negative
            // result before using imgOut, because its handle is then not valid.
            imgOut = new Image.IMG(imgOutHandle);
            return result;
        }
        
        /// <summary>
        /// As Convert() but creates the RGB image with 1 byte per channel and pixel or 2 bytes
        /// per channel and pixel depending on the input image.
        /// If RGBMode is RGB.INTERPOLATE and ImgIn is 161x121 Pix, ImgOut will be 160x120 Pix.
        /// </summary>
        /// <param name="imgIn">Input bayer image to be converted.
        /// The white balanced region is the full image.
        /// If the input image has a width and height that is not /2 integer, the RGB output image will be smarler.
        /// For example if ImgIn is 161x121 Pix the ImgOut will be 160x120 Pix.</param>
        /// <param name="imgOut">The new RGB image that is created in the framegrabber address space.</param>
        /// <param name="RGBMode">For description see the RGB enum.</param>
        public static int CreateOutputImage(
            Image.IMG imgIn,
            out SharedImg imgOut,
            RGB RGBMode
        )
        {
            IntPtr imgOutHandle;
            int result;
            // Same native call as the IMG overload. Only the wrapper type of the result differs.
            result = BayerToRGBLib.etCreateOutputImage(imgIn, out imgOutHandle, (int)RGBMode);
            // On error imgOut is set to null instead of wrapping a handle that is not valid.
            if (result < 0)
                imgOut = null;
            else
                imgOut = new SharedImg(imgOutHandle, false);
            return result;
        }
        
        /// <summary>
        /// This function takes a RGB input picture ImgIn and creates a bayer bitmap depending on the PixelMode.
        /// The colors of the pixels are extracted from the PixelMode.
        /// All other channel values are cleared.
        /// This function supports 8 and 16 bit RGB/BGR images.
        /// </summary>
        /// <param name="ImgIn">>Input RGB image (RGB or BGR). must be the size of a multiple of 2 in both directions.</param>
        /// <param name="ImgOut">Result Bayer image (8Bit Mono) with the same size of ImageIn.</param>
        /// <param name="PixelMode">Describes the 2x2 bayered grid in the Output image.</param>
        public static int RGBToBayer(
            Image.IMG ImgIn,
            out Image.IMG ImgOut,
            PM PixelMode
            )
        {
            IntPtr imgOut;
            int result;
            // The native call always allocates a new output image. The size follows ImgIn, which
            // must be even in both directions.
            result = BayerToRGBLib.etRGBToBayer(ImgIn, out imgOut, (int)PixelMode);
            // The handle is wrapped whatever the result is. Check for a negative result before
            // using ImgOut.
            ImgOut = new Image.IMG(imgOut);
            return result;
        }

        /// <summary>
        /// As RGBToBayer but the output image is created in the address space of the framegrabber driver.
        /// This optimizes the performance of the function on the framegrabbers that support the sharing of memory.
        /// </summary>
        /// <param name="ImgIn">Input RGB image (RGB or BGR). must be the size of a multiple of 2 in both directions.</param>
        /// <param name="ImgOut">Result Bayer image (8Bit Mono) with the same size of ImageIn.</param>
        /// <param name="PixelMode">Describes the 2x2 bayered grid in the Output image.</param>
        public static int RGBToBayer(
            Image.IMG ImgIn,
            out SharedImg ImgOut,
            PM PixelMode
            )
        {
            IntPtr imgOut;
            int result;
            result = BayerToRGBLib.etRGBToBayer(ImgIn, out imgOut, (int)PixelMode);
            // On error ImgOut is set to null instead of wrapping a handle that is not valid.
            if (result < 0)
                ImgOut = null;
            else
                ImgOut = new SharedImg(imgOut, false);
            return result;
        }

        /// <summary>
        /// This function takes a bayer input picture ImgIn and creates a BW bitmap depending on the
        /// Gamma, PixelMode parameters.
        /// This function supports 8 and 12 bit images.
        /// </summary>
        /// <param name="ImgIn">Input bayer image to be converted.
        /// The white balanced region is the full image.
        /// If the input image has a width and height that is not /2 integer, the RGB output image will be smarler.
        /// For example if ImgIn is 161x121 Pix the ImgOut will be 160x120 Pix.</param>
        /// <param name="ImgOut">Result 8Bit Monochrome image with the same size of ImageIn.</param>
        /// <param name="PixelMode">For description see the PM enum.</param>
        /// <param name="RGBMode">For description see the RGB enum.</param>
        /// <param name="GammaMode">For description see the GAMMA enum.</param>
        /// <param name="ImgWB">If the WBMode is WBM.SET, the ScaleFactors will be used as input otherwise the ScaleFactors are means as output parameters.</param>
        public static int BayerToMono(
            Image.IMG ImgIn,
            out Image.IMG ImgOut,
            PM PixelMode,
            RGB RGBMode,
            GAMMA GammaMode,
            WB ImgWB
            )
        {
            IntPtr imgOut;
            int result;
            // ImgWB is a by-value copy here. Whatever the library writes into it through ref never
            // reaches the caller.
            result = BayerToRGBLib.etBayerToMono(ImgIn, out imgOut, (int)PixelMode, (int)RGBMode, (int)GammaMode, ref ImgWB);
            // The handle is wrapped whatever the result is. Check for a negative result before
            // using ImgOut.
            ImgOut = new Image.IMG(imgOut);
            return result;
        }

        /// <summary>
        /// As BayerToMono() but creates the Mono image in the address space of the framegrabber driver.
        /// This optimizes the performance of the function on the framegrabbers that support the sharing of memory.
        /// </summary>
        /// <param name="ImgIn">Input bayer image to be converted.
        /// The white balanced region is the full image.
        /// If the input image has a width and height that is not /2 integer, the RGB output image will be smarler.
        /// For example if ImgIn is 161x121 Pix the ImgOut will be 160x120 Pix.</param>
        /// <param name="ImgOut">Result 8Bit Monochrome image with the same size of ImageIn.</param>
        /// <param name="PixelMode">For description see the PM enum.</param>
        /// <param name="RGBMode">For description see the RGB enum.</param>
        /// <param name="GammaMode">For description see the GAMMA enum.</param>
        /// <param name="ImgWB">If the WBMode is WBM.SET, the ScaleFactors will be used as input otherwise the ScaleFactors are means as output parameters.</param>
        public static int BayerToMono(
            Image.IMG ImgIn,
            out SharedImg ImgOut,
            PM PixelMode,
            RGB RGBMode,
            GAMMA GammaMode,
            WB ImgWB
            )
        {
            IntPtr imgOut;
            int result;
            // ImgWB is a by-value copy, so native writes to it are not returned to the caller.
            result = BayerToRGBLib.etBayerToMono(ImgIn, out imgOut, (int)PixelMode, (int)RGBMode, (int)GammaMode, ref ImgWB);
            // On error ImgOut is set to null instead of wrapping a handle that is not valid.
            if (result < 0)
                ImgOut = null;
            else
                ImgOut = new SharedImg(imgOut, false);
            return result;
        }
    }
}
namespace Evtetix.Ixvevio
{
    /// <summary>
    /// Skips the per-call security stack walk on these native calls. This matters because
    /// conversions may run once per grabbed frame.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal static class BayerToRGBLib
    {
        /// <summary>
        /// The library is resolved by name at the first call. On Windows the loader appends the
        /// .dll extension, so the file must be on the search path or an exception is thrown then.
        /// </summary>
        public const string B2RGBLIB = "etBayerToRGB";

        /// <summary>
        /// Image.IMG arguments are handed to IntPtr parameters by the wrappers above. Any signature
        /// change here must keep the int order of the mode parameters in step with the native
        /// exports.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(B2RGBLIB)]
        public static extern int etWhiteBalance(IntPtr imgIn, int pixelMode, int WBMode, ref global::Ixvevio.Image.TArea imgArea, ref global::Ixvevio.BayerToRGB.WB imgWB);

        [System.Runtime.InteropServices.DllImport(B2RGBLIB)]
        public static extern int etBayerToRGB(IntPtr imgIn, ref IntPtr imgOut, int pixelMode, int RGBMode, int gammaMode, ref global::Ixvevio.BayerToRGB.WB imgWB);

        [System.Runtime.InteropServices.DllImport(B2RGBLIB)]
        public static extern int etCreateOutputImage(IntPtr imgIn, out IntPtr imgOut, int RGBMode);

        [System.Runtime.InteropServices.DllImport(B2RGBLIB)]
        public static extern int etRGBToBayer(IntPtr ImgIn, out IntPtr ImgOut, int PixelMode);

        /// <summary>
        /// Same mode parameter order as etBayerToRGB, but the output handle is out-only, so an
        /// existing image cannot be reused.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(B2RGBLIB)]
        public static extern int etBayerToMono(IntPtr ImgIn, out IntPtr ImgOut, int PixelMode, int RGBMode, int GammaMode, ref global::Ixvevio.BayerToRGB.WB ImgWB);

    }
}
