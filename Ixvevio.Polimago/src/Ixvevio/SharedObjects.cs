using System;
using Evtetix.Ixvevio;

namespace Ixvevio 
{
    /// <summary>
    /// Base class for a Polimago classifier, can be either CLF (Classify samples into Classes) or REG (Regress numerical values)
    /// </summary>
    public abstract class SharedPolimagoClfBase : SharedObj
    {
        /// <summary>Never call explicitly!</summary>
        /// <param name="handle"></param>
        internal SharedPolimagoClfBase(IntPtr handle) : this(handle, false) { }
        /// <summary>Never call explicitly!</summary>
        /// <param name="handle"></param>
        /// <param name="share"></param>
        internal SharedPolimagoClfBase(IntPtr handle, bool share) : base(handle, share) { }

        /// <summary>Access the train parameter</summary>
        public Polimago.TTrainParams TrainParams { 
            get {
                // Returns whatever a derived class stored in _trainParams. Nothing in this class
                // assigns it.
                return _trainParams;
            }
        }
    
        /// <summary>Internal used: the training params</summary>
        protected Polimago.TTrainParams _trainParams;
    }

    /// <summary>
    /// Access results of a test for a given TrainResult, including input data (wrt some augmentation), receive statistics, ...
    ///
    /// This object is only available for the .NET interface.
    /// </summary>
    public sealed class SharedPolimagoTestResult : SharedObj
    {
        /// <summary>Never call explicitly!</summary>
        /// <param name="handle"></param>
        internal SharedPolimagoTestResult(IntPtr handle) : this(handle, false) { }
        /// <summary>Never call explicitly!</summary>
        /// <param name="handle"></param>
        /// <param name="share"></param>
        internal SharedPolimagoTestResult(IntPtr handle, bool share) : base(handle, share) { }

        /// <summary>Save the test result into a file</summary>
        /// <param name="fileName"></param>
        public bool Save(string fileName)
        {
            // The native result is passed back unchanged, so callers must check the returned bool
            // themselves.
            return PolimagoLib.PMSaveTestResult(fileName, Handle);
        }
        /// <summary>Get a single target value as defined in the learning samples</summary>
        /// <param name="exampleIndex"></param>
        /// <param name="coordinateIndex"></param>
        public double GetTargetValue(int exampleIndex, int coordinateIndex)
        {
            // Indexes go to the native side without a range check here. Keep exampleIndex below
            // NumExamples and coordinateIndex below OutputDimension.
            return PolimagoLib.PMGetTestResultTargetValue(Handle, exampleIndex, coordinateIndex);
        }

        /// <summary>Get the prediction of the model</summary>
        /// <param name="exampleIndex"></param>
        /// <param name="coordinateIndex"></param>
        public double GetNumericalPrediction(int exampleIndex, int coordinateIndex)
        {
            // This takes the same index ranges as GetTargetValue, so both can be read in one loop
            // to compare target and prediction per coordinate.
            return PolimagoLib.PMGetTestResultNumericalPrediction(Handle, exampleIndex, coordinateIndex);
        }
        /// <summary>Gets the mean square error over all dimensions of a single example</summary>
        /// <param name="exampleIndex"></param>
        public double GetExampleMeanSquareError(int exampleIndex)
        {
            return PolimagoLib.PMGetTestResultExampleMeanSquareError(Handle, exampleIndex);
        }
        /// <summary>Get the class label of a single class</summary>
        /// <param name="classIndex"></param>
        public string GetClassLabel(int classIndex)
        {
            // The native call writes the label into this buffer, so its capacity of 1024
            // characters is all the room the label gets. The text returned is whatever the native
            // side wrote.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(Polimago.MAXLABELLENGTH);
            // No check is made on classIndex here. Keep it below NumClasses.
            PolimagoLib.PMGetTestResultClassLabel(Handle, classIndex, sb);
            return sb.ToString();
        }

        /// <summary>Gets the ground truth class of the indexed file</summary>
        /// <param name="exampleIndex"></param>
        public int GetTrueClassIndex(int exampleIndex)
        {
            return PolimagoLib.PMGetTestResultTrueClassIndex(Handle, exampleIndex);
        }

        /// <summary>Gets the predicted class of the indexed file</summary>
        /// <param name="exampleIndex"></param>
        public int GetPredictedClass(int exampleIndex)
        {
            // This uses the same exampleIndex as GetTrueClassIndex, so comparing the two shows
            // whether that example was classified correctly.
            return PolimagoLib.PMGetTestResultPredictedClass(Handle, exampleIndex);
        }

        /// <summary>
        /// Gets the confidence of the decision for a single example.
        /// This value is positive for all classification state decisions in the test phase
        /// For regression, this value will consequently be zero and can be safely ignored
        /// </summary>
        /// <param name="exampleIndex"></param>
        public double GetConfidence(int exampleIndex)
        {
            return PolimagoLib.PMGetTestResultConfidence(Handle, exampleIndex);
        }
        /// <summary>Get the confidences in case of classification problems</summary>
        /// <param name="exampleIndex"></param>
        /// <param name="classIndex"></param>
        public double GetConfidenceDistribution(int exampleIndex, int classIndex) 
        {
            // No check is made on classIndex here. Keep it below NumClasses and exampleIndex below
            // NumExamples.
            return PolimagoLib.PMGetTestResultConfidenceDistribution(Handle, exampleIndex, classIndex);
        }

        /// <summary>Number of decided examples</summary>
        public int NumExamples {
            get {
                // Each property below queries the native handle on every read. Store the value
                // before looping over examples.
                return PolimagoLib.PMGetTestResultNumExamples(Handle);
            }
        }

        /// <summary>Training parameters of the tested classifier</summary>
        public Polimago.TTrainParams TrainParams {
            get {
                // A new TTrainParams is built from the native data on every get. Unlike the base
                // class, nothing is cached, so repeated reads return separate objects.
                Evtetix.Ixvevio.TTrainParamsInternal ttpi;
                PolimagoLib.PMGetTestResultTrainParams(Handle, out ttpi);
                return new Polimago.TTrainParams(ttpi);
            }
        }
        /// <summary>Output Dimension</summary>
        public int OutputDimension {
            get {
                return PolimagoLib.PMGetTestResultOutputDimension(Handle);
            }
        }
        /// <summary>Get the TotalMeanSquareError value</summary>
        public double TotalMeanSquareError {
            get {
                return PolimagoLib.PMGetTestResultTotalMeanSquareError(Handle);
            }
        }
        /// <summary>Number Of Classes</summary>
        public int NumClasses {
            get {
                return PolimagoLib.PMGetTestResultNumClasses(Handle);
            }
        }
        /// <summary>Number Of Errors</summary>
        public int NumErrors {
            get {
                return PolimagoLib.PMGetTestResultNumErrors(Handle);
            }
        }
        /// <summary>Error Rate</summary>
        public double ErrorRate {
            get {
                return PolimagoLib.PMGetTestResultErrorRate(Handle);
            }
        }
    }

    /// <summary>
    /// This is for internal use only and is not supported for public use. 
    /// It may change at any time. Use at your own risk.  
    /// </summary>
    internal sealed class SharedPolimagoLearningDataAccess : SharedObj
    {
        /// <summary>Never call explicitly!</summary>
        /// <param name="handle"></param>
        internal SharedPolimagoLearningDataAccess(IntPtr handle) : this(handle, false) { }
        /// <summary>Never call explicitly!</summary>
        /// <param name="handle"></param>
        /// <param name="share"></param>
        internal SharedPolimagoLearningDataAccess(IntPtr handle, bool share) : base(handle, share) { }
    }
}
