using System;

namespace Ixvevio
{
    public static partial class Polimago
    {
        #region Learning Data Access Interfaces
        /// <summary>
        /// Defines the callback signatures that a Polimago Learning Data Access
        /// Object for Classifying or Regression Training will need.
        /// </summary>
        public interface ILearningDataAccess
        {
            /// <summary>
            /// The learning data access object will be queried via this delegate for the number of
            /// image planes that the images delivered by the learning data access object
            /// have.
            /// </summary>
            int NumImagePlanes { get; }
            
            /// <summary>
            /// The learning data access object will be queried via this delegate for the number of
            /// images.
            /// </summary>
            int NumImages { get; }

            /// <summary>
            /// The learning data access object will be queried via this delegate for the feature windows
            /// of the image with the given index. The Polimago library need to know this value 
            /// for computing the maximum allowed values of translations.
            /// </summary>
            void GetFeatureWindow(out int left, out int top, out int right, out int bottom);

            /// <summary>
            /// The learning data access object will be queried via this delegate for the image
            /// with the given index (range 0 .. # images - 1).
            /// </summary>
            Image.IMG GetImageFromImageIndex(int imageIndex);
            
            /// <summary>
            /// The learning data access object will be queried via this delegate for the number of
            /// learning (training) examples "belonging" to a given image.
            /// </summary>
            int GetNumExamplesInImage(int imageIndex);
        }

        /// <summary>
        /// Defines the callback signatures that a Polimago Learning Data Access
        /// Object for Classification and Regression training will need.
        /// </summary>
        public interface ILearningDataAccessClassificationAndRegression : ILearningDataAccess
        {
            /// <summary>
            /// The learning data access object for regression/classification will be queried
            /// via this delegate for the position of a learning example in an image.
            /// </summary>
            bool GetExamplePosition(int imageIndex, int exampleIndex, out double X, out double Y);
            
            /// <summary>
            /// The learning data access object for classification will be queried via
            /// this delegate for the target class label of a given example
            /// </summary>
            string GetExampleClassLabel(int imageIndex, int exampleIndex);
            
            /// <summary>
            /// The learning data access object for regression will be queried via
            /// this delegate for the expected output dimension of a given example
            /// </summary>
            int OutputDimension { get; }

		    /// <summary>
            /// The learning data access object for regression will be queried via
		    /// this delegate for an example with known position in an image.
            /// It asks it to "fill in" a given vector.
		    /// </summary>
            double[] GetExampleVector(int imageIndex, int exampleIndex);
        }
        
        /// <summary>
        /// Defines the callback signatures that a Polimago Learning Data Access
        /// Object for Searching training will need.
        /// </summary>
        public interface ILearningDataAccessSearch : ILearningDataAccess
        {
            /// <summary>
            /// The learning data access object for searching will be queried
            /// via this delegate for the geometry of a learning example in an image.
            /// </summary>
            bool GetExampleGeometry(int imageIndex, int exampleIndex, out TGeometrySpec geometry);
        }

        #endregion
    }
}
