namespace Ixvevio
{
	using System;

	using static Spectral;

	/// <summary>
	/// Represents a shared handle to an object of Ixvevio type METADATA. Shared handles are automatically released when the object is garbage collected.
	/// </summary>
	/// <remarks>
    /// <para>
    /// The SharedMetaData class provides identical functionality as the Ixvevio::SharedObj class, but additionally provides convenience methods related to the particular type of object.
    /// </para>
    /// </remarks>
	public class SharedMetaData: SharedObj
	{
		/// <summary>Initializes a new instance of the <see cref="SharedMetaData" /> class.</summary>
		/// <param name="handle">Handle to an object of Ixvevio type METADATA.</param>
		/// <param name="share">Flag if ownership of the object is shared.</param>
		public SharedMetaData(IntPtr handle, bool share)
			: base(handle, share)
		{
		}
		/// <summary>Initializes a new instance of the <see cref="SharedMetaData" /> class and takes ownership of the object.</summary>
		/// <param name="handle">Handle to an object of Ixvevio type METADATA.</param>
		public SharedMetaData(IntPtr handle)
			: this(handle, true)
		{
		}
		/// <summary>Initializes a new instance of the <see cref="SharedMetaData" /> class and takes ownership of the object.</summary>
		/// <param name="handle">Handle to an object of Ixvevio type METADATA as a 64 bit integer.</param>
		public SharedMetaData(Int64 handle)
			: this(new IntPtr(handle))
		{
		}
		/// <summary>Initializes a new instance of the <see cref="SharedMetaData" /> class.</summary>
		/// <param name="handle">Managed wrapper object of type METADATA.</param>
		/// <param name="share">Flag if ownership of the object is shared.</param>
		public SharedMetaData(METADATA handle, bool share)
			: this(handle.ToIntPtr(), share)
		{
		}
		/// <summary>Initializes a new instance of the <see cref="SharedMetaData" /> class and takes ownership of the object.</summary>
		/// <param name="handle">Managed wrapper object of type METADATA.</param>
		public SharedMetaData(METADATA handle)
			: this(handle, true)
		{
		}
		/// <summary>Initializes a new empty instance of the <see cref="SharedMetaData" /> class.</summary>
		public SharedMetaData()
			: this(IntPtr.Zero, false)
		{
		}
		/// <summary>Implicitly converts a SharedMetaData instance to a METADATA.</summary>
		/// <param name="obj">Instance to convert.</param>
		/// <returns>METADATA.</returns>
		public static implicit operator METADATA(SharedMetaData obj)
		{
			// A null instance converts to IntPtr.Zero, the same handle the parameterless
			// constructor stores, so a missing wrapper and an empty one look alike to the callee
			// and the conversion never throws a NullReferenceException. This is needed because the
			// operator is implicit: a null SharedMetaData can reach a METADATA parameter with no
			// cast visible at the call site. The operator only reads Handle and passes no share
			// flag. Code that builds a new owning SharedMetaData from the result must respect the
			// ownership rule chosen in the constructor.
			return obj != null ? obj.Handle : IntPtr.Zero;
		}
	}
	/// <summary>
	/// Represents a shared handle to an object of Ixvevio type INTERPOLATOR. Shared handles are automatically released when the object is garbage collected.
	/// </summary>
	/// <remarks>
    /// <para>
    /// The SharedInterpolator class provides identical functionality as the Ixvevio::SharedObj class, but additionally provides convenience methods related to the particular type of object.
    /// </para>
    /// </remarks>
	public class SharedInterpolator: SharedObj
	{
		/// <summary>Initializes a new instance of the <see cref="SharedInterpolator" /> class.</summary>
		/// <param name="handle">Handle to an object of Ixvevio type INTERPOLATOR.</param>
		/// <param name="share">Flag if ownership of the object is shared.</param>
		public SharedInterpolator(IntPtr handle, bool share)
			: base(handle, share)
		{
		}
		/// <summary>Initializes a new instance of the <see cref="SharedInterpolator" /> class and takes ownership of the object.</summary>
		/// <param name="handle">Handle to an object of Ixvevio type INTERPOLATOR.</param>
		public SharedInterpolator(IntPtr handle)
			: this(handle, true)
		{
		}
		/// <summary>Initializes a new instance of the <see cref="SharedInterpolator" /> class and takes ownership of the object.</summary>
		/// <param name="handle">Handle to an object of Ixvevio type INTERPOLATOR as a 64 bit integer.</param>
		public SharedInterpolator(Int64 handle)
			: this(new IntPtr(handle))
		{
		}
		/// <summary>Initializes a new instance of the <see cref="SharedInterpolator" /> class.</summary>
		/// <param name="handle">Managed wrapper object of type INTERPOLATOR.</param>
		/// <param name="share">Flag if ownership of the object is shared.</param>
		public SharedInterpolator(INTERPOLATOR handle, bool share)
			: this(handle.ToIntPtr(), share)
		{
		}
		/// <summary>Initializes a new instance of the <see cref="SharedInterpolator" /> class and takes ownership of the object.</summary>
		/// <param name="handle">Managed wrapper object of type INTERPOLATOR.</param>
		public SharedInterpolator(INTERPOLATOR handle)
			: this(handle, true)
		{
		}
		/// <summary>Initializes a new empty instance of the <see cref="SharedInterpolator" /> class.</summary>
		public SharedInterpolator()
			: this(IntPtr.Zero, false)
		{
		}
		/// <summary>Implicitly converts a SharedInterpolator instance to an INTERPOLATOR.</summary>
		/// <param name="obj">Instance to convert.</param>
		/// <returns>INTERPOLATOR.</returns>
		public static implicit operator INTERPOLATOR(SharedInterpolator obj)
		{
			// Same rule as the METADATA conversion: a null SharedInterpolator becomes IntPtr.Zero,
			// which is the value an empty instance holds, so null and empty cannot be told apart
			// after conversion. The operator reads Handle without changing who owns the object.
			// The INTERPOLATOR it returns therefore carries no ownership of its own.
			return obj != null ? obj.Handle : IntPtr.Zero;
		}
	}
}
