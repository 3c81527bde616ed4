/*
 * Holds either a reference of type _First or a nullable value of type _Second, and setting either
 * property clears the other. The ValueConfig properties use it to carry a linked integer node or a
 * literal Int64.
 */
namespace Ixvevio.GevServer
{
	public struct Choice<_First, _Second> where _First : class where _Second : struct
	{
		private _First _first;
		private _Second? _second;

		public Choice(_First first)
		{
			_first = first;
			_second = null;
		}
		public Choice(_Second second)
		{
			_first = null;
			_second = second;
		}

		public _First First
		{
			get { return _first; }
			set { _first = value; _second = null; }
		}
		public _Second? Second
		{
			get { return _second; }
			set { _first = null; _second = value; }
		}

		public bool IsFirst { get { return First != null; } }
		/// <summary>
		/// Both a default Choice and one built from a null _First report false here.
		/// </summary>
		public bool IsSet { get { return First != null || Second != null; } }

		public static implicit operator Choice<_First, _Second>(_First first) { return new Choice<_First, _Second>(first); }
		public static implicit operator Choice<_First, _Second>(_Second second) { return new Choice<_First, _Second>(second); }
		public static implicit operator _First(Choice<_First, _Second> choice) { return choice.First; }
		/// <summary>
		/// Yields the default when no _Second is held, so a Choice holding First converts to 0 for
		/// Int64.
		/// </summary>
		public static implicit operator _Second(Choice<_First, _Second> choice) { return choice.Second.GetValueOrDefault(); }
	}
}
