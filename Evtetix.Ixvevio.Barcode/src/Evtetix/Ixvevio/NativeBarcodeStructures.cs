/*
 * Declares managed copies of structures exchanged with the native barcode engine: the per-read
 * Info result, the nested 1D QualityInfo grades and an AOI rectangle. With LayoutKind.Sequential
 * the marshaller lays out fields in declaration order, so their order, types and count must match
 * the native definitions exactly. Moving, removing or retyping a field shifts every later offset
 * and corrupts the values read back.
 */
using System;
using System.Runtime.InteropServices;

namespace Evtetix.Ixvevio
{
    #region UNMANAGED STRUCTURES
    
    /// <summary>
    /// Every field is a 2-byte Int16 except CodeQuality1d, whose Double members give it a wider
    /// alignment, so padding can appear before it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct Info
    {
        public Int16 Type;
        public Int16 CharRead;
        public Int16 CharTruncated;
        public Int16 EccLevel;
        public Int16 Format;
        public Int16 NumRows;
        public Int16 NumColumns;
        public Int16 NumDigits;
        public Int16 X1;
        public Int16 Y1;
        public Int16 X2;
        public Int16 Y2;
        public Int16 X3;
        public Int16 Y3;
        public Int16 X4;
        public Int16 Y4;
        public Int16 Resolution;
        public Int16 UsedEcc;
        public Int16 Contrast;
        public Int16 Fnc1;
        public Int16 Fnc2;
        public Int16 Fnc3;
        public Int16 Fnc4;
        public Int16 FullAscii;
        public Int16 NumberSystem;
        public Int16 DecodingTime;
        public Int16 StartX;
        public Int16 StartY;
        public Int16 SearchRadius;
        public Int16 SearchDirection;
        public Int16 DecodingResult;
        /// <summary>
        /// Bars and contrasts come in two runs of four, split by ErrorReason; that split is part of
        /// the native layout and must not be regrouped.
        /// </summary>
        public Int16 Bar1;
        public Int16 Bar2;
        public Int16 Bar3;
        public Int16 Bar4;
        public Int16 Contrast1;
        public Int16 Contrast2;
        public Int16 Contrast3;
        public Int16 Contrast4;
        public Int16 ErrorReason;
        public Int16 Bar5;
        public Int16 Bar6;
        public Int16 Bar7;
        public Int16 Bar8;
        public Int16 Contrast5;
        public Int16 Contrast6;
        public Int16 Contrast7;
        public Int16 Contrast8;
        public Int16 GradeReferenceDecode;
        public Int16 GradeSymbolContrast;
        public Int16 GradeAxialNonuniformity;
        public Int16 GradeGridNonuniformity;
        public Int16 GradeUnusedErrorCorrection;
        public Int16 GradePrintGrowth;
        public Int16 ScanGrade;
        public Int16 SymbolContrast;
        public Int16 AxialNonuniformity;
        public Int16 GridNonuniformity;
        public Int16 UnusedErrorCorrection;
        public Int16 PrintGrowth;
        public Int16 AngleOfDistortion;
        public Int16 HighLevelFnc1;
        public Int16 HighLevelStructuredAppendPosition;
        public Int16 HighLevelStructuredAppendTotal;
        public Int16 HighLevelStructuredAppendFileId;
        public Int16 HighLevelMacro05;
        public Int16 HighLevelMacro06;
        public Int16 HighLevelReaderPro;
        public Int16 HighLevelCodepage;
        public Int16 HighLevelSymbologyModifierCharacter;
        public Int16 HighLevelError;
        public Int16 CodePositionStatus;
        /// <summary>
        /// Ten Int16 coordinates, 20 bytes, from CodeX1 through CodeYm.
        /// </summary>
        public Int16 CodeX1;
        public Int16 CodeY1;
        public Int16 CodeX2;
        public Int16 CodeY2;
        public Int16 CodeX3;
        public Int16 CodeY3;
        public Int16 CodeX4;
        public Int16 CodeY4;
        public Int16 CodeXm;
        public Int16 CodeYm;
        public Int16 CodeRotation;
        /// <summary>
        /// Embedded by value, not as a pointer, so its full size counts toward Info's size and
        /// shifts all fields after it.
        /// </summary>
        public QualityInfo CodeQuality1d;
        public Int16 GradeModulation;
        public Int16 GradeFixedPatternDamage;
        public Int16 GradeFormatInformation;
        public Int16 GradeVersionInformation;
        public Int16 CodeOutOfAoi;
        public Int16 CodeQuietZoneOutOfAoi;
        public Int16 SubgradeA1;
        public Int16 SubgradeA2;
        public Int16 SubgradeA3;
        public Int16 SubgradeB1;
        public Int16 SubgradeB2;
        public Int16 SubgradeC;
        public Int16 RMin;
        public Int16 RMax;
        public Int16 GlobalThreshold;
        public Int16 GradeReflectanceMargin;
        /// <summary>
        /// Added at the end, so the size passed with each call tells the engine whether they
        /// exist: bytes of the decoded content, barcodes found, how much of the code was read (%).
        /// </summary>
        public Int16 ByteCount;
        public Int16 BarcodesFound;
        public Int16 ReadCompletePercent;

    };
    
    [StructLayout(LayoutKind.Sequential)]
    internal struct QualityInfo
    {
        /// <summary>
        /// Where Double aligns to 8 bytes, 4 padding bytes follow this Int32; with 18 Doubles and a
        /// padded trailing Int32 the struct totals 4+4+144+4+4 = 160 bytes.
        /// </summary>
        public Int32 GradeResult1d;
        public Double GradeOverall;
        public Double GradeReflectanceMin;
        public Double GradeSymbolContrast;
        public Double GradeEdgeContrast;
        public Double GradeModulation;
        public Double GradeDefects;
        public Double GradeDecodability;
        public Double GradeDecode;
        public Double ValueDecode;
        public Double ValueReflectanceMin;
        public Double ValueReflectanceMax;
        public Double ValueGt;
        public Double ValueSymbolContrast;
        public Double ValueEdgeContrastMin;
        public Double ValueModulation;
        public Double ValueDefects;
        public Double ValueDecodability;
        public Double ValuePcs;
        public Int32 ScanLinesUsed;
    };

    [StructLayout(LayoutKind.Sequential)]
    internal struct RectAoi
    {
        /// <summary>
        /// Four Int32 edges, 16 bytes, in left, top, right, bottom order.
        /// </summary>
        public Int32 Left;
        public Int32 Top;
        public Int32 Right;
        public Int32 Bottom;
    };
    
    #endregion
}
