namespace Evtetix.Ixvevio.Barcode.Configuration.BaseClasses
{
    /// <summary>
    /// Base class for reader configurations where the start/stop character can be transmitted.
    /// </summary>
    public abstract class ReaderWithTransmitStartStopConfigurationBase : ReaderWithBooleanCheckDigitConfigurationBase
    {
        #region MEMBERS

        /// <summary>
        /// This is internal so derived native proxies can pass it by reference.
        /// </summary>
        internal bool _transmitStartStop;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets, whether to transmit start and stop characters or not.
        /// </summary>
        public bool TransmitStartStop
        {
            get { return _transmitStartStop; }
            set
            {
                // An equal value returns early, and only a change calls SetDirty.
                if (value == _transmitStartStop) return;
                _transmitStartStop = value;
                SetDirty();
            }
        }

        #endregion
    }
}
