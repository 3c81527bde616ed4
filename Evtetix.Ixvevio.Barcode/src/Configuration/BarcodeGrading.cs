using Evtetix.Ixvevio.Barcode.Configuration;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    ///   An object used to configure the grading process of barcodes.
    /// </summary>
    public class BarcodeGrading : GraderConfigurationBase
    {
        /// <summary>
        /// These fields are filled directly as out arguments by the native getter, so they must
        /// stay plain fields and not become properties.
        /// </summary>
        private bool _decodes, _reflectanceMin, _edgeContrastMin, _defects, _decodability;

        /// <summary>
        ///   Constructor
        /// </summary>
        public BarcodeGrading() : base()
        {
            // The constructor first takes the library defaults. It then marks the object dirty so
            // that the first WriteToNativeConfig pushes the whole set, even if no property is
            // changed.
            ReadFromNativeConfig(_defaultProvider);
            SetDirty();
        }

        /// <summary>
        ///   Grade result of the decode test - whether the barcode actually could be read
        /// </summary>
        public bool GradeDecode
        {
            get
            {
                return _decodes;
            }
            set
            {
                // Equal values return early, which keeps IsDirty false and avoids a needless
                // native write.
                if (value == _decodes)
                {
                    return;
                }
                _decodes = value;
                SetDirty();
            }
        }

        /// <summary>
        ///   Grade result of the reflectance  minimum test - MinModulation is specified
        ///   by the barcode standard ISO/IEC 15416. 
        /// </summary>
        public bool GradeReflectanceMin
        {
            get
            {
                return _reflectanceMin;
            }
            set
            {
                if (value == _reflectanceMin)
                {
                    return;
                }
                _reflectanceMin = value;
                SetDirty();
            }
        }

        /// <summary>
        ///    Grade result of the edge contrast minimum test - MinEdgeContrast EC is specified
        ///    by the standard ISO/IEC 15416 
        /// </summary>
        public bool GradeEdgeContrastMin
        {
            get
            {
                return _edgeContrastMin;
            }
            set
            {
                if (value == _edgeContrastMin)
                {
                    return;
                }
                _edgeContrastMin = value;
                SetDirty();
            }
        }

        /// <summary>
        ///   Grade result of the defect test. I.e. checks for the quality of the quiet zone.
        /// </summary>
        public bool GradeDefects
        {
            get
            {
                return _defects;
            }
            set
            {
                if (value == _defects)
                {
                    return;
                }
                _defects = value;
                SetDirty();
            }
        }

        /// <summary>
        ///   Grade the decode percent relative to the reference decode as defined in ISO/IEC 15416
        /// </summary>
        public bool GradeDecodability
        {
            get
            {
                return _decodability;
            }
            set
            {
                if (value == _decodability)
                {
                    return;
                }
                _decodability = value;
                SetDirty();
            }
        }

        /// <summary>
        /// The out argument order must match the native signature exactly. Here the reflectance
        /// bounds come before the grade flags, unlike the 2D getters.
        /// </summary>
        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // We let an exception pass.
            BarcodeLib.GetCodeGrading1DEx
            (
                handle.NativeHandle,
                out var active,
                out var reflectanceMin,
                out var reflectanceMax,
                out _decodes,
                out _reflectanceMin,
                out _symbolContrast,
                out _edgeContrastMin,
                out _modulation,
                out _defects,
                out _decodability
            );
            // The native bounds are narrowed to byte, so any value above 255 would wrap. For
            // example, 300 becomes 44.
            ReflectanceReference = new ValueRange<byte>((byte)reflectanceMin, (byte)reflectanceMax);
            // The native active flag is returned rather than the call's return code.
            return active;
        }

        /// <summary>
        /// The argument order must match the native setter. A zero return code means success, and
        /// anything else makes the base class reload the previous configuration.
        /// </summary>
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // We let an exception pass.
            return BarcodeLib.SetCodeGrading1DEx
            (
                handle.NativeHandle,
                active,
                ReflectanceReference.Min,
                ReflectanceReference.Max,
                GradeDecode,
                GradeReflectanceMin,
                GradeSymbolContrast,
                GradeEdgeContrastMin,
                GradeModulation,
                GradeDefects,
                GradeDecodability
            ) == 0;
        }

    }
}
