/*
 * Holds the Data Matrix grading switches and the reflectance reference range, and moves them
 * between these fields and a native reader configuration handle. The constructor copies the
 * defaults from the shared default handle and then marks the object dirty.
 * Base.WriteToNativeConfig later calls OnWriteToNativeConfig, and when the native setter returns
 * nonzero it calls OnReadFromNativeConfig to restore the fields from the handle.
 */
using Evtetix.Ixvevio.Barcode.Configuration;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    ///   An object used to configure the grading process of barcodes.
    /// </summary>
    public class DataMatrixGrading : Grader2DConfigurationBase
    {
        /// <summary>
        /// Passed as an out argument in OnReadFromNativeConfig, so the native getter writes it
        /// without going through the setter or SetDirty.
        /// </summary>
        internal bool _printGrowth;

        /// <summary>
        ///   Constructor
        /// </summary>
        public DataMatrixGrading() : base()
        {
            ReadFromNativeConfig(_defaultProvider);
            // ReadFromNativeConfig clears IsDirty, so this call is what makes the first
            // WriteToNativeConfig push these defaults to a reader handle.
            SetDirty();
        }

        /// <summary>
        ///   Grade the print growth as specified by ISO/IEC 15415
        /// </summary>
        public bool GradePrintGrowth
        {
            get
            {
                return _printGrowth;
            }
            set
            {
                // An unchanged value returns early so it does not mark the configuration dirty and
                // cause a needless native write.
                if (value == _printGrowth)
                {
                    return;
                }
                _printGrowth = value;
                SetDirty();
            }
        }

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // We let an exception pass.
            BarcodeLib.GetCodeGradingEx
            (
                handle.NativeHandle,
                out var active,
                out _symbolContrast,
                out _axialNonUniformity,
                out _gridNonUniformity,
                out _unusedErrorCorrection,
                out _printGrowth,
                out _angleOfDistortion,
                out _modulation,
                out _reflectanceMargin,
                out _fixedPatternDamage,
                out var reflectanceMin,
                out var reflectanceMax
            );
            ReflectanceReference = new ValueRange<byte>((byte)reflectanceMin, (byte)reflectanceMax);
            return active;
        }

        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // We let an exception pass.
            return BarcodeLib.SetCodeGradingEx
            (
                handle.NativeHandle,
                active,
                GradeSymbolContrast,
                GradeAxialNonUniformity,
                GradeGridNonUniformity,
                GradeUnusedErrorCorrection,
                GradePrintGrowth,
                GradeAngleOfDistortion,
                GradeModulation,
                GradeReflectanceMargin,
                GradeFixedPatternDamage,

                ReflectanceReference.Min,
                ReflectanceReference.Max
            ) == 0;
        }

    }
}
