namespace Ixvevio.GevServer
{
    /// <summary>
    /// A enumeration value with its symbolic representation.
    /// </summary>
    public struct EnumValue
    {
        /// <summary>
        /// Either field may be unset; null means that form was never given, and a default struct
        /// has both unset.
        /// </summary>
        private string _symbolic;
        private long? _value;

        /// <summary>
        /// Symbolic value.
        /// </summary>
        public string Symbolic { get { return _symbolic; } set { _symbolic = value; } }

        /// <summary>
        /// Integer value.
        /// </summary>
        public long? Value { get { return _value; } set { _value = value; } }

        /// <summary>
        /// Constructs a symbolic enumeration value.
        /// </summary>
        /// <param name="symbolic">Symbolic value.</param>
        public EnumValue(string symbolic)
        {
            _symbolic = symbolic;
            _value = null;
        }

        /// <summary>
        /// Constructs a integer enumeration value.
        /// </summary>
        /// <param name="value">Integer value.</param>
        public EnumValue(long value)
        {
            _symbolic = null;
            _value = value;
        }

        /// <summary>
        /// Constructs a enumeration value with a symbolic name and integer value.
        /// </summary>
        /// <param name="symbolic">Symbolic value.</param>
        /// <param name="value">Integer value.</param>
        public EnumValue(string symbolic, long value)
        {
            // Both forms are set, so the value converts to both string and long.
            _symbolic = symbolic;
            _value = value;
        }

        /// <summary>
        /// Casts a string to a EnumValue.
        /// </summary>
        /// <param name="value">A string value.</param>
        public static implicit operator EnumValue(string value)
        {
            // A null string yields a value with neither form set, and converting it back to string
            // then throws.
            return new EnumValue(value);
        }

        /// <summary>
        /// Casts a integer to a EnumValue.
        /// </summary>
        /// <param name="value">A integer value.</param>
        public static implicit operator EnumValue(long value)
        {
            return new EnumValue(value);
        }

        /// <summary>
        /// Casts a EnumValue to a string value.
        /// </summary>
        /// <param name="value">A EnumValue value.</param>
        public static implicit operator string(EnumValue value)
        {
            // Symbolic is null for instances built from a long and for default(EnumValue), so
            // converting those to string throws here instead of returning null.
            if (value.Symbolic == null)
                throw new System.NullReferenceException("No symbolic value set.");
            return value.Symbolic;
        }

        /// <summary>
        /// Casts a EnumValue to a integer value.
        /// </summary>
        /// <param name="value">A EnumValue value.</param>
        public static implicit operator long(EnumValue value)
        {
            // Throws for values built only from a string and for default(EnumValue). The exception
            // message says "symbolic" although it is the integer that is missing.
            if (!value.Value.HasValue)
                throw new System.NullReferenceException("No symbolic value set.");
            return value.Value.Value;
        }
    }

}
