using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

using Evtetix.Ixvevio;

namespace Ixvevio
{
    public static partial class Polimago
    {
        /// <summary>
        /// Upper bound, in characters, for class label buffers exchanged with native code.
        /// </summary>
        internal const int MAXLABELLENGTH = 1024;

        #region Static methods for opening files
        public static SharedPolimagoTestResult OpenTestResult(string fileName)
        {
            IntPtr pOut;
            // A non-null handle is wrapped even if the call reported failure. Null is returned
            // only when no handle came back.
            PolimagoLib.PMOpenTestResult(fileName, out pOut);
            if (pOut != IntPtr.Zero)
                return new SharedPolimagoTestResult(pOut);

            return null;
        }

        public static SharedPolimagoSearchClf OpenSearchClf(string fileName)
        {
            IntPtr pOut;
            PolimagoLib.PMOpenSearchClf(fileName, out pOut);
            if (pOut != IntPtr.Zero)
                return new SharedPolimagoSearchClf(pOut);

            return null;
        }

        public static int Granularity(string code)
        {
            return PolimagoLib.PMGetGranularity(code);
        }

        public static SharedPolimagoClf OpenClf(string fileName)
        {
            IntPtr pOut;
            bool success = PolimagoLib.PMOpenClf(fileName, out pOut);
            // Unlike the other openers, this one checks the success flag rather than the handle.
            if (success)
            {
                return new SharedPolimagoClf(pOut);
            }

            return null;
        }
        #endregion

        public static string GetErrorMessage(TPolimagoTrainingError errorCode)
        {
            UIntPtr len = UIntPtr.Zero;
            // The first call only queries the required length. With a null buffer, len receives
            // the character count.
            PolimagoLib.PMGetErrormessage((int)errorCode, null, ref len);
            // One extra character is reserved for the terminator. For example, a reported length
            // of 20 gives a capacity of 21, which is passed back as the buffer size.
            var message = new StringBuilder((int)len.ToUInt32() + 1);
            len = new UIntPtr((uint)message.Capacity);
            PolimagoLib.PMGetErrormessage((int)errorCode, message, ref len);
            return message.ToString();
        }

        #region Learning data access companion class

        internal class LearningDataAccessCompanion : IDisposable
        {
            public LearningDataAccessCompanion(ILearningDataAccessClassificationAndRegression db)
            {
                // The local delegate variables below are always null, so every callback is the
                // default lambda forwarding to db.
                disposedValue = false;

                GetLearningDataNumImagePlanes gldnumimageplanes = null;
                GetLearningDataNumImages gldnumimages = null;
                GetLearningDataImage gldimage = null;
                GetLearningDataNumExamplesInImage gldnumexamplesinimage = null;
                GetLearningDataExamplePosition gldexampleposition = null;
                GetLearningDataExampleClassLabel gldexampleclasslabel = null;
                GetLearningDataOutputDimension gldoutputdimension = null;
                GetLearningDataExampleVector gldexamplevector = null;
                GetLearningDataFeatureWindow gldfeaturewindow = null;

                db_ = db;

                // Each native callback ignores its private pointer, because the data source is
                // captured by the closure instead. Null is passed as that pointer when the access
                // object is created.
                gldnumimageplanes_
                    = gldnumimageplanes ?? delegate(IntPtr x) { return db.NumImagePlanes; };
                gldnumimages_
                    = gldnumimages ?? delegate(IntPtr x) { return db.NumImages; };
                gldimage_
                    = gldimage ?? delegate(IntPtr x, int i)
                                      {
                                          // The image returned by the data source is handed to
                                          // native code as a raw pointer. The source must keep
                                          // that image alive until training has finished with it.
                                          return db.GetImageFromImageIndex(i).ToIntPtr();
                                      };
                gldnumexamplesinimage_
                    = gldnumexamplesinimage ?? delegate(IntPtr x, int i)
                                                   {
                                                       return db.GetNumExamplesInImage(i);
                                                   };
                gldexampleposition_
                    = gldexampleposition ?? delegate(IntPtr x, int i, int j, out double X, out double Y)
                                                {
                                                    // The native callback expects an int flag rather
                                                    // than a bool, so true maps to 1 and false to 0.
                                                    return db.GetExamplePosition(i, j, out X, out Y) ? 1 : 0; // convert back and forth
                                                };
                gldexampleclasslabel_
                    = gldexampleclasslabel ?? delegate(IntPtr x, int i, int j, IntPtr pbuf, ref IntPtr len)
                                                  {
                                                      var label = db.GetExampleClassLabel(i, j);

                                                      // A null or empty label is copied as the empty
                                                      // string, the terminator alone.
                                                      if (string.IsNullOrEmpty(label)) label = string.Empty;

                                                      var bytes = Encoding.Unicode.GetBytes(label + '\0');

                                                      // The native side passes its buffer capacity in
                                                      // UTF-16 characters through len, and len is
                                                      // overwritten with the number of characters actually
                                                      // copied, terminator included. For example, "ok"
                                                      // becomes 6 bytes, which is 3 characters, and with a
                                                      // capacity of 1024 all 3 are copied. Labels longer
                                                      // than the capacity are cut without a terminator.
                                                      len = new IntPtr(Math.Min(bytes.Length / 2, len.ToInt32()));
                                                      Marshal.Copy(bytes, 0, pbuf, len.ToInt32() * 2);
                                                  };
                gldoutputdimension_
                    = gldoutputdimension ?? delegate(IntPtr x)
                                                {
                                                    return db.OutputDimension;
                                                };
                gldexamplevector_
                    = gldexamplevector ?? delegate(IntPtr x, int i, int j, IntPtr pbuf)
                                              {
                                                  var vector = db.GetExampleVector(i, j);

                                                  // A null vector writes nothing into the native
                                                  // buffer.
                                                  if (vector == null) return;

                                                  // Only up to OutputDimension doubles are copied, so
                                                  // a longer vector cannot overrun the native buffer.
                                                  // A shorter one fills only its own length, and the
                                                  // rest of the buffer keeps its previous contents.
                                                  var count = Math.Min(vector.Length, db.OutputDimension);

                                                  Marshal.Copy(vector, 0, pbuf, count);
                                              };
                gldfeaturewindow_
                    = gldfeaturewindow ?? delegate(IntPtr x, out int left, out int top, out int right, out int bottom)
                                               {
                                                   db.GetFeatureWindow(out left, out top, out right, out bottom);
                                               };
                
                // The delegates handed to native code are held in readonly fields for the life of
                // this object, so the garbage collector cannot collect them while the native side
                // may still call back through them. The companion must therefore outlive every
                // native use of NativeHandle.
                nativehandle_
                    = PolimagoLib.PMCreateLearningDataAccess(IntPtr.Zero,
                        gldnumimageplanes_,
                        gldimage_,
                        gldnumimages_,
                        gldnumexamplesinimage_,
                        gldexampleposition_,
                        gldexampleclasslabel_,
                        gldoutputdimension_,
                        gldexamplevector_,
                        gldfeaturewindow_,
                        null);
            }

            public IntPtr NativeHandle
            {
                get { return nativehandle_; }
            }

            #region IDisposable Members

            protected virtual void Dispose(bool disposing)
            {
                // The guard makes repeated Dispose calls, or a Dispose followed by finalization,
                // release the handle only once.
                if (!disposedValue)
                {
                    // Always dispose unmanaged resources here.
                    Image.ReleaseObj((Image.OBJ)nativehandle_);
                    
                    disposedValue = true;
                }
            }

            ~LearningDataAccessCompanion()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                // Once disposed explicitly, the finalizer no longer needs to run.
                GC.SuppressFinalize(this);
            }

            #endregion

            private ILearningDataAccess db_;
            private readonly GetLearningDataNumImagePlanes gldnumimageplanes_;
            private readonly GetLearningDataNumImages gldnumimages_;
            private readonly GetLearningDataImage gldimage_;
            private readonly GetLearningDataNumExamplesInImage gldnumexamplesinimage_;
            private readonly GetLearningDataExampleClassLabel gldexampleclasslabel_;
            private readonly GetLearningDataOutputDimension gldoutputdimension_;
            private readonly GetLearningDataExampleVector gldexamplevector_;
            private readonly GetLearningDataFeatureWindow gldfeaturewindow_;
            private readonly GetLearningDataExamplePosition gldexampleposition_;

            /// <summary>
            /// copy of the handle (for convenience only)
            /// </summary>
            private IntPtr nativehandle_;

            private bool disposedValue;
        }

        internal class LearningDataAccessCompanionSearch : IDisposable
        {
            public LearningDataAccessCompanionSearch(ILearningDataAccessSearch db)
            {
                disposedValue = false;

                GetLearningDataNumImagePlanes gldnumimageplanes = null;
                GetLearningDataNumImages gldnumimages = null;
                GetLearningDataImage gldimage = null;
                GetLearningDataNumExamplesInImage gldnumexamplesinimage = null;
                GetLearningDataExampleGeometry gldexamplegeometry = null;
                GetLearningDataFeatureWindow gldfeaturewindow = null;

                db_ = db;

                // The delegates are exposed as properties, so the caller must keep this object
                // referenced while native code holds any of them.
                GetNumImagePlanes
                    = gldnumimageplanes ?? delegate(IntPtr x) { return db.NumImagePlanes; };
                GetNumImages
                    = gldnumimages ?? delegate(IntPtr x) { return db.NumImages; };
                GetImage
                    = gldimage ?? delegate(IntPtr x, int i)
                                      {
                                          return db.GetImageFromImageIndex(i).ToIntPtr();
                                      };
                GetExamplesInImage
                    = gldnumexamplesinimage ?? delegate(IntPtr x, int i)
                                                   {
                                                       return db.GetNumExamplesInImage(i);
                                                   };
                // The geometry callback always reports success (1), whatever the data source
                // returns.
                GetExampleGeometry
                    = gldexamplegeometry ?? delegate(IntPtr x, int i, int j, out TGeometrySpec spec)
                                                {
                                                    db.GetExampleGeometry(i, j, out spec);
                                                    return 1;
                                                };
                GetFeatureWindow
                    = gldfeaturewindow ?? delegate(IntPtr x, out int left, out int top, out int right, out int bottom)
                                               {
                                                   db.GetFeatureWindow(out left, out top, out right, out bottom);
                                               };
            }

            public GetLearningDataNumImagePlanes GetNumImagePlanes { get; private set; }
            public GetLearningDataNumImages GetNumImages { get; private set; }
            public GetLearningDataImage GetImage { get; private set; }
            public GetLearningDataNumExamplesInImage GetExamplesInImage { get; private set; }
            public GetLearningDataExampleGeometry GetExampleGeometry { get; private set; }
            public GetLearningDataFeatureWindow GetFeatureWindow { get; private set; }

            #region IDisposable Members

            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    disposedValue = true;
                }
            }

            ~LearningDataAccessCompanionSearch()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion

            private ILearningDataAccessSearch db_;
            private bool disposedValue;
        }

        #endregion

        /// <summary>
        /// A structure for holding parameters that specify the quality and 
        /// other properties of the classifier.
        /// </summary>
        /// <seealso cref="Ixvevio.Polimago.TClassifierUsage" />
        /// <seealso cref="Ixvevio.Polimago.TFeatureMap" />
        public struct TTrainParams
        {
            public TClassifierUsage Usage;
            public TFeatureMap FeatureMap;
            public double Lambda;
            public double Offset;

            /// <summary>
            /// The native struct stores Interpolate as an int, so any non-zero value means true.
            /// The preprocessing code is read through an accessor rather than copied as a field.
            /// </summary>
            internal TTrainParams(TTrainParamsInternal i)
            {
                Usage = (TClassifierUsage)i.Usage;

                // feature map
                FeatureMap.Mode = (TMapMode)i.FeatureMap.Mode;
                FeatureMap.Interpolate = i.FeatureMap.Interpolate != 0;
                FeatureMap.NumImgPlanes = i.FeatureMap.NumImgPlanes;
                FeatureMap.FWL = i.FeatureMap.FWL;
                FeatureMap.FWT = i.FeatureMap.FWT;
                FeatureMap.FWR = i.FeatureMap.FWR;
                FeatureMap.FWB = i.FeatureMap.FWB;
                FeatureMap.Code = i.FeatureMap.GetPreprocessing();
                FeatureMap.Normalization = i.FeatureMap.Normalization;
                FeatureMap.FeatureResolution = i.FeatureMap.FeatureResolution;
                FeatureMap.RetinaW = i.FeatureMap.RetinaW;
                FeatureMap.RetinaH = i.FeatureMap.RetinaH;
                FeatureMap.CorrectX = i.FeatureMap.CorrectX;
                FeatureMap.CorrectY = i.FeatureMap.CorrectY;

                Lambda = i.Lambda;
                Offset = i.Offset;
            }
        }

        public class TProgress
        {
            private IntPtr _pData = IntPtr.Zero;
            private TProgressDataInternal _pdi;
            private IDictionary<CallbackType, GCHandle> _pinnedCallbacks = new Dictionary<CallbackType, GCHandle>();
            /// <summary>
            /// The field is not read in this class.
            /// </summary>
            internal int _anchor = 0;
            /// <summary>
            /// Keys identifying which pinned callback handle belongs to which progress event.
            /// </summary>
            enum CallbackType
            {
                StartProgress,
                Progress,
                ReleaseProgress
            }

            /// <summary>
            /// Creates a progress object which stores three progress event handlers.
            ///
            /// All three events are optional. As such, the safest way to create
            /// a progress object is to pass in null for any delegate you
            /// do not wish to implement.
            /// </summary>
            /// <param name="startDlg">A Start Progress Event Handler.</param>
            /// <param name="stepDlg">A Progress Event Handler.</param>
            /// <param name="releaseDlg">A Release Progress Event Handler.</param>
            public TProgress(StartProgressReport startDlg, ProgressReport stepDlg, ReleaseProgressReport releaseDlg)
                : base()
            {
                // Null handlers are replaced with no-ops, so the wrappers never call a null
                // delegate. The default step handler returns true, so the library call is never
                // aborted.
                if (startDlg != null)
                    StartProgressReport = startDlg;
                else
                    StartProgressReport = delegate { };
                if (stepDlg != null)
                    ProgressReport = stepDlg;
                else
                    ProgressReport = delegate { return true; };

                if (releaseDlg != null)
                    ReleaseProgressReport = releaseDlg;
                else
                    ReleaseProgressReport = delegate { };
            }

            /// <summary>
            /// The finalizer frees the native block and the handles. Native code must therefore not
            /// use the pointer once this object is unreachable.
            /// </summary>
            ~TProgress()
            {
                DestroyData();
            }

            public StartProgressReport StartProgressReport { get; private set; }
            public ProgressReport ProgressReport { get; private set; }

            public ReleaseProgressReport ReleaseProgressReport { get; private set; }

            internal IntPtr GetUnmanagedData()
            {
                // Create an internal unmanaged struct
                DestroyData();

                _pdi = new TProgressDataInternal();
                // Each managed callback drops the native private pointer and forwards to the user
                // handler. The wrappers are held in GCHandles so they cannot be collected while
                // the native struct still points to them.
                _pdi.StartProgressReport = delegate(IntPtr x, int id, string caption, int total) { StartProgressReport(id, caption, total); };
                _pinnedCallbacks[CallbackType.StartProgress] = GCHandle.Alloc(_pdi.StartProgressReport, GCHandleType.Normal);
                _pdi.ProgressReport = delegate(IntPtr x, int id) { return ProgressReport(id); };
                _pinnedCallbacks[CallbackType.Progress] = GCHandle.Alloc(_pdi.ProgressReport, GCHandleType.Normal);
                _pdi.ReleaseProgressReport = delegate(IntPtr x, int id) { ReleaseProgressReport(id); };
                _pinnedCallbacks[CallbackType.ReleaseProgress] = GCHandle.Alloc(_pdi.ReleaseProgressReport, GCHandleType.Normal);
                var size = Marshal.SizeOf(_pdi);

                // Native allocation, it has to be freed,
                // either by the next call or implicitly in the finalizer
                _pData = Marshal.AllocHGlobal(size);

                // copy the data, false means the struct already allocated
                // in managed memory to unmanaged memory pointed by pData        
                Marshal.StructureToPtr(_pdi, _pData, false);
                return _pData;
            }

            private void DestroyData()
            {
                // The handles are freed only together with the native block. This keeps the
                // delegate lifetimes tied to the pointer that native code was given.
                if (_pData != IntPtr.Zero)
                {
                    // DestroyStructure releases any memory that StructureToPtr allocated for the
                    // marshaled fields, before the block itself is freed.
                    Marshal.DestroyStructure(_pData, typeof(TProgressDataInternal));
                    Marshal.FreeHGlobal(_pData);
                    _pData = IntPtr.Zero;
                    foreach (GCHandle handle in _pinnedCallbacks.Values)
                        handle.Free();
                    _pinnedCallbacks.Clear();
                }
            }
        }

        /// <summary>
        /// Specifies the invariance group with which a model is trained.
        /// </summary>
        /// <seealso cref="Ixvevio.Polimago.TInvarianceParams" />
        public enum TInvarianceType
        {
            /// <summary>
            /// Translations in horizontal and vertical direction are allowed.
            /// </summary>
            Translations = 1,

            /// <summary>
            /// Translations, rotations, and scalings are allowed.
            /// </summary>
            RotScaleTrans = 2,

            /// <summary>
            /// General affine transformations are allowed.
            /// </summary>
            AffineGroup = 3,
        }

        /// <summary>
        /// Specifies which transformation groups with which a model (classifier)
        /// is supposed to be able to deal.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct TInvarianceParams
        {
            /// <summary>
            /// Specifies the invariance group with which a model is trained.
            /// </summary>
            /// <seealso cref="Ixvevio.Polimago.TInvarianceType" />
            [FieldOffset(0)]
            public TInvarianceType InvarianceType;

            /// <summary>
            /// Specifies the maximal translation in direction of the
            /// x-axis and y-axis that the classifier is to deal with.
            /// </summary>
            [FieldOffset(4)]
            public double XYRadius;

            /// <summary>
            /// Specifies the maximum scale factor that the classifier
            /// is expected not to be able to deal anymore. This applies if
            /// the maximum scale factor is in fact less than one 
            /// (otherwise MaxScaleFactor applies).
            /// </summary>
            [FieldOffset(12)]
            public double MinScaleMinL;

            /// <summary>
            /// Specifies the maximum scale factor that the classifier
            /// is requested to be able to deal with.
            /// If it happens to be less than 1, it is ignored.
            /// </summary>
            [FieldOffset(20)]
            public double MaxScaleMaxL;

            /// <summary>
            /// Specifies the minimal rotation angle that the classifier
            /// is requested to be able to deal with. It is specified
            /// in radians relative to the x-axis.
            /// </summary>
            [FieldOffset(28)]
            public double MinAngle;

            /// <summary>
            /// Specifies the maximal rotation angle that the classifier
            /// is requested to be able to deal with. It is specified in radians.
            /// </summary>
            [FieldOffset(36)]
            public double MaxAngle;

            /// <summary>
            /// Reserved for future extensions.
            ///
            /// Set to zeroes.
            /// </summary>
            [FieldOffset(48), MarshalAs(UnmanagedType.ByValArray, SizeConst = 252)]
            internal byte[] Reserved;
        }

        /// <summary>
        /// Specifies feature maps and mapping modes that can be used by Polimago classifiers.
        /// </summary>
        /// <seealso cref="Ixvevio.Polimago.TFeatureMap" />
        public enum TMapMode
        {
            /// <summary>
            /// Standard matrix-vectors feature representation.
            /// It is recommended to use this mode, unless there is an
            /// immediate need to switch to the other modes that are now deprecated.
            /// </summary>
            MantoStandard = 0,
        }

        /// <summary>
        /// A structure that gives a feature map specification. Some combinations might not work
        /// or will not yield satisfactory results. It is best to stick to the default values
        /// to start with/
        /// </summary>
        public struct TFeatureMap
        {
            /// <summary>
            /// Specifies if the preprocessor shall use one variant of arrangement
            /// and feature computation or another.
            /// </summary>
            /// <seealso cref="Ixvevio.Polimago.TMapMode" />
            /// <remarks>
            /// Communicated in literature.
            /// </remarks>
            public TMapMode Mode;

            /// <summary>
            /// Tell the preprocessor whether retina features that need to be sampled at
            /// non-integer positions are to be interpolated
            /// (not interpolating can be useful if the input images are bit mask image,
            /// otherwise we recommend to specify interpolation).
            /// </summary>
            public bool Interpolate;

            /// <summary>
            /// Tell the preprocessor the number of source image planes to be used. 
            /// All planes beyond this number are ignored. However, if color images are
            /// to be used, the number of planes should be three.
            /// If NumImgPlanes is 0, the complete range of the image planes is used.
            /// </summary>
            public int NumImgPlanes;

            /// <summary>
            /// Left parameter for the feature window.
            /// </summary>
            public int FWL;
            /// <summary>
            /// Top parameter for the feature window.
            /// </summary>
            public int FWT;
            /// <summary>
            /// Right parameter for the feature window.
            /// </summary>
            public int FWR;
            /// <summary>
            /// Bottom parameter for the feature window.
            /// </summary>
            public int FWB;

            /// <summary>
            /// Specifies from which step the pixel values of the images and features are taken.
            /// Using other steps than 1 can prove useful for speeding up computation in cases
            /// where very high accuracy is not required.
            /// </summary>
            public string Code;

            /// <summary>
            /// Selects the type of normalisation to apply on the
            /// feature vector.
            /// </summary>
            public int Normalization;

            /// <summary>
            /// Specifies target resolution for sampling.
            /// </summary>
            public int FeatureResolution;
            /// <summary>
            /// Width of the unwarped retina image.
            /// </summary>
            public int RetinaW;
            /// <summary>
            /// Height of the unwarped retina image.
            /// </summary>
            public int RetinaH;

            /// <summary>
            /// x-axis adjustment of the retina feature centers.
            /// </summary>
            public double CorrectX;
            /// <summary>
            /// y-axis adjustment of the retina feature centers.
            /// </summary>
            public double CorrectY;
        }

        public enum TPolimagoTrainingError
        {
            /// <summary>
            /// No error. The training algorithm terminated successfully. 
            /// </summary>
            OK = 0,

            /// <summary>
            /// Bad learning data access object for training a search classifier.
            /// Arises for example when a provided example geometry is empty,
            /// or the shape of the provided example geometries does not match
            /// the shape specified by the chosen invariance scheme.
            /// </summary>
            BadAccessForSearchTraining = -1,

            /// <summary>
            /// Dimensions of the provided image are smaller than the provided 
            /// feature window minus the resolution. These values are obtained 
            /// from the access object or specified via other means 
            /// as specified by the interface of the learning data access object.
            /// </summary>
            ImageDimensionMismatch = -2,

            /// <summary>
            /// The feature map type does not match the feature map type 
            /// of a classifier from file, wherever applicable.
            /// </summary>
            InconsistentFeaturemap = -4,

            /// <summary>
            /// The specified invariance type is not valid, i.e. it is not one 
            /// of the enumeration values defined for the invariance scheme.
            /// </summary>
            /// <seealso cref="Ixvevio.Polimago.TInvarianceType" />
            BadInvarianceType = -5,

            /// <summary>
            /// The usage type specified by the learning data access object and 
            /// the usage type specified by training parameters do not agree 
            /// for classification or regression. (Search training can be initiated 
            /// with different learning data access objects, and transformations 
            /// are specified directly in the learning data access object.)
            /// </summary>
            AccessVsUsageMismatch = -6,

            /// <summary>
            /// Regression is requested and the access object provides dimension 
            /// dependent data that is inconsistent with the dimension of the vectors 
            /// hat are provided as model output vectors. Either the output dimension 
            /// is not positive or example output vectors as delivered by the learning
            /// data access object contain different numbers of entries.
            /// </summary>
            BadAccess = -13,

            /// <summary>
            /// Some error that arises in the context of regression. 
            /// The likely cause is a numerical problem.
            /// </summary>
            RegressionError = -7,

            /// <summary>
            /// The training algorithm was not able to create a classifier 
            /// as requested by the user.
            /// </summary>
            CreateClfError = -8,

            /// <summary>
            /// The holdout ratio is to small such that the training algorithm 
            /// is not able to extract erroneous training examples from the train set.
            /// </summary>
            HoldoutTooSmall = -9,

            /// <summary>
            /// The price factor threshold is too high, such that the training 
            /// algorithm is not able to extract the requested number 
            /// of error examples with roughly similar error 
            /// price factor value from the holdout set.
            /// </summary>
            HoldoutTooLarge = -10,

            /// <summary>
            /// A feature map without HMM preprocessing was expected, 
            /// but a feature map with HMM preprocessing was specified, or vice versa.
            /// </summary>
            PreprocessingError = -11,

            /// <summary>
            /// The class label return by the learning data access object does not 
            /// belong to any of the classification labels used for the 
            /// one-against-all or one-against-one classifier.
            /// </summary>
            ClassNotInClassifier = -12,

            /// <summary>
            /// Some general error.
            /// </summary>
            GeneralError = -50,
        }

        /// <summary>
        /// Delegate for processing the progress report. This function receives
        /// the ID of the progress object and may do anything it pleases 
        /// and when it pleases.
        /// The application may use this function to display a progress report
        /// and/or for cancellation. During the Polimago library call, it may be 
        /// called as often as desired.
        /// The Polimago library call aborts when this function returns false. 
        /// </summary>
        /// <param name="id">The ID of the progress object whose progress is to be reported.</param>
        /// <returns>and shall return true to continue the Polimago library call.</returns>
        public delegate bool ProgressReport(int id);

        /// <summary>
        /// Delegate for releasing the progress report. This function is to terminate the
        /// progress handling.It may safely be a dummy function. The Polimago functions call it
        /// when calculations start, the ID is actually used, does not reference an object that
        /// had been released previously. 
        /// </summary>
        /// <param name="id">The ID of the progress object whose progress reporting is to be released.</param>
        public delegate void ReleaseProgressReport(int id);

        /// <summary>
        /// Delegate for starting the progress report. This function is to initialize the
        /// progress handling. It shall save the ID, reset the current progress state 
        /// to 0%, and start display of a progress indicator if appropriate. 
        /// It may safely be a dummy function. The Polimago functions call it
        /// when calculations start, the ID is actually used, and shortly before the next 
        /// Polimago call to ProgressReport is due. 
        /// </summary>
        /// <param name="id">The ID of the progress object whose is to be started.</param>
        /// <param name="caption">The caption to be displayed for the progress indicator.</param>
        /// <param name="total">A negative number resembles an indeterminate duration of the pending operation. A non-negative number resembles an estimation upon the ProgressReport calls that the application may use to determine the exact current process status, or may implement its own estimation.</param>
        public delegate void StartProgressReport(int id, string caption, int total);

        #region Vendor-specific constant definitions

        // constants for creating different types of Polimago classifiers
        public enum TClassifierUsage
        {
            /// <summary>
            /// These exact values are passed to the native library, so they must stay unchanged.
            /// </summary>
            UseRegression = 0x55550002,
            UseClassifyOneVersusAll = 0x55550003,
            UseClassifyOneVersusOne = 0x55550001,
        }

        /// <summary>
        /// The union from offset 24 must match the native layout. Spec selects which overlay is
        /// meaningful: none for XY, Scale for XYScale, Angle for XYAngle, ScaleAngle for
        /// XYScaleAngle, and Transformation for XYMatrix.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct TGeometrySpec
        {
            [FieldOffset(0)]
            public double X;
            [FieldOffset(8)]
            public double Y;
            [FieldOffset(16)]
            public TGroupSpec Spec;

            /// <summary>
            /// Reference for interpreting bytes in memory.
            /// Do not use for anything else.
            /// </summary>
            [FieldOffset(24)]
            public double Scale;
            /// <summary>
            /// Reference for interpreting bytes in memory.
            /// Do not use for anything else.
            /// </summary>
            [FieldOffset(24)]
            public double Angle;
            /// <summary>
            /// Scale occupies offset 24 and Angle offset 32 in sequential order.
            /// </summary>
            [FieldOffset(24)]
            public TScaleAndAngle ScaleAngle;

            public struct TScaleAndAngle
            {
                public double Scale;
                public double Angle;
            }

            /// <summary>
            /// Reference for interpreting bytes in memory.
            /// Do not use for anything else.
            /// </summary>
            [FieldOffset(24)]
            public Image.TMatrix Transformation;
        }

        public struct TSearchResult
        {
            public double Quality;
            public TTransformation G;
        }

        /// <summary>
        /// The values are exchanged with native code as integers and must not be renumbered.
        /// </summary>
        public enum TGroupSpec
        {
            XY = 0,
            XYScale = 1,
            XYAngle = 2,
            XYScaleAngle = 3,
            XYMatrix = 4,
        }

        public struct TTransformation
        {
            /// <summary>
            /// Sixteen doubles are marshaled inline, so Values must hold exactly 16 elements when
            /// sent to native code.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
            public double[] Values;
        }

        /// <summary>
        /// The offsets mirror the native layout. TInvarianceParams takes 300 bytes (48 plus 252
        /// reserved), so SampleSize starts at 300.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct TTrainSearchParams
        {
            /// <summary>
            /// InvarianceParams must remain exactly 300 bytes wide, or every later offset shifts.
            /// </summary>
            [FieldOffset(0)]
            public TInvarianceParams InvarianceParams;

            /// <summary>
            /// Specifies the quadratic size of the classifier
            /// (the last two dimensions of the first tensor component). 
            /// </summary>
            [FieldOffset(300)]
            public int SampleSize;

            /// <summary>
            /// Specifies the number of classifiers to be created.
            /// </summary>
            [FieldOffset(304)]
            public int NumClfs;

            /// <summary>
            /// Specifies the image resolution to be used second time (first round)
            /// </summary>
            [FieldOffset(308)]
            public int Resolution12;

            /// <summary>
            /// Specifies the image resolution to be used in the remaining rounds
            /// </summary>
            [FieldOffset(312)]
            public int ResolutionRest;

            /// <summary>
            /// Specifies whether the classifier is to deal with brighter or darker patterns on background.
            /// At the moment only TRUE is of practical use.
            /// </summary>
            [FieldOffset(316)]
            public int NegaSense;

            /// <summary>
            /// Reserved. Set to 0
            /// </summary>
            [FieldOffset(320)]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal byte[] Reserved;
        }

        #endregion   
    }
}
