using System;

namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS

    /// <summary>
    /// This selects one or more RssComposition CodeTypes to read.a
    /// </summary>
    [Flags]
    public enum RssComposition
    {
        /// <summary>
        /// None.
        /// </summary>
        Off = 0,
        /// <summary>
        /// Stacked/Item only.
        /// </summary>
        None = 1,
        /// <summary>
        /// Read Composision CCA only.
        /// </summary>
        CCA = 2,
        /// <summary>
        /// Read Composision CCB only.
        /// </summary>
        CCB = 4,
        /// <summary>
        /// Read all possible composition codes.
        /// </summary>
        All = 32767,
    }

    /// <summary>
    /// This selects one or more RSS CodeTypes to read.
    /// </summary>
    [Flags]
    public enum RssTypes
    {
        /// <summary>
        /// Read RSS14 codes only.
        /// </summary>
        Rss14 = 1,
        /// <summary>
        /// Read RSS14 TRUNCATED codes only.
        /// </summary>
        Rss14Truncated = 2,
        /// <summary>
        /// Read RSS14 STACKED codes only.
        /// </summary>
        Rss14Stacked = 4,
        /// <summary>
        /// Read RSS14 STACKED OMNIDIRECTIONAL codes only.
        /// </summary>
        Rss14StackedOmnidirectional = 8,
        /// <summary>
        /// Read RSS LIMITED codes only.
        /// </summary>
        Limited = 16,
        /// <summary>
        /// Read RSS EXPANDED codes only.
        /// </summary>
        Expanded = 32,
        /// <summary>
        /// Read RSS EXPANDED STACKED codes only.
        /// </summary>
        ExpandedStacked = 64,
        /// <summary>
        /// Read all possible codes.
        /// </summary>
        All = 32767
    }
    #endregion
}
