namespace melroza
{
    /// <include file='Specification.xml' path='Alreno_Specification/LoggerPeriod/Struct()'/>
    public struct LoggerPeriod
    {
        /// <include file='Specification.xml' path='Alreno_Specification/LoggerPeriod/None/Field()'/>
        public const ushort None = 0;

        /// <include file='Specification.xml' path='Alreno_Specification/LoggerPeriod/Monthly/Field()'/>
        public const ushort Monthly = 0xFFFF;

        /// <include file='Specification.xml' path='Alreno_Specification/LoggerPeriod/Daily/Field()'/>
        public const ushort Daily = 1440;

        /// <summary>
        /// No logger period known (DiLoggerReadOptionsAlrenoRF).
        /// </summary>
        public const ushort Disabled = None;

        /// <summary>
        /// Fixed date readout with the day of the month 0: one value a day, as
        /// ReadingManagerAlrenoRF reads it.
        /// </summary>
        public const ushort PerZero = Daily;

        /// <summary>
        /// Instance data of the constructor
        /// </summary>
        private ushort _Value;

        /// <summary>
        /// Initializes an instance of the struct
        /// </summary>
        /// <param name="aValue">Initializes an instance of the struct</param>
        private LoggerPeriod(ushort aValue)
        {
            _Value = aValue;
        }

        /// <include file='Specification.xml' path='Alreno_Specification/LoggerPeriod/ConvertToVal/Method()'/>
        public static implicit operator ushort(LoggerPeriod aValue)
        {
            return aValue._Value;
        }

        /// <include file='Specification.xml' path='Alreno_Specification/LoggerPeriod/ConvertToRef/Method()'/>
        public static implicit operator LoggerPeriod(ushort aValue)
        {
            return new LoggerPeriod(aValue);
        }
    }
}
