using System;

namespace Evtetix.Ixvevio
{
    /// <summary>
    /// A rectangle in pixel coordinates; Right and Bottom are the last column and row inside it.
    /// </summary>
    public struct Rect
    {
        public int Left, Top, Right, Bottom;

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    /// <summary>
    /// A point with double coordinates.
    /// </summary>
    public struct Point2Dd
    {
        public Point2Dd(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }

    /// <summary>
    /// An angle.
    /// </summary>
    public struct Angle
    {
        private Angle(double degrees)
        {
            Deg = degrees;
        }

        /// <summary>
        /// The angle in degrees.
        /// </summary>
        public double Deg { get; }

        public static Angle FromDegrees(double degrees)
        {
            return new Angle(degrees);
        }
    }

    /// <summary>
    /// A closed range from <see cref="Min"/> to <see cref="Max"/>.
    /// </summary>
    public struct ValueRange<T>
    {
        public ValueRange(T min, T max)
        {
            Min = min;
            Max = max;
        }

        public T Min { get; }

        public T Max { get; }
    }
}
