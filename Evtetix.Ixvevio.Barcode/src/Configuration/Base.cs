using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// Base for every symbology and grading configuration. Changes are tracked with IsDirty so that
    /// only modified settings are pushed into the native reader configuration.
    /// </summary>
    public abstract class Base
    {
        /// <summary>
        /// One native configuration created once for the whole process. Every constructor reads its
        /// initial values from it, so all new objects start from the library defaults.
        /// </summary>
        static internal readonly SafeBarcodeReaderConfigHandle _defaultProvider = new SafeBarcodeReaderConfigHandle(BarcodeLib.CreateConfiguration(true));

        internal bool ReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // A null handle leaves the fields untouched and reports failure rather than throwing.
            if (handle is null)
            {
                return false;
            }
            var res = OnReadFromNativeConfig(handle);
            // After a read the managed fields match the native state, so nothing is pending any
            // more. This holds even when the read reports failure.
            IsDirty = false;
            return res;
        }

        internal abstract bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle);

        //you already acquired the handle
        internal void WriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // Deactivation is always written, even if the object is clean, so that a symbology can
            // be switched off in the native configuration.
            if (IsDirty || !active)
            {
                // If the write is rejected, the fields are reloaded from the handle, so the object
                // mirrors what the native side actually holds.
                if (!OnWriteToNativeConfig(handle, active))//write
                {
                    OnReadFromNativeConfig(handle);       //well... that failed.. back to what previously was the config
                }
                // The flag is cleared on success and on a failed write alike, because in both
                // cases the fields now match the handle. An inactive write leaves it set, so the
                // next active write enables the configuration again.
                IsDirty = !active;
            }
        }

        internal abstract bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active);

        internal bool IsDirty
        {
            get;
            private set;
        }

        /// <summary>
        /// Derived setters call this only when a value actually changes, so assigning the same
        /// value never forces a native write.
        /// </summary>
        protected void SetDirty()
        {
            IsDirty = true;
        }
    }
}
