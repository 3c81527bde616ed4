using System;
using System.Text;
using Evtetix.Ixvevio;

namespace Ixvevio
{
    public class SharedSilLabel : SharedObj
    {
        internal SharedSilLabel( IntPtr handle ) : this( handle, false ) { }
        internal SharedSilLabel( IntPtr handle, bool share ) : base( handle, share ) { }

        /// <summary>
        /// Retrieve the label data from the label reference object as float array.
        /// </summary>
        unsafe public float[] GetFloatVectorLabel()
        {
            UIntPtr dim = UIntPtr.Zero;
            // The first call passes a null buffer only to learn the required length in dim. The
            // second call fills the array.
            int error = SilLib.SilGetFloatVectorLabel( this.Handle, IntPtr.Zero, ref dim );

            // Returning null for zero length also keeps &Label[0] from running on an empty array,
            // which would throw.
            if ( ( dim == UIntPtr.Zero ) || ( error < 0 ) )
                // error occured or data is empty
                return null;

            float[] Label = new float[(UInt32)dim];

            // get the pointer to the array
            fixed ( float* p = &Label[0] )
            {
                // The array stays pinned only for this call. dim tells the native side its
                // capacity.
                error = SilLib.SilGetFloatVectorLabel( this.Handle, (IntPtr)p, ref dim );
            }

            if ( error < 0 )
                // error occured or data is empty
                return null;
            else
                return Label;
        }

        /// <summary>
        /// Retrieve the string data from the label reference object.
        /// </summary>
        public string GetStringLabel()
        {
            // Passes the private GetStringLabel(StringBuilder, ref UIntPtr) overload as a method
            // group. The delegate signature selects it, not this method.
            return Sil.GetUnmanagedString( GetStringLabel );
        }

        /// <summary>
        /// Retrieve the label data reference from the label reference object.
        /// </summary>
        public SharedSilData GetDataReference( int Index )
        {
            IntPtr Handle = SilLib.SilGetDataReference( this.Handle, Index );

            if ( Handle == IntPtr.Zero )
                return null;

            // Passes share as true, unlike the one-argument constructor.
            return new SharedSilData( Handle, true );
        }

        /// <summary>
        /// Make a string from the label data.
        /// </summary>
        public override string ToString()
        {
            // Float data takes precedence. The string label is used only when no float data comes
            // back.
            string strLabel = this.GetStringLabel();
            float[] data    = this.GetFloatVectorLabel();

            if ( data != null )
            {   // we have float data

                // For example, {1, 2.5} gives "(1.00, 2.50)". "F2" follows the current culture, so
                // the decimal separator may be a comma.
                string s = "(";

                // Stops before the last element so no trailing separator is added. A non-null
                // array here always holds at least one element.
                for ( int i = 0; i < data.Length - 1; i++ )
                    s += data[i].ToString( "F2" ) + ", ";

                s += data[data.Length - 1].ToString( "F2" ) + ")";

                return s;
            }
            else
            {
                if ( strLabel != null )
                    return strLabel;
                else
                    return String.Empty;
            }
        }

        /// <summary>
        /// Get the number of data refernces
        /// </summary>
        public int NumDataReferences
        {
            get
            {
                return SilLib.SilGetNumDataReferences( this.Handle );
            }
        }

        /// <summary>
        /// gets or sets the excluded flag
        /// </summary>
        public bool ExcludedFlag
        {
            get
            {
                bool excludedFlag = false;    // excluded flag

                // get the excluded flag
                SilLib.SilGetExcludedFlag( this.Handle, out excludedFlag );

                return excludedFlag;
            }
            set
            {
                // The native status is ignored, so a failed set goes unnoticed.
                SilLib.SilSetExcludedFlag( this.Handle, value ); // set flag
            }
        }

        /// <summary>
        /// Signature matches the callback that Sil.GetUnmanagedString expects.
        /// </summary>
        private int GetStringLabel( StringBuilder s, ref UIntPtr size )
        {
            return SilLib.SilGetStringLabel( this.Handle, s, ref size );
        }
    }
}
