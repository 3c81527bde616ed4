/*
 * Delegate types matching the native learning-data callbacks; each gets the opaque pPrivate
 * pointer first, and the companion classes bind them to interface members.
 */
using System;

namespace Evtetix.Ixvevio
{
    /// <summary>
    /// len comes in as the buffer capacity in UTF-16 characters and goes out as the count copied,
    /// terminator included.
    /// </summary>
    internal delegate void GetLearningDataExampleClassLabel(IntPtr pPrivate, int ImageIndex, int ExampleIndex, IntPtr szLabel, ref IntPtr len);

    internal delegate int GetLearningDataExampleGeometry(IntPtr pPrivate, int ImageIndex, int ExampleIndex, out global::Ixvevio.Polimago.TGeometrySpec Specification);

    /// <summary>
    /// Returns 1 or 0, converted from the interface's bool.
    /// </summary>
    internal delegate int GetLearningDataExamplePosition(IntPtr pPrivate, int ImageIndex, int ExampleIndex, out double X, out double Y);

    /// <summary>
    /// Receives at most OutputDimension doubles; nothing is written for a null vector.
    /// </summary>
    internal delegate void GetLearningDataExampleVector(IntPtr pPrivate, int ImageIndex, int ExampleIndex, IntPtr vector);

    internal delegate void GetLearningDataFeatureWindow(IntPtr pPrivate, out int FWL, out int FWT, out int FWR, out int FWB);
    
    internal delegate IntPtr GetLearningDataImage(IntPtr pPrivate, int ImageIndex);
    
    internal delegate int GetLearningDataNumExamplesInImage(IntPtr pPrivate, int ImgIndex);

    internal delegate int GetLearningDataNumImagePlanes(IntPtr pPrivate);
    
    internal delegate int GetLearningDataNumImages(IntPtr pPrivate);

    internal delegate int GetLearningDataOutputDimension(IntPtr pPrivate);

    internal delegate void LearningDataFinalRelease(IntPtr pPrivate);
}
