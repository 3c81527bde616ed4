using System;
using Evtetix.Ixvevio;

namespace Ixvevio
{
    /// <summary>
    /// Wraps a native handle for a data type. The one-argument constructor passes share as false,
    /// unlike the accessors that hand out referenced objects.
    /// </summary>
    public class SharedSilDataType : SharedObj
    {
        internal SharedSilDataType( IntPtr handle ) : this( handle, false ) { }
        internal SharedSilDataType( IntPtr handle, bool share ) : base( handle, share ) { }

        /// <summary>
        /// Get the data dimension of a Sil
        /// </summary>
        public int FloatVectorDataDim
        {
            get
            {
                // Any negative native status is turned into -1, so callers must check for -1
                // before using the result as a size.
                UIntPtr dim = UIntPtr.Zero;
                int error = SilLib.SilGetFloatVectorDataDim( this.Handle, out dim );

                if ( error < 0 )
                    // error occured
                    return -1;
                else
                    return (Int32)dim.ToUInt32();
            }
        }

        /// <summary>
        ///  Get the geometry of the feature window ( ROI and position ).
        /// </summary>
        public int GetFeatureWindow( out int Left, out int Top, out int Width,
                                     out int Height, out int OriginX, out int OriginY )
        {
            // Passes the native status code through unchanged. The out values are only meaningful
            // when that code is not negative.
            return SilLib.SilGetFeatureWindow( this.Handle, out Left, out Top, out Width,
                                            out Height, out OriginX, out OriginY );
        }

        /// <summary>
        ///  Set the geometry of the feature window ( ROI and position ).
        ///  Setting the feature window will do a cut of the image memory.
        /// </summary>
        public int SetFeatureWindow( int Left, int Top, int Width,
                                     int Height, int OriginX, int OriginY )
        {
            // Returns the native status unchanged. Nothing is checked here, so the native library
            // is left to reject a window outside the image.
            return SilLib.SilSetFeatureWindow( this.Handle, Left, Top, Width,
                                            Height, OriginX, OriginY );
        }

        /// <summary>
        ///  Get the fringe of the feature sample buffer (Usefull for overlap taking).
        /// </summary>
        public int GetFringes( out int Left, out int Top, out int Right, out int Bottom )
        {
            // Passes the native status through. Check it before using the fringe values.
            return SilLib.SilGetFringes( this.Handle, out Left, out Top, out Right, out Bottom );
        }

        /// <summary>
        /// Get the geometric information of the cut image datas.
        /// </summary>
        public int GetImageDataGeometry( out int nWidth, out int nHeight, out int nDimension, out int nDataType )
        {
                return SilLib.SilGetImageDataGeometry( this.Handle, out nWidth, out nHeight,
                                                                      out nDimension, out nDataType );
        }
    }


    /// <summary>
    /// Counterpart of SharedSilDataType for labels. It has the same constructor defaults.
    /// </summary>
    public class SharedSilLabelType : SharedObj
    {
        internal SharedSilLabelType( IntPtr handle ) : this( handle, false ) { }
        internal SharedSilLabelType( IntPtr handle, bool share ) : base( handle, share ) { }

        /// <summary>
        /// Get the label dimension of a Sil label object
        /// </summary>
        public int FloatVectorLabelDim
        {
            get
            {
                UIntPtr dim = UIntPtr.Zero;
                int error = SilLib.SilGetFloatVectorLabelDim( this.Handle, out dim );

                // Same rule as for data: a negative native status becomes -1.
                if ( error < 0 )
                    // error occured
                    return -1;
                else
                    return (Int32)dim.ToUInt32();
            }
        }
    }
}
