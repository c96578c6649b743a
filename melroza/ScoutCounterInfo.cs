namespace melroza
{
    /// <summary>
    /// 'Counter' information
    /// </summary>
    public class ScoutCounterInfo
    {
        /// <summary>
        /// Medium type
        /// </summary>
        public short MeterType;
        /// <summary>
        /// Counter reading
        /// </summary>
        public short Counter;
        /// <summary>
        /// Pulse weight
        /// </summary>
        public double PulseWeight;
        /// <summary>
        /// Pulse unit
        /// </summary>
        public string PulseUnit;
    }
}
