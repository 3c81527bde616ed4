/*
 * Holds the QR reader settings: the Mini and Standard version ranges, which subtypes to read, and
 * the inherited mirrored, inverse and quietzone flags. The constructor loads starting values
 * through ReadFromNativeConfig. Each setter returns early on an unchanged value, checks ranges
 * where they apply and calls SetDirty. OnReadFromNativeConfig and OnWriteToNativeConfig each move
 * all fields to or from the BarcodeLib QR configuration in a single call, with the subtype kept as
 * two separate booleans.
 */
using System;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Barcode.Properties;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// The configuration for reading QR codes.
    /// </summary>
    public class QR : Reader2DWithQuietzoneConfigurationBase
    {
        #region MEMBERS

        /// <summary>
        /// Fixed outer bounds for the version range checks; the inner bound of each check is the
        /// current value of the opposite field.
        /// </summary>
        public const byte MinVersionMiniQRLowest = 1;
        public const byte MaxVersionMiniQRHighest = 4;
        public const byte MinVersionStandardQRLowest = 1;
        public const byte MaxVersionStandardQRHighest = 40;

        /// <summary>
        /// Stored as short to match the BarcodeLib arguments they are passed to and filled from.
        /// </summary>
        internal short _minOfM1toM4;
        internal short _maxOfM1toM4;
        internal short _minOf1to40;
        internal short _maxOf1to40;
        /// <summary>
        /// The subtype is kept as two flags; SubTypes maps them to and from QRSubType.
        /// </summary>
        internal bool _readMini;
        internal bool _readStandard;

        #endregion

        #region CONSTRUCTION

        public QR()
        {
            // Runs before SetDirty, so values loaded from the native defaults are in place before
            // the object is marked dirty.
            this.ReadFromNativeConfig(_defaultProvider);
            SetDirty();
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the minimum version of Mini QR to read.
        /// </summary>
        public int MinVersionMiniQR
        {
            get { return _minOfM1toM4; }
            set
            {
                if (value == _minOfM1toM4) return;
                // Lower bound is the constant and upper bound is the current maximum, so a range
                // moves up only by raising the maximum first: with min 1 and max 2, setting
                // MinVersionMiniQR to 3 throws until MaxVersionMiniQR is 3 or 4.
                if (value < MinVersionMiniQRLowest || value > _maxOfM1toM4)
                    throw new ArgumentOutOfRangeException(nameof(MinVersionMiniQR),
                        string.Format(Messages.ValueOutOfRange, MinVersionMiniQRLowest, nameof(MinVersionMiniQR), _maxOfM1toM4));                    
                // The cast cannot overflow because the check above keeps the value between 1 and
                // 4.
                _minOfM1toM4 = (short)value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the maximum version of Mini QR to read.
        /// </summary>
        public int MaxVersionMiniQR
        {
            get { return _maxOfM1toM4; }
            set
            {
                if (value == _maxOfM1toM4) return;
                // Mirrors the minimum check: with min 3, setting the maximum to 2 throws, so a
                // range moves down only by lowering the minimum first.
                if (value < _minOfM1toM4 || value > MaxVersionMiniQRHighest)
                    throw new ArgumentOutOfRangeException(nameof(MaxVersionMiniQR),
                        string.Format(Messages.ValueOutOfRange, _minOfM1toM4, nameof(MaxVersionMiniQR), MaxVersionMiniQRHighest));                    
                _maxOfM1toM4 = (short)value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the minimum version of Standard QR to read.
        /// </summary>
        public int MinVersionStandardQR
        {
            get { return _minOf1to40; }
            set
            {
                if (value == _minOf1to40) return;
                // Example: to go from 1–20 to 30–40, set MaxVersionStandardQR to 40 first; setting
                // the minimum to 30 first fails because 30 is above the current maximum of 20.
                if (value < MinVersionStandardQRLowest || value > _maxOf1to40)
                    throw new ArgumentOutOfRangeException(nameof(MinVersionStandardQR),
                        string.Format(Messages.ValueOutOfRange, MinVersionStandardQRLowest, nameof(MinVersionStandardQR), _maxOf1to40));                    
                _minOf1to40 = (short)value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the maximum version of Standard QR to read.
        /// </summary>
        public int MaxVersionStandardQR
        {
            get { return _maxOf1to40; }
            set
            {
                if (value == _maxOf1to40) return;
                // Upper limit is 40, so the short cast below always fits.
                if (value < _minOf1to40 || value > MaxVersionStandardQRHighest)
                    throw new ArgumentOutOfRangeException(nameof(MaxVersionStandardQR),
                        string.Format(Messages.ValueOutOfRange, _minOf1to40, nameof(MaxVersionStandardQR), MaxVersionStandardQRHighest));                    
                _maxOf1to40 = (short)value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the QR code subtype to read.
        /// </summary>
        public QRSubType SubTypes
        {
            get
            {
                // When both flags are false no QRSubType matches, and the getter falls through to
                // the exception; a native read that returns neither subtype leads to that state.
                if (_readMini && _readStandard)
                    return QRSubType.Both;
                if (_readMini)
                    return QRSubType.Mini;
                if (_readStandard)
                    return QRSubType.Standard;

                throw new Exception(string.Format(Messages.ImplementationError));
            }
            set
            {
                // The comparison goes through the getter, so it throws in the same both-false
                // state.
                if (value == SubTypes) return;

                // A value outside the three members matches no case and leaves both flags as they
                // were.
                switch (value)
                {
                    case QRSubType.Mini:
                        _readMini = true;
                        _readStandard = false;
                        break;
                    case QRSubType.Standard:
                        _readMini = false;
                        _readStandard = true;
                        break;
                    case QRSubType.Both:
                        _readMini = true;
                        _readStandard = true;
                        break;
                }
                SetDirty();
            }
        }

        #endregion

        #region BARCODELIB PROXIES

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            bool active;
            // The out arguments write straight into the fields in the order the native call
            // defines; only the active flag is handed back to the caller.
            BarcodeLib.GetQRCode(handle.NativeHandle, out active, out _mirrored, out _inverse, out _checkQuietzone, out _readMini,
                out _minOfM1toM4, out _maxOfM1toM4, out _readStandard, out _minOf1to40, out _maxOf1to40);
            return active;
        }

        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // Passes the inherited flags through their properties and the rest as raw fields; the
            // result is true only when the native return equals DecodeResult.Success, which is 0.
            return BarcodeLib.SetQRCode(handle.NativeHandle, active, Mirrored, Inverse, CheckQuietzone, _readMini,
                _minOfM1toM4, _maxOfM1toM4, _readStandard, _minOf1to40, _maxOf1to40) == (int)DecodeResult.Success;
        }

        #endregion
    }
}
