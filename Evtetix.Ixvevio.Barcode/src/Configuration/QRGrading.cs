/*
 * Holds the QR grading switches, the reduced quiet zone option and the reflectance reference
 * range, and copies them between these fields and a native reader configuration handle. The
 * constructor loads the defaults from the shared default handle, then marks itself dirty so the
 * first write sends them. Each setter marks the object dirty only when the value changes.
 * Base.WriteToNativeConfig then calls OnWriteToNativeConfig, and on a nonzero native result it
 * re-reads the handle to bring the fields back in line.
 */
using Evtetix.Ixvevio.Barcode.Configuration;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    ///   An object used to configure the grading process of barcodes.
    /// </summary>
    public class QRGrading : Grader2DConfigurationBase
    {
        /// <summary>
        /// These three flags are written straight by the native getter as out arguments, bypassing
        /// the setters, so a read never sets IsDirty.
        /// </summary>
        internal bool _formatInformation;
        internal bool _versionInformation;
        internal bool _reducedQuietZone;
        /// <summary>
        ///   Constructor
        /// </summary>
        public QRGrading() : base()
        {
            ReadFromNativeConfig(_defaultProvider);
            // Required after ReadFromNativeConfig, which clears IsDirty; without it a fresh object
            // would not be written to a reader handle.
            SetDirty();
        }

        /// <summary>
        /// Grade the format information 
        /// </summary>
        public bool GradeFormatInformation
        {
            get
            {
                return _formatInformation;
            }
            set
            {
                // Equal values return early, so setting the same value twice marks nothing dirty.
                if (value == _formatInformation)
                {
                    return;
                }
                _formatInformation = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Grade the version information 
        /// </summary>
        public bool GradeVersionInformation
        {
            get
            {
                return _versionInformation;
            }
            set
            {
                if (value == _versionInformation)
                {
                    return;
                }
                _versionInformation = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Whether or not the quiet zone may be smaller than the official requirement
        /// </summary>
        public bool ExpectReducedQuietzone
        {
            get
            {
                return _reducedQuietZone;
            }
            set
            {
                if (value == _reducedQuietZone)
                {
                    return;
                }
                _reducedQuietZone = value;
                SetDirty();
            }
        }

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // The out arguments are matched by position, so their order must follow the native
            // getter exactly; a swap would load one grade flag into another without any error.
            BarcodeLib.GetQRCodeGradingEx
            (handle.NativeHandle,
             out var active,
             out _symbolContrast,
             out _axialNonUniformity,
             out _gridNonUniformity,
             out _unusedErrorCorrection,
             out _angleOfDistortion,

             out _modulation,
             out _reflectanceMargin,
             out _fixedPatternDamage,
             out _formatInformation,
             out _versionInformation,
             out _reducedQuietZone,
             out var reflectanceMin,
             out var reflectanceMax
            );
            // The native reflectance bounds are cast to byte to build ValueRange<byte>, which
            // OnWriteToNativeConfig sends back as Min and Max.
            ReflectanceReference = new ValueRange<byte>((byte)reflectanceMin, (byte)reflectanceMax);
            return active;
        }

        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // True only when the native setter returns 0; a false result makes
            // Base.WriteToNativeConfig reload the fields from the handle.
            return BarcodeLib.SetQRCodeGradingEx(handle.NativeHandle,
                                                        active,
                                                        GradeSymbolContrast,
                                                        GradeAxialNonUniformity,
                                                        GradeGridNonUniformity,
                                                        GradeUnusedErrorCorrection,
                                                        GradeAngleOfDistortion,
                                                        GradeModulation,

                                                        GradeReflectanceMargin,
                                                        GradeFixedPatternDamage,
                                                        GradeFormatInformation,
                                                        GradeVersionInformation,
                                                        ExpectReducedQuietzone,
                                                        ReflectanceReference.Min,
                                                        ReflectanceReference.Max) == 0;
        }
    }
}
