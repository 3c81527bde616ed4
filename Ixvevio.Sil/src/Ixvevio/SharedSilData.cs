using System;
using Evtetix.Ixvevio;

namespace Ixvevio
{
    public class SharedSilData : SharedObj
    {
        internal SharedSilData( IntPtr handle ) : this( handle, false ) { }
        internal SharedSilData( IntPtr handle, bool share ) : base( handle, share ) { }

        /// <summary>
        /// Retrieve the data from the data reference object as float.
        /// </summary>
        /// <returns>The data as float[]</returns>
        unsafe public float[] GetFloatVectorData()
        {
            UIntPtr Length = UIntPtr.Zero;
            // Size query with a null buffer. The real copy follows once Length is known.
            int error = SilLib.SilGetFloatVectorData( this.Handle, IntPtr.Zero, ref Length );

            // The null on empty also prevents &Data[0] from indexing an empty array.
            if ( Length == UIntPtr.Zero || error < 0 )
                // error occured or data is empty
                return null;

            float[] Data = new float[(UInt32)Length];

            // get the pointer to the array
            fixed ( float* p = &Data[0] )
            {
                error = SilLib.SilGetFloatVectorData( this.Handle, (IntPtr)p, ref Length );
            }

            if ( error < 0 )
                // error occured or data is empty
                return null;
            else
                return Data;
        }

        /// <summary>
        /// Retrieve the image data from the data reference object.
        /// </summary>
        public Image.IMG GetImageData()
        {
            IntPtr image;
            // The status code is not used. Only a non-zero image handle decides the result.
            int error = SilLib.SilGetImageData( this.Handle, out image );

            if ( image != IntPtr.Zero )
                return new Image.IMG( image );
            else
                return null;
        }

        /// <summary>
        /// Retrieve the image data from the data reference object.
        /// </summary>
        public SharedImg GetSharedImgData()
        {
            IntPtr image;
            int error = SilLib.SilGetImageData( this.Handle, out image );

            // Same lookup as GetImageData, but wraps the handle as a SharedImg with share set to
            // true.
            if ( image != IntPtr.Zero )
                return new SharedImg( image, true );
            else
                return null;
        }

        /// <summary>
        /// Retrieve the label reference object.
        /// </summary>
        public SharedSilLabel GetLabelReference( int Index )
        {
            IntPtr Handle = SilLib.SilGetLabelReference( this.Handle, Index );

            if ( Handle == IntPtr.Zero )
                return null;

            // Passes share as true, the same way labels return data references.
            return new SharedSilLabel( Handle, true );
        }

        /// <summary>
        /// Get the number of label refernces
        /// </summary>
        public int NumLabelReferences
        {
            get
            {
                return SilLib.SilGetNumLabelReferences( this.Handle );
            }
        }
    }
}
