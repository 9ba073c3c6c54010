using System;
using System.ComponentModel;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Widths of the four sides of a margin or padding. The default value is 0 on every side.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(IndentSizeConverter))]
	public struct IndentSize
	{
		private int _left;
		private int _top;
		private int _right;
		private int _bottom;

		public IndentSize(int left, int top, int right, int bottom)
		{
			_left = left;
			_top = top;
			_right = right;
			_bottom = bottom;
		}

		public int Left
		{
			get { return _left; }
		}

		public int Top
		{
			get { return _top; }
		}

		public int Right
		{
			get { return _right; }
		}

		public int Bottom
		{
			get { return _bottom; }
		}

		/// <summary>
		/// Left plus Right.
		/// </summary>
		[Browsable(false)]
		public int HSpace
		{
			get { return _left + _right; }
		}

		/// <summary>
		/// Top plus Bottom.
		/// </summary>
		[Browsable(false)]
		public int VSpace
		{
			get { return _top + _bottom; }
		}

		/// <summary>
		/// Equal when all four sides are equal.
		/// </summary>
		public static bool operator ==(IndentSize a, IndentSize b)
		{
			return a._left == b._left && a._top == b._top && a._right == b._right && a._bottom == b._bottom;
		}

		public static bool operator !=(IndentSize a, IndentSize b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is IndentSize && this == (IndentSize)obj;
		}

		public override int GetHashCode()
		{
			return _left ^ (_top << 8) ^ (_right << 16) ^ (_bottom << 24);
		}
	}
}
