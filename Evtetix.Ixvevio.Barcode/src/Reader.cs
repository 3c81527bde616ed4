namespace Evtetix.Ixvevio.Barcode
{
    using Configuration;
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Provides access to barcode reading and teaching functionalities.
    /// </summary>
    public static class Reader
    {
        // maximum number of characters a barcode could consist of
        private const int MaxNumCodeChar = 7090;

        /// <summary>
        /// Teaches the size of dots in dot peen code data matrixes.
        /// </summary>
        /// <param name="config">Configuration from which to read codes.</param>
        /// <param name="plane">Image plane for which bounds to consider for search.</param>
        /// <param name="aoi">Region of interest in which to look for dot peen data matrix.</param>
        /// <returns>
        /// Reading result of barcode including additional teaching information.
        /// </returns>
        /// <remarks>
        /// <para>
        /// <c>TeachDottedDataMatrix</c> analyzes the size of dots in a dot pin code data matrix
        /// readout. The result is encapsulated in class <see cref="ReadResultDataMatrix"/>.
        /// </para>
        /// </remarks>
        public static ReadResultDataMatrix TeachDottedDataMatrix(ReaderConfig config, ImagePlane plane, Rect aoi)
        {
            // Teaching needs a DataMatrix entry. A configuration added as PharmaCode2D also
            // passes, because Add stores it under the DataMatrix key.
            if (!config.Keys.Contains(Symbology.DataMatrix))
                throw new InvalidOperationException(Properties.Messages.DataMatrixConfigurationRequired);

            Info info = default(Info);
            // The buffer capacity and the length passed to the native call are both
            // MaxNumCodeChar. Change them together so the native side never writes past the
            // builder.
            StringBuilder codeString = new StringBuilder(MaxNumCodeChar);
            // The Rect is copied field by field into the RectAoi layout that the native call takes
            // by reference.
            RectAoi rectAoi = new RectAoi() { Left = aoi.Left, Top = aoi.Top, Right = aoi.Right, Bottom = aoi.Bottom };
            // Pushes every stored configuration object into the native handle, so edits made to
            // those objects after Add are seen by the teach call.
            config.ApplyActiveConfigs();
            // The size of Info is passed so the native side knows how much of the structure it may
            // fill.
            short res = BarcodeLib.TeachDottedDataMatrix(
                plane.Parent.Handle,
                plane.Plane,
                ref rectAoi,
                (int)config.ReadoutMode,
                config.Handle,
                codeString,
                MaxNumCodeChar,
                ref info,
                (short)Marshal.SizeOf(info));

            // Errors arrive on two channels: the return code and Info.ErrorReason. The return code
            // is checked first, and either being negative throws.
            if (res < 0)
                throw ErrorHandling.ExceptionFromBarcodeError(res);
            if (info.ErrorReason < 0)
                throw ErrorHandling.ExceptionFromBarcodeError(info.ErrorReason);

            // Unlike Execute, there is no check for Symbology.None here; the result is always
            // wrapped as a DataMatrix result.
            return new ReadResultDataMatrix(info, codeString.ToString());
        }

        /// <summary>
        /// Teaches the size of dots in dot peen code data matrixes.
        /// </summary>
        /// <param name="config">Configuration from which to read codes.</param>
        /// <param name="plane">Image plane for which bounds to consider for search.</param>
        /// <returns>
        /// Reading result of barcode including additional teaching information.
        /// </returns>
        /// <remarks>
        /// <para>
        /// <c>TeachDottedDataMatrix</c> analyzes the size of dots in a dot pin code data matrix
        /// readout. In contrast to <see cref="TeachDottedDataMatrix(ReaderConfig,ImagePlane,Rect)"/>
        /// the complete image is searched. The result is encapsulated in class
        /// <see cref="ReadResultDataMatrix"/>.
        /// </para>
        /// </remarks>
        public static ReadResultDataMatrix TeachDottedDataMatrix(ReaderConfig config, ImagePlane plane)
        {
            // Searches the bounds of the parent image, not of the plane alone.
            return TeachDottedDataMatrix(config, plane, plane.Parent.Bounds);
        }

        /// <summary>
        /// Executes the barcode reader on an image.
        /// </summary>
        /// <param name="config">Configuration from which to read codes.</param>
        /// <param name="plane">Image plane that contains the image to read barcodes from.</param>
        /// <param name="aoi">Rectangle of region of interest inside the passed image plane to consider.</param>
        /// <returns>
        /// Reading result of barcode including additional barcode information.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Barcode reading is accomplished whenever class <see cref="ReaderConfig"/> contains
        /// one or more instances of instantiations of .NET class <see cref="Configuration.Base"/>.
        /// These instances can either be added to the <see cref="ReaderConfig"/> directly
        /// via the <see cref="ReaderConfig.Add(Symbology,Configuration.Base)"/> method, or
        /// they can be read implicitly from a configuration file by employing a constructor
        /// of class <see cref="ReaderConfig"/>.
        /// </para>
        /// <para>
        /// Grading configurations require the matching reading configuration to be present in
        /// the <see cref="ReaderConfig"/>; otherwise an <see cref="InvalidOperationException"/> is thrown.
        /// </para>
        /// </remarks>
        public static ReadResult Execute( ReaderConfig config, ImagePlane plane, Rect aoi )
        {
            Info info = default( Info );
            StringBuilder codeString = new StringBuilder( MaxNumCodeChar );
            RectAoi rectAoi = new RectAoi() { Left = aoi.Left, Top = aoi.Top, Right = aoi.Right, Bottom = aoi.Bottom };

            // Grading prerequisites are checked before any native work, so an invalid set fails
            // without running the reader. DataMatrixGrading needs DataMatrix, and QRGrading needs
            // QR.
            if ( config.Keys.Contains( Symbology.DataMatrixGrading ) && false == config.Keys.Contains( Symbology.DataMatrix ) )
                throw new InvalidOperationException( string.Format( Properties.Messages.NoGradingWithoutReading, Symbology.DataMatrixGrading ) );
            if ( config.Keys.Contains( Symbology.QRGrading ) && false == config.Keys.Contains( Symbology.QR ) )
                throw new InvalidOperationException( string.Format( Properties.Messages.NoGradingWithoutReading, Symbology.QRGrading ) );
            // BarcodeGrading needs at least one key for which IsGradable1DCode is true, not any
            // particular one.
            if ( config.Keys.Contains( Symbology.BarcodeGrading ) )
                if ( false == config.Keys.Any( x => SymbologyAnalysis.IsGradable1DCode( x ) ) )
                    throw new InvalidOperationException( string.Format( Properties.Messages.NoGradingWithoutReading, Symbology.BarcodeGrading ) );

            // Runs only after validation, so a rejected set never reaches the native handle.
            config.ApplyActiveConfigs();

            short res = BarcodeLib.DecodeBarcode(
                plane.Parent.Handle,
                plane.Plane,
                ref rectAoi,
                (int)config.ReadoutMode,
                config.Handle,
                codeString,
                MaxNumCodeChar,
                ref info,
                (short)Marshal.SizeOf( info ) );

            if ( res < 0 )
                throw ErrorHandling.ExceptionFromBarcodeError( res );
            if ( info.ErrorReason < 0 )
                throw ErrorHandling.ExceptionFromBarcodeError( info.ErrorReason );

            try
            {
                // When no code is found, the shared ReadResult.None instance is returned, so the
                // same object comes back on every miss.
                if ( info.Type == (ushort)Symbology.None )
                    return ReadResult.None;

                // The result type comes from ReadResult.ConfigurationMapping and is built through
                // its non-public (Info, string) constructor. A symbology missing from that map, or
                // a type without that constructor, fails here and surfaces as
                // NotSupportedException below.
                ReadResult result = (ReadResult)ReadResult.ConfigurationMapping[(Symbology)info.Type].GetConstructor( BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof( Info ), typeof( string ) }, null ).Invoke( new object[] { info, codeString.ToString() } );

                // before returning result for DataMatrix or QR, check for grading result
                if ( result.Type == Symbology.DataMatrix && config.Keys.Contains( Symbology.DataMatrixGrading ) )
                    ((ReadResultDataMatrix)result).GradeResult = new GradeResultDataMatrix( result );
                // Grade results are attached only when the matching grading key is present;
                // otherwise GradeResult stays null.
                if ( result.Type == Symbology.QR && config.Keys.Contains( Symbology.QRGrading ) )
                    ((ReadResultQR)result).GradeResult = new GradeResultQR( result );
                if ( result.Type.IsGradable1DCode() && config.Keys.Contains( Symbology.BarcodeGrading ) )
                    ((ReadResult1D)result).GradeResult = new GradeResult1D( result );
                return result;
            }
            catch ( Exception )
            {
                // Any exception inside the try, including one from the grade result constructors,
                // is replaced by a NotSupportedException that does not carry the original as inner
                // exception.
                throw new NotSupportedException(); // should not be possible due to ConfigurationMapping situation
            }
        }

        /// <summary>
        /// Executes the barcode reader on an image.
        /// </summary>
        /// <param name="config">Configuration from which to read codes.</param>
        /// <param name="plane">Image plane that contains the image to read barcodes from.</param>
        /// <returns>
        /// Reading result of barcode including additional barcode information.
        /// </returns>
        public static ReadResult Execute( ReaderConfig config, ImagePlane plane )
        {
            // Searches the bounds of the parent image, not of the plane alone.
            return Execute( config, plane, plane.Parent.Bounds );
        }
    }

    /// <summary>
    /// Provides helper functions to determine characteristics of a <see cref="Symbology"/>.
    /// </summary>
    public static class SymbologyAnalysis
    {
        /// <summary>
        /// Determines if the instance points to a DataMatrixGrading, QRGrading, or BarcodeGrading class.
        /// </summary>
        /// <param name="sym">The <see cref="Symbology"/> instance to analyze.</param>
        /// <returns>True if <paramref name="sym"/> is for grading. False otherwise.</returns>
        public static bool IsGrading( this Symbology sym )
        {
            // Only the three grading keys match; they select grading, not a code type to read.
            switch ( sym )
            {
                case Symbology.DataMatrixGrading:
                case Symbology.QRGrading:
                case Symbology.BarcodeGrading:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines if the argument is to a type of barcode that can be graded by Common Vision Blox.
        /// </summary>
        /// <param name="sym">The <see cref="Symbology"/> instance to analyze.</param>
        /// <returns>True if <paramref name="sym"/> is to a barcode that can be graded by Common Vision Blox. False otherwise.</returns>
        public static bool IsGradable1DCode( this Symbology sym )
        {
            // Execute uses this list both to validate BarcodeGrading and to decide which results
            // receive a GradeResult1D.
            switch ( sym )
            {
                case Symbology.Code128:
                case Symbology.Codabar:
                case Symbology.Ean13:
                case Symbology.Ean8:
                case Symbology.UpcA:
                case Symbology.UpcE:
                case Symbology.Code39:
                case Symbology.Code93:
                case Symbology.Discrete2of5:
                case Symbology.Interleaved2of5:
                case Symbology.Code32:
                case Symbology.PharmaCode:
                case Symbology.SonyCode:
                case Symbology.RSS:
                case Symbology.MsiPlessey:
                case Symbology.Code11:
                    return true;
                
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines if the instance points to a type of 2D symbology.
        /// </summary>
        /// <param name="sym">The <see cref="Symbology"/> instance to analyze.</param>
        /// <returns>True if <paramref name="sym"/> instance points to a type of 2D symbology. False otherwise.</returns>
        public static bool Is2DCode( this Symbology sym )
        {
            // DataMatrixGrading and QRGrading count as 2D, while BarcodeGrading does not.
            switch ( sym )
            {
                case Symbology.Pdf417:
                case Symbology.DataMatrix:
                case Symbology.PharmaCode2D:
                case Symbology.QR:
                case Symbology.MicroPdf417:
                case Symbology.DataMatrixGrading:
                case Symbology.QRGrading:
                    return true;

                default:
                    return false;
            }
        }
    }
}
