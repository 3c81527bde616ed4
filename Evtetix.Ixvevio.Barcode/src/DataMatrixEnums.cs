using System;
using System.Text;

namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS

    /// <summary>
    /// This selects one or more DataMatrix formats to read.
    /// </summary>
    [Flags]
    public enum DataMatrixFormats
    {
        /// <summary>
        /// Read base 11.
        /// </summary>
        Base11 = 1,
        /// <summary>
        /// Read base 27.
        /// </summary>
        Base27 = 2,
        /// <summary>
        /// Read base 37.
        /// </summary>
        Base37 = 4,
        /// <summary>
        /// Read base 41.
        /// </summary>
        Base41 = 8,
        /// <summary>
        /// Read ASCII.
        /// </summary>
        Ascii = 16,
        /// <summary>
        /// Read binary.
        /// </summary>
        Binary = 32,
        /// <summary>
        /// Read all formats.
        /// </summary>
        All = 32767
    }

    /// <summary>
    /// This selects one or more DataMatrix ECC levels to read.
    /// </summary>
    [Flags]
    public enum DataMatrixLevels
    {
        /// <summary>
        /// Read level 0.
        /// </summary>
        Ecc0 = 1,
        /// <summary>
        /// Read level 50.
        /// </summary>
        Ecc50 = 2,
        /// <summary>
        /// Read level 80.
        /// </summary>
        Ecc80 = 4,
        /// <summary>
        /// Read level 100.
        /// </summary>
        Ecc100 = 8,
        /// <summary>
        /// Read level 140.
        /// </summary>
        Ecc140 = 16,
        /// <summary>
        /// Read level 200.
        /// </summary>
        Ecc200 = 32,
        /// <summary>
        /// Read all levels.
        /// </summary>
        All = 32767
    }

    /// <summary>
    /// This selects the sub type of DataMatrix code to read.
    /// </summary>
    public enum DataMatrixSubType
    {
        /// <summary>
        /// Read only normal data matrix codes.
        /// </summary>
        DataMatrix = 0,
        /// <summary>
        /// Read only PharmaCode 2D codes.
        /// </summary>
        PharmaCode2D = 1,
        /// <summary>
        /// Read only dotted data matrix codes.
        /// </summary>
        DottedDatamatrix = 2
    }
    #endregion
}
