using System.Linq;
using System.Reflection;
#nullable enable
namespace Evtetix.Ixvevio.Barcode
{
    /// <summary>
    /// Base class for all grading results for 1D or 2D barcodes
    /// </summary>
    public abstract class GradeResultBase
    {
        /// <summary>
        /// Every value in the grading results is read live from this parent's native result.
        /// Nothing is copied when the grading object is created.
        /// </summary>
        internal ReadResult _parent;
        /// <summary>
        /// Gradecode of the symbol contrast
        /// </summary>
        public abstract double GradeSymbolContrast { get; }
        /// <summary>
        /// The calculated symbol contrast value
        /// </summary>
        public abstract double SymbolContrast { get; }
        /// <summary>
        /// The calculated minimum reflectance of the barcode image
        /// </summary>
        public abstract double ReflectanceMin { get; }
        /// <summary>
        /// The calculated maximum reflectance of the barcode image
        /// </summary>
        public abstract double ReflectanceMax { get; }
        /// <summary>
        /// Gradecode of the decoding
        /// </summary>
        public abstract double GradeDecode { get; }
        /// <summary>
        ///   Overall grade of the barcode image quality
        /// </summary>
        public abstract double GradeOverall { get; }
        /// <summary>
        /// Subclass constructor
        /// </summary>
        protected GradeResultBase(ReadResult res)
        {
            _parent = res;
        }
    }

    /// <summary>
    ///   Extended result analysis for 1D codes
    /// </summary>
    public class GradeResult1D : GradeResultBase
    {
        /// <summary>
        /// Every member reads the CodeQuality1d block of the parent's native result.
        /// </summary>
        internal GradeResult1D(ReadResult res) : base(res) { }

        /// <summary>
        ///   General information of the hidden 1d grading result
        /// </summary>
        public GradeResult1DInfo ResultInfo => (GradeResult1DInfo)_parent._nativeResult.CodeQuality1d.GradeResult1d;

        /// <summary>
        ///   Grade code for the modulation measurement
        /// </summary>
        public double GradeModulation => _parent._nativeResult.CodeQuality1d.GradeModulation;

        /// <inheritdoc />
        public override double GradeSymbolContrast => _parent._nativeResult.CodeQuality1d.GradeSymbolContrast;

        /// <inheritdoc />
        public override double SymbolContrast => _parent._nativeResult.CodeQuality1d.ValueSymbolContrast;

        /// <inheritdoc />
        public override double ReflectanceMin => _parent._nativeResult.CodeQuality1d.ValueReflectanceMin;

        /// <inheritdoc />
        public override double ReflectanceMax => _parent._nativeResult.CodeQuality1d.ValueReflectanceMax;

        /// <summary>
        ///   Grade code for the decodability measurement
        /// </summary>
        public double GradeDecodability => _parent._nativeResult.CodeQuality1d.GradeDecodability;

        /// <inheritdoc />
        public override double GradeDecode => _parent._nativeResult.CodeQuality1d.GradeDecode;

        /// <summary>
        ///   Grade code for the defects measurement
        /// </summary>
        public double GradeDefects => _parent._nativeResult.CodeQuality1d.GradeDefects;

        /// <summary>
        ///   Grade code for the edge contrast measurement
        /// </summary>
        public double GradeEdgeContrastMin => _parent._nativeResult.CodeQuality1d.GradeEdgeContrast;

        /// <inheritdoc />
        public override double GradeOverall => _parent._nativeResult.CodeQuality1d.GradeOverall;

        /// <summary>
        ///   Grade code for the reflectance measurement
        /// </summary>
        public double GradeReflectanceMin => _parent._nativeResult.CodeQuality1d.GradeReflectanceMin;

        /// <summary>
        ///   Number of scan lines used for calculating the results
        /// </summary>
        public int ScanLinesUsed => _parent._nativeResult.CodeQuality1d.ScanLinesUsed;

        /// <summary>
        ///   Value for the decodability measurement
        /// </summary>
        public double Decodability => _parent._nativeResult.CodeQuality1d.ValueDecodability;

        /// <summary>
        ///   Value for the decode measurement
        /// </summary>
        public double DecodedScanLines => _parent._nativeResult.CodeQuality1d.ValueDecode;

        /// <summary>
        ///   Value for the defects measurement
        /// </summary>
        public double Defects => _parent._nativeResult.CodeQuality1d.ValueDefects;

        /// <summary>
        ///   Value for the minimum edge contrast measurement
        /// </summary>
        public double EdgeContrastMin => _parent._nativeResult.CodeQuality1d.ValueEdgeContrastMin;

        /// <summary>
        ///   Value for the global threshold measurement
        /// </summary>
        public double GlobalThreshold => _parent._nativeResult.CodeQuality1d.ValueGt;

        /// <summary>
        ///   Value for the modulation measurement
        /// </summary>
        public double Modulation => _parent._nativeResult.CodeQuality1d.ValueModulation;

        /// <summary>
        ///   Value for the print contrast signal measurement
        /// </summary>
        public double PrintContrastSignal => _parent._nativeResult.CodeQuality1d.ValuePcs;
    }

    /// <summary>
    ///   Base class for grading results of 2D barcodes
    /// </summary>
    public abstract class GradeResult2DBase : GradeResultBase
    {
        /// <summary>
        /// Subclass constructor
        /// </summary>
        protected GradeResult2DBase(ReadResult res) : base(res) { }

        /// <inheritdoc />
        public override double GradeSymbolContrast => _parent._nativeResult.GradeSymbolContrast;

        /// <inheritdoc />
        public override double SymbolContrast => _parent._nativeResult.SymbolContrast;

        /// <inheritdoc />
        public override double ReflectanceMin => _parent._nativeResult.RMin;

        /// <inheritdoc />
        public override double ReflectanceMax => _parent._nativeResult.RMax;

        /// <summary>
        ///    The angle that describes the distortion of the code on the print medium
        /// </summary>
        public Angle Distortion => Angle.FromDegrees(_parent._nativeResult.AngleOfDistortion / 10d);

        /// <summary>
        ///   Axial modulation value
        /// </summary>
        public double AxialNonUniformity => _parent._nativeResult.AxialNonuniformity / 100d;

        /// <summary>
        ///   Grid modulation value
        /// </summary>
        public double GridNonUniformity => _parent._nativeResult.GridNonuniformity / 100d;

        /// <summary>
        ///   Grade code of the axial modulation measurement
        /// </summary>
        public double GradeAxialNonUniformity => _parent._nativeResult.GradeAxialNonuniformity;

        /// <inheritdoc />
        public override double GradeDecode => _parent._nativeResult.GradeReferenceDecode;

        /// <summary>
        ///   Grade code of the error correction measurement
        /// </summary>
        public double GradeUnusedErrorCorrection => _parent._nativeResult.GradeUnusedErrorCorrection;

        /// <inheritdoc />
        public override double GradeOverall => _parent._nativeResult.ScanGrade;
    }

    /// <summary>
    ///   Extended result analysis for Data Matrix codes
    /// </summary>
    public class GradeResultDataMatrix : GradeResult2DBase
    {
        internal GradeResultDataMatrix(ReadResult res) : base(res) { }

        /// <summary>
        ///   Grade code of the print growth measurement
        /// </summary>
        public double GradePrintGrowth => _parent._nativeResult.GradePrintGrowth;

        /// <summary>
        ///   Print growth value
        /// </summary>
        public double PrintGrowth => _parent._nativeResult.PrintGrowth / 100d;
    }

    /// <summary>
    ///   Barcode grading analysis for QR results
    /// </summary>
    public class GradeResultQR : GradeResult2DBase
    {
        internal GradeResultQR(ReadResult res) : base(res) { }

        /// <summary>
        ///   Grade code for the modulation measurement
        /// </summary>
        public double GradeModulation => _parent._nativeResult.GradeModulation;

        /// <summary>
        ///   Grade code for the grid non uniformity measurement
        /// </summary>
        public double GradeGridNonUniformity => _parent._nativeResult.GradeGridNonuniformity;

        /// <summary>
        ///   Grade code for the fixed pattern damage measurement
        /// </summary>
        public double GradeFixedPatternDamage => _parent._nativeResult.GradeFixedPatternDamage;

        /// <summary>
        ///   Grade code for subgrade A1 of the QR code standard
        /// </summary>
        public int SubGradeA1 => _parent._nativeResult.SubgradeA1;

        /// <summary>
        ///   Grade code for subgrade A2 of the QR code standard
        /// </summary>
        public int SubGradeA2 => _parent._nativeResult.SubgradeA2;

        /// <summary>
        ///   Grade code for subgrade A3 of the QR code standard
        /// </summary>
        public int SubGradeA3 => _parent._nativeResult.SubgradeA3;

        /// <summary>
        ///   Grade code for subgrade B1 of the QR code standard
        /// </summary>
        public int SubGradeB1 => _parent._nativeResult.SubgradeB1;

        /// <summary>
        ///   Grade code for subgrade B2 of the QR code standard
        /// </summary>
        public int SubGradeB2 => _parent._nativeResult.SubgradeB2;

        /// <summary>
        ///   Grade code for subgrade C of the QR code standard
        /// </summary>
        public int SubGradeC => _parent._nativeResult.SubgradeC;

        /// <summary>
        ///   Grade code for the format information measurement
        /// </summary>
        public int GradeFormatInformation => _parent._nativeResult.GradeFormatInformation;

        /// <summary>
        ///   Grade code for the version information measurement
        /// </summary>
        public int GradeVersionInformation => _parent._nativeResult.GradeVersionInformation;

        /// <summary>
        ///   Whether or not the code is located outside of the area of interest
        /// </summary>
        public bool CodeOutsideAoi => 0 != _parent._nativeResult.CodeOutOfAoi;

        /// <summary>
        ///   Whether or not the quiet zone is located outside of the area of interest
        /// </summary>
        public bool QuietzoneOutsideAoi => 0 != _parent._nativeResult.CodeQuietZoneOutOfAoi;

        /// <summary>
        ///   Calculated global threshold
        /// </summary>
        public int GlobalThreshold => _parent._nativeResult.GlobalThreshold;
    }

    /// <summary>
    ///   Extended result analysis of barcodes
    /// </summary>
    public static class ResultAnalysis
    {
        /// <summary>
        ///   Determines whether the specified result has extended grading information
        /// </summary>
        /// <param name="res">The barcode result to determine the grading information state of</param>
        /// <returns>True if extended grading information was included to the received result</returns>
        public static bool HasGradingInfo(this ReadResult res)
        {
            // This is true only when the result type exposes a non-null GradeResult property.
            return res.GetGradingInfo() != null;
        }

        /// <summary>
        /// Returns the grading information of the specified result
        /// </summary>
        /// <param name="res">The 1D, 2D or QR result to extract the grading information of</param>
        /// <returns>The extended grading information if any - null if there is none</returns>
        public static GradeResultBase? GetGradingInfo(this ReadResult res)
        {
            var tp = res.GetType();

            // This is due to the circumstance of the native library that grading info is present
            // in the native type. So it only makes sense to include the info if it is actually relevant.
            // Otherwise the types would cause the same allocations (because they are just structs)
            try
            {
                // The property is looked up by name through reflection, so renaming GradeResult in
                // a result type silently turns off grading info for it.
                return (GradeResultBase?)tp.GetProperties().First(x => x.Name == "GradeResult").GetValue(res, null);
            }
            catch
            {
                return null;
            }
        }
    }
}
