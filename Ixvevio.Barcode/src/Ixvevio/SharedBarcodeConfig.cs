/*
 * Wraps a native barcode configuration pointer, exposes it as a Barcode.CONFIG, and frees it
 * through BarcodeLib.DeleteConfiguration on Dispose or finalization.
 */
using System;


namespace Ixvevio
{
    public sealed class SharedBarcodeConfig : IDisposable
    {
        private IntPtr handle_ = IntPtr.Zero;

        public Barcode.CONFIG Handle
        {
            get { return (Barcode.CONFIG)handle_; }
            private set { handle_ = value.ToIntPtr(); }
        }

        public static implicit operator Barcode.CONFIG(SharedBarcodeConfig obj)
        {
            // A null wrapper converts to a zero handle instead of throwing.
            if (obj == null)
                return (Barcode.CONFIG)IntPtr.Zero;
            return obj.Handle;
        }

        /// <summary>
        /// Starts with a zero handle, which disposal skips.
        /// </summary>
        public SharedBarcodeConfig()
            : this(IntPtr.Zero)
        {
        }

        public SharedBarcodeConfig(IntPtr handle)
        {
            handle_ = handle;
        }

        ~SharedBarcodeConfig()
        {
            InternalDispose();
        }

        public void Dispose()
        {
            InternalDispose();
            GC.SuppressFinalize(this);
        }

        void InternalDispose()
        {
            if ((IntPtr)Handle != IntPtr.Zero)
            {
                Evtetix.Ixvevio.BarcodeLib.DeleteConfiguration((IntPtr)Handle);
                // Zeroing the handle stops a repeated Dispose or a later finalizer run from
                // deleting it again.
                Handle = (Barcode.CONFIG)IntPtr.Zero;
            }
        }
    }
}
