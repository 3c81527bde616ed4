/*
 * Holds the RSS reader settings: the accepted RSS types, the composition mode and the orientation,
 * plus the inherited inverse and mirrored flags. The constructor loads values through
 * ReadFromNativeConfig. Setters return early on unchanged values and otherwise call SetDirty. The
 * two overrides copy every field to or from BarcodeLib in one call each.
 */
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// The configuration for reading RSS codes.
    /// </summary>
    public class RSS : Reader2DConfigurationBase
    {
        #region MEMBERS

        /// <summary>
        /// Flag sets kept as shorts for BarcodeLib; the All members equal 32767, the largest short
        /// value, so the enum values fit.
        /// </summary>
        internal short _types;
        internal short _comp;
        internal int _orientation;

        #endregion

        #region CONSTRUCTION

        public RSS()
        {
            this.ReadFromNativeConfig(_defaultProvider);
            SetDirty();
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the allowed RSS types.
        /// </summary>
        public RssTypes Types
        {
            get { return (RssTypes)_types; }
            set
            {
                // There is no range check, so any combination of flags is stored as given.
                if (value == Types) return;
                _types = (short)value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the allowed RSS composition mode.
        /// </summary>
        public RssComposition Composition
        {
            get { return (RssComposition)_comp; }
            set
            {
                if (value == Composition) return;
                _comp = (short)value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the allowed orientation during readout.
        /// </summary>
        public CodeOrientation Orientation
        {
            get { return (CodeOrientation)_orientation; }
            set
            {
                if (value == Orientation) return;
                _orientation = (int)value;
                SetDirty();
            }
        }

        #endregion

        #region BARCODELIB PROXIES

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            bool active;
            // GetRSS takes inverse before mirrored, the reverse of the QR call, and SetRSS below
            // keeps that same order.
            BarcodeLib.GetRSS(handle.NativeHandle, out active, out _inverse, out _mirrored, out _types, out _comp, out _orientation);
            return active;
        }

        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // Returns true only when the native result equals DecodeResult.Success.
            return BarcodeLib.SetRSS(handle.NativeHandle, active, Inverse, Mirrored, _types, _comp, _orientation) == (int)DecodeResult.Success;
        }

        #endregion
    }
}
