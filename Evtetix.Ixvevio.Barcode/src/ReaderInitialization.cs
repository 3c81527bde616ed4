namespace Evtetix.Ixvevio.Barcode
{
    /// <summary>
    /// This selects what to be read after calling CreateReaderConfiguration().
    /// </summary>
    public enum ReaderInitialization
    {
        /// <summary>
        /// Read no symbology at all.
        /// </summary>
        ReadNone = 0,
        /// <summary>
        /// Read all available symbologies.
        /// </summary>
        ReadAll = 1
    };
}
