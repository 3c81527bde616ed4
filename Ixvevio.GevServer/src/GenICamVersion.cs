using System;

namespace Ixvevio.GevServer
{
	/// <summary>
	/// Version number of three non-negative parts; the default value is 0.0.0.
	/// </summary>
	public struct GenICamVersion
	{
		private Int16 _major;
		private Int16 _minor;
		private Int16 _subMinor;
		public Int16 Major
		{
			get { return _major; }
			set
				{
					// Zero is accepted despite the wording of the message; only negative numbers
					// throw.
					if (value < 0)
						throw new ArgumentOutOfRangeException("value", value, "Major version number must be larger than 0");
					_major = value;
				}
		}
		public Int16 Minor
		{
			get { return _minor; }
			set
				{ 
					if (value < 0)
						throw new ArgumentOutOfRangeException("value", value, "Minor version number must be larger than 0");
					_minor = value;
				}
		}
		public Int16 SubMinor
		{
			get { return _subMinor; }
			set
				{ 
					if (value < 0)
						throw new ArgumentOutOfRangeException("value", value, "Sub-minor version number must be larger than 0");
					_subMinor = value;
				}
		}
		/// <summary>
		/// Each part is checked in order, so the first negative argument is the one reported.
		/// </summary>
		public GenICamVersion(Int16 major, Int16 minor, Int16 subMinor)
		{
			if (major < 0)
				throw new ArgumentOutOfRangeException("major", major, "Major version number must be larger than 0");
			if (minor < 0)
				throw new ArgumentOutOfRangeException("minor", minor, "Minor version number must be larger than 0");
			if (subMinor < 0)
				throw new ArgumentOutOfRangeException("subMinor", subMinor, "Sub-minor version number must be larger than 0");
			_major = major;
			_minor = minor;
			_subMinor = subMinor;
		}
		
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Just as with all string based interface of this API, the default string format
		/// (transmitted as an UTF-8 string) is the 'C' locale. This means that no culture
		/// specific formatting applies and numeric values are always locale independent.
		/// </para>
		/// </remarks>
		public override string ToString()
		{
			// Int16.ToString uses the current culture, but it does not group digits, so 1, 2, 3
			// gives "1.2.3".
			return Major.ToString() + '.' + Minor.ToString() + '.' + SubMinor.ToString();
		}
	}
}
