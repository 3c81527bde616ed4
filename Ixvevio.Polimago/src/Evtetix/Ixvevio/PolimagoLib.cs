/*
 * Declares the entry points into the native Polimago library, plus the fixed-layout structures and
 * callback delegate types that cross that boundary. Native objects such as classifiers, search
 * classifiers, learning-data sources and test results travel only as IntPtr handles. Create, train
 * and open calls fill an out IntPtr, and later calls hand that IntPtr back for classification,
 * search, inspection, saving or test-result queries. Structures use explicit or sequential layout
 * so their bytes match what native code reads. Delegates become native function pointers for
 * progress reporting and learning-data access.
 */
using System;
using System.Text;

using static Ixvevio.Image;
using static Ixvevio.Polimago;

namespace Evtetix.Ixvevio {

    /// <summary>
    /// Applies to every import in the class. On the .NET Framework it removes the per-call security
    /// stack walk that would otherwise run on each transition into native code.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
	internal static class PolimagoLib {
        /// <summary>
        /// Holds the same text as the literal in each DllImport, but no import refers to it, so
        /// changing this value alone does not change which library is loaded.
        /// </summary>
        public const string POLIMAGOLIB = "Polimago";

		public const int MaxNumImagePlanes = 3;
		public const int MaxNumStep = 10;

	  /// <summary>
	  /// Binds the UTF-16 export. The StringBuilder is marshalled as an LPWStr buffer whose size
	  /// comes from its capacity, and the text is copied back after the call. Give it a capacity of
	  /// at least len characters. len is UIntPtr so it is pointer-sized on both 32- and 64-bit
	  /// processes. confidence comes back through out. confidences is a raw pointer, so the
	  /// marshaller neither sizes nor copies it, and the caller allocates and owns that memory. The
	  /// bool return is marshalled as a four-byte Win32 BOOL.
	  /// </summary>
	  [System.Runtime.InteropServices.DllImport("Polimago", EntryPoint="PMClassifyW", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]public extern static bool PMClassify( System.IntPtr tclf , System.IntPtr img , Int32 X , Int32 Y , [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]System.Text.StringBuilder  szTarget , UIntPtr len , out double confidence , System.IntPtr confidences );

		/// <summary>
		/// resultVector is passed as a raw pointer with no length, so whatever memory it points to
		/// is allocated and sized by the caller.
		/// </summary>
		[System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMPredictVector")]
		public extern static bool PMPredictVector (IntPtr tclf,
		                                           IntPtr img,
		                                           Int32 X,
		                                           Int32 Y,
		                                           IntPtr resultVector);
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetNumClasses")]
		public extern static int PMGetNumClasses (System.IntPtr tclf);
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetOutputDimension")]
		public extern static int  PMGetOutputDimension (System.IntPtr tclf);
    
    /// <summary>
    /// Native code fills all 224 bytes of TTrainParamsInternal through out, so that struct's
    /// explicit offsets must match the native layout exactly.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetClfTrainParams")]
		public extern static void PMGetClfTrainParams (System.IntPtr tclf, out TTrainParamsInternal param);
	  
	  /// <summary>
	  /// Both file calls bind the W exports with CharSet.Unicode, so file names go over as UTF-16.
	  /// Open returns the handle through out.
	  /// </summary>
	  [System.Runtime.InteropServices.DllImport("Polimago",  EntryPoint="PMSaveClfW",  CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
		public extern static bool PMSaveClf(string FileName , System.IntPtr tclf);
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint = "PMOpenClfW", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		public extern static bool PMOpenClf(string FileName, out System.IntPtr tclf);
    
		/// <summary>
		/// No CharSet is given, so the string is marshalled with the default ANSI encoding, unlike
		/// the W-suffixed imports.
		/// </summary>
		[System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetGranularity")]
		public extern static int PMGetGranularity (string code);
    
    /// <summary>
    /// Both training imports share one parameter list and differ only in the first handle.
    /// szPreproCode is forced to an ANSI string. interpolate is marshalled as a four-byte BOOL. The
    /// new classifier comes back through out clf, and the Int32 status has the same type as the
    /// errorCode that PMGetErrormessage accepts.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMTrainClassifierFromSil")]public extern static int PMTrainClassifierFromSil( System.IntPtr sil , System.IntPtr Progress , Int32 usage , [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string szPreproCode , Int32 featureResolution , double lambda , bool interpolate , out System.IntPtr clf);
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMTrainClassifierFromMts")]public extern static int PMTrainClassifierFromMts( System.IntPtr mts , System.IntPtr Progress , Int32 usage , [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string szPreproCode , Int32 featureResolution , double lambda , bool interpolate , out System.IntPtr clf);
    
		/// <summary>
		/// Takes an existing classifier handle plus a source handle and yields a new test-result
		/// handle through out.
		/// </summary>
		[System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMSampleTestOnSil")]
		public extern static int PMSampleTestOnSil ( System.IntPtr sil , System.IntPtr progress , System.IntPtr clf , out System.IntPtr testResult );
		[System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMSampleTestOnMts")]
		public extern static int PMSampleTestOnMts ( System.IntPtr mts , System.IntPtr progress , System.IntPtr clf , out System.IntPtr testResult );
		/// <summary>
		/// Takes HoldOutSize together with the same usage, preprocessing code, feature resolution,
		/// lambda and interpolate parameters as the training calls, rather than an existing
		/// classifier.
		/// </summary>
		[System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint = "PMLeaveOutTestOnSil")]
		public extern static int PMLeaveOutTestOnSil ( System.IntPtr sil , System.IntPtr progress , Int32 HoldOutSize , Int32 usage , [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string szPreproCode , Int32 featureResolution , double lambda , bool interpolate , out System.IntPtr testResult);
		[System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint = "PMLeaveOutTestOnMts")]
		public extern static int PMLeaveOutTestOnMts ( System.IntPtr mts , System.IntPtr progress , Int32 HoldOutSize , Int32 usage , [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string szPreproCode , Int32 featureResolution , double lambda , bool interpolate , out System.IntPtr  testResult);

		/// <summary>
		/// Both bind UTF-16 exports. Open fills the test-result handle through out, while save
		/// takes an existing handle by value.
		/// </summary>
		[System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMOpenTestResultW", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]public extern static bool PMOpenTestResult( string fileName , out System.IntPtr testResult );
		[System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMSaveTestResultW", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]public extern static bool PMSaveTestResult( string fileName , System.IntPtr testResult );

    /// <summary>
    /// Each of the following accessors takes a test-result handle as produced by the test or open
    /// calls above. No index passed to them is range-checked on the managed side, so only whatever
    /// native code accepts applies.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultNumExamples")]
		public extern static Int32	PMGetTestResultNumExamples ( System.IntPtr testResult );
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultTrainParams")]
		public extern static void PMGetTestResultTrainParams ( System.IntPtr testResult , out TTrainParamsInternal  param );
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultOutputDimension")]
		public extern static Int32	PMGetTestResultOutputDimension ( System.IntPtr testResult );
    /// <summary>
    /// Both lookups take an example index and a coordinate index, and each returns a single double
    /// per call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultTargetValue")]
		public extern static double PMGetTestResultTargetValue ( System.IntPtr testResult , Int32 exampleIndex , Int32 coordinateIndex );
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultNumericalPrediction")]
		public extern static double PMGetTestResultNumericalPrediction ( System.IntPtr testResult , Int32 exampleIndex , Int32 coordinateIndex );
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultTotalMeanSquareError")]
		public extern static double PMGetTestResultTotalMeanSquareError ( System.IntPtr testResult );
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultExampleMeanSquareError")]
		public extern static double PMGetTestResultExampleMeanSquareError ( System.IntPtr testResult , Int32 exampleIndex );
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultNumClasses")]
		public extern static Int32	PMGetTestResultNumClasses ( System.IntPtr testResult );
    
    /// <summary>
    /// Only the StringBuilder's capacity bounds the UTF-16 label buffer, because no length travels
    /// with it, so the caller must size it before calling.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultClassLabelW", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
		public extern static bool	PMGetTestResultClassLabel ( System.IntPtr testResult, Int32 classIndex , [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]System.Text.StringBuilder label );
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultNumErrors")]
		public extern static Int32 PMGetTestResultNumErrors ( System.IntPtr testResult );
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultErrorRate")]
		public extern static double PMGetTestResultErrorRate ( System.IntPtr testResult );
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultTrueClassIndex")]
		public extern static Int32	PMGetTestResultTrueClassIndex ( System.IntPtr testResult , Int32 exampleIndex );
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultPredictedClass")]
		public extern static Int32	PMGetTestResultPredictedClass ( System.IntPtr testResult , Int32 exampleIndex );
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultConfidence")]
		public extern static double PMGetTestResultConfidence ( System.IntPtr testResult , Int32 exampleIndex );
    /// <summary>
    /// classIndex is declared as int while its neighbours use Int32. Both are the same 32-bit type,
    /// so marshalling is identical.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetTestResultConfidenceDistribution")]
		public extern static double PMGetTestResultConfidenceDistribution ( System.IntPtr testResult , Int32 exampleIndex , int classIndex );

    /// <summary>
    /// The search area is passed as four separate Int32 edges. results is a raw pointer passed next
    /// to maxNumResults, so the caller owns that buffer and must size it for the count it passes.
    /// numCalls comes back through out.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGridSearch")]
		public extern static int PMGridSearch( System.IntPtr tsclf , System.IntPtr img , Int32 left , Int32 top , Int32 right , Int32 bottom , double step , double threshold , double locality , Int32 maxNumResults , System.IntPtr results , out Int32 numCalls);
    
    /// <summary>
    /// searchResult is passed by ref, so native code both reads it and can write changes back into
    /// the caller's struct. PMInspectD takes an image handle instead of a descriptor and adds a raw
    /// diagnostics pointer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMInspect")]public extern static bool PMInspect( System.IntPtr tsclf , System.IntPtr descriptor , ref  TSearchResult searchResult , out Int32 searchDepth );
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMInspectD")]public extern static bool PMInspectD( System.IntPtr tsclf , System.IntPtr img , ref  TSearchResult searchResult , out Int32 searchDepth , System.IntPtr diagnostics );
    
    /// <summary>
    /// Fills two structures through out in one call: the 224-byte TTrainParamsInternal and the
    /// search parameters.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetSearchClfTrainParams")]public extern static void PMGetSearchClfTrainParams( System.IntPtr tsclf , out TTrainParamsInternal  trainParams , out TTrainSearchParams  trainSearchParams );
    
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMSaveSearchClfW", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]public extern static bool PMSaveSearchClf( string fileName , System.IntPtr tsclf );
    /// <summary>
    /// Binds the UTF-16 exports for saving and opening a search classifier. Open fills the
    /// search-classifier handle through out.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMOpenSearchClfW", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]public extern static bool PMOpenSearchClf( string fileName , out System.IntPtr tsclf );
    
    /// <summary>
    /// These three take TSearchResult by value, so native code gets a copy and any change it makes
    /// does not reach the caller. This differs from PMInspect, which passes it by ref.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetXY")]public extern static void PMGetXY( System.IntPtr tsclf , TSearchResult searchResult , out double x , out double y );
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetScaleAngle")]public extern static void PMGetScaleAngle( System.IntPtr tsclf , TSearchResult searchResult , out double scale , out double angle );
    /// <summary>
    /// The transformation matrix is filled entirely through out, so the caller's TMatrix needs no
    /// initial value.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetMatrix")]public extern static void PMGetMatrix( System.IntPtr tsclf , TSearchResult searchResult , out TMatrix mat );
    
    
    /// <summary>
    /// TTrainSearchParams is passed by value, so these calls cannot change the caller's copy. The
    /// search classifier comes back through out.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMTrainSearchClassifierFromSil")]public extern static int PMTrainSearchClassifierFromSil( System.IntPtr sil , System.IntPtr Progress , [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string szPreproCode , double lambda , TTrainSearchParams trainSearchParams , out System.IntPtr searchClf);
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMTrainSearchClassifierFromMts")]public extern static int PMTrainSearchClassifierFromMts( System.IntPtr mts , System.IntPtr Progress , [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string szPreproCode , double lambda , TTrainSearchParams trainSearchParams , out System.IntPtr searchClf);
    
    /// <summary>
    /// TTransformation is passed by value. The produced image handle comes back through out target.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMSearchResultToImage")]public extern static bool PMSearchResultToImage( System.IntPtr tsclf , System.IntPtr source , TTransformation transformation , out System.IntPtr target );
    
    /// <summary>
    /// The message buffer is ANSI here, not UTF-16. len is passed by ref as a pointer-sized value,
    /// so native code can both read it and overwrite it. Keep the StringBuilder capacity consistent
    /// with the len value passed in.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetErrormessage")]public extern static bool PMGetErrormessage( Int32 errorCode , [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]System.Text.StringBuilder szBuffer , ref global::System.UIntPtr len );
    
    /// <summary>
    /// Binds the UTF-16 export. As with the test-result label call, the only buffer bound is the
    /// StringBuilder's capacity.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMGetClfClassLabelW", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    public extern static bool PMGetClfClassLabel( System.IntPtr classifier , Int32 classIndex , [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] StringBuilder label );

    /// <summary>
    /// Every delegate argument is turned into a native function pointer for the duration of the
    /// marshalled call only. If native code keeps any of them, the managed delegate objects must
    /// stay referenced until then, or the garbage collector may free them. This variant takes an
    /// example-geometry callback in place of the position, class-label, output-dimension and
    /// example-vector callbacks of PMCreateLearningDataAccess.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMCreateLearningDataAccessSearch")]public extern static System.IntPtr PMCreateLearningDataAccessSearch( System.IntPtr pPrivate , GetLearningDataNumImagePlanes getNumImagePlanes , GetLearningDataImage getImageFromImageIndex , GetLearningDataNumImages getNumImages , GetLearningDataNumExamplesInImage getNumExamplesInImage , GetLearningDataExampleGeometry getExampleGeometry , GetLearningDataFeatureWindow getFeatureWindow , LearningDataFinalRelease finalRelease );

    
    /// <summary>
    /// Binds the W export and takes eleven callbacks in the order listed. Callbacks are matched by
    /// position, not by name, so their order must match the native signature. The lifetime rule for
    /// the delegates is the same as for the search variant above.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("Polimago", EntryPoint="PMCreateLearningDataAccessW", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
    public extern static System.IntPtr PMCreateLearningDataAccess( System.IntPtr pPrivate, 
                                                                   GetLearningDataNumImagePlanes getNumImagePlanes,
                                                                   GetLearningDataImage getImageFromImageIndex , 
                                                                   GetLearningDataNumImages getNumImages , 
                                                                   GetLearningDataNumExamplesInImage getNumExamplesInImage , 
                                                                   GetLearningDataExamplePosition getExamplePosition, 
                                                                   GetLearningDataExampleClassLabel getClassLabel , 
                                                                   GetLearningDataOutputDimension getOutputDimension, 
                                                                   GetLearningDataExampleVector getExampleVector,
                                                                   GetLearningDataFeatureWindow getFeatureWindow,
                                                                   LearningDataFinalRelease finalRelease);
				
		/// <summary>
		/// Same parameters as PMTrainClassifierFromSil/Mts, but with a learning-data handle db as
		/// the first argument. The four Generic imports mirror their Sil/Mts counterparts in this
		/// way.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("Polimago", EntryPoint="PMTrainClassifierGeneric")]
				public extern static int PMTrainClassifierGeneric (System.IntPtr db,
				                                                   System.IntPtr Progress,
				                                                   Int32 usage,
				                                                   [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string szPreproCode,
				                                                   Int32 featureResolution,
				                                                   double lambda,
				                                                   bool interpolate,
				                                                   out System.IntPtr clf);
		/// <summary>
		/// Same shape as PMTrainSearchClassifierFromSil/Mts, with db first and TrainSearchParams
		/// passed by value.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("Polimago", EntryPoint="PMTrainSearchClassifierGeneric")]
				public extern static int PMTrainSearchClassifierGeneric (System.IntPtr db,
				                                                         System.IntPtr Progress,
				                                                         [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string szPreproCode,
				                                                         double lambda,
				                                                         TTrainSearchParams TrainSearchParams,
				                                                         out System.IntPtr SearchClf);
		[System.Runtime.InteropServices.DllImport("Polimago", EntryPoint="PMLeaveOutTestGeneric")]
				public extern static int PMLeaveOutTestGeneric (System.IntPtr db,
				                                                System.IntPtr Progress,
				                                                Int32 HoldOutSize,
				                                                Int32 usage,
				                                                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string szPreproCode,
				                                                Int32 featureResolution,
				                                                double lambda,
				                                                bool Interpolate,
				                                                out System.IntPtr TestResult);
		[System.Runtime.InteropServices.DllImport("Polimago", EntryPoint="PMSampleTestGeneric")]
				public extern static int PMSampleTestGeneric (System.IntPtr db,
				                                              System.IntPtr Progress,
				                                              System.IntPtr Clf,
				                                              out System.IntPtr TestResult);
		/// <summary>
		/// The specification is the TGeometrySpec type, not TGeometrySpecInternal, and is passed by
		/// ref so native code can update it. t is a raw pointer owned by the caller.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("Polimago", EntryPoint="PMInterpretSpecification")]
				public extern static int PMInterpretSpecification (System.IntPtr searchClf,
				                                                   ref TGeometrySpec specification,
				                                                   System.IntPtr t);
  }

  /// <summary>
  /// Explicit offsets place doubles straight after four-byte fields, for example PreproCodePart1 at
  /// 28, which is not a multiple of 8. Sequential layout would insert padding and shift those
  /// fields, so these offsets must be kept. The last field ends at 196 + 8 = 204 bytes.
  /// </summary>
  [System.Runtime.InteropServices.StructLayout( System.Runtime.InteropServices.LayoutKind.Explicit )]internal struct TFeatureMapInternal
  {
    [System.Runtime.InteropServices.FieldOffset(0)] 
        public Int32 Mode;
    [System.Runtime.InteropServices.FieldOffset(4)] 
        public Int32 Interpolate;
    [System.Runtime.InteropServices.FieldOffset(8)]
        public Int32 NumImgPlanes;
    [System.Runtime.InteropServices.FieldOffset(12)]
        public Int32 FWL;
    [System.Runtime.InteropServices.FieldOffset(16)]
        public Int32 FWT;
    [System.Runtime.InteropServices.FieldOffset(20)]
        public Int32 FWR;
    [System.Runtime.InteropServices.FieldOffset(24)]
        public Int32 FWB;
    /// <summary>
    /// PreproCodePart1 and PreproCodePart2 together occupy 16 bytes, from offset 28 to 44.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(28)]
        public double PreproCodePart1;
    [System.Runtime.InteropServices.FieldOffset(36)]
        public double PreproCodePart2;
    [System.Runtime.InteropServices.FieldOffset(44)]
        public Int32 Normalization;
    [System.Runtime.InteropServices.FieldOffset(48)]
 public  Int32	FeatureResolution;
    [System.Runtime.InteropServices.FieldOffset(52)]
 public  Int32	RetinaW;
    [System.Runtime.InteropServices.FieldOffset(56)]
 public  Int32	RetinaH;
    [System.Runtime.InteropServices.FieldOffset(60)]
 public  double	CorrectX;
    [System.Runtime.InteropServices.FieldOffset(68)]
 public double	CorrectY;
    /// <summary>
    /// The sixteen reserved doubles fill offsets 76 to 204 (16 × 8 = 128 bytes). They are never
    /// read in managed code, but removing any of them would shrink the struct and break the offsets
    /// of TTrainParamsInternal.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(76)]
 private double	reserved1;
    [System.Runtime.InteropServices.FieldOffset(84)]
 private double	reserved2;
    [System.Runtime.InteropServices.FieldOffset(92)]
 private double	reserved3;
    [System.Runtime.InteropServices.FieldOffset(100)]
 private double	reserved4;
    [System.Runtime.InteropServices.FieldOffset(108)]
 private double	reserved5;
    [System.Runtime.InteropServices.FieldOffset(116)]
 private double	reserved6;
    [System.Runtime.InteropServices.FieldOffset(124)]
 private double	reserved7;
    [System.Runtime.InteropServices.FieldOffset(132)]
 private double	reserved8;
    [System.Runtime.InteropServices.FieldOffset(140)]
 private double	reserved9;
    [System.Runtime.InteropServices.FieldOffset(148)]
 private double	reserved10;
    [System.Runtime.InteropServices.FieldOffset(156)]
 private double	reserved11;
    [System.Runtime.InteropServices.FieldOffset(164)]
 private double	reserved12;
    [System.Runtime.InteropServices.FieldOffset(172)]
 private double	reserved13;
    [System.Runtime.InteropServices.FieldOffset(180)]
 private double	reserved14;
    [System.Runtime.InteropServices.FieldOffset(188)]
 private double	reserved15;
    [System.Runtime.InteropServices.FieldOffset(196)]
 private double	reserved16;
  };

  /// <summary>
  /// Every field from offset 20 onward overlaps, so the struct acts as a union. Writing any one of
  /// Scale, Angle, ScaleAngle or Transformation overwrites bytes that the others read.
  /// </summary>
  [System.Runtime.InteropServices.StructLayout( System.Runtime.InteropServices.LayoutKind.Explicit )]internal struct TGeometrySpecInternal
  {
    /// <summary>
    /// Sequential Scale then Angle, 16 bytes in all. When overlaid at offset 20, its Scale shares
    /// bytes with the outer Scale and Angle fields, and its Angle sits at offset 28.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]internal struct TScaleAndAngle
    {
      public double	Scale;
      public double	Angle;
    };

    [System.Runtime.InteropServices.FieldOffset(0)] 
        public double X;
    [System.Runtime.InteropServices.FieldOffset(8)] 
        public double Y;

    /// <summary>
    /// Spec sits at 16, and the overlapping fields begin at 20, directly after it.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(16)] 
        public TGroupSpec  Spec;

    /// <summary>
    /// Scale and Angle share offset 20, so they are the same eight bytes under two names. For
    /// example, setting Angle to 0.5 makes Scale read 0.5, as does ScaleAngle.Scale.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(20)] 
        public double  Scale;
    [System.Runtime.InteropServices.FieldOffset(20)] 
        public double  Angle;
    [System.Runtime.InteropServices.FieldOffset(20)] 
        public TScaleAndAngle  ScaleAngle;
    [System.Runtime.InteropServices.FieldOffset(20)] 
        public TMatrix  Transformation;
  };

	/// <summary>
	/// Sequential layout keeps the order: one pointer, then the three delegates. The marshaller
	/// turns each delegate into a native function pointer, so reordering these fields changes what
	/// each slot holds.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
	internal struct TProgressDataInternal {
    /// <summary>
    /// Private and never assigned in this code, so it stays IntPtr.Zero unless set elsewhere
    /// through reflection or marshalling.
    /// </summary>
    private System.IntPtr pPrivate;
    public StartProgressReportDelegate  StartProgressReport;
    public ProgressReportDelegate       ProgressReport;
    public ReleaseProgressReportDelegate ReleaseProgressReport;
	}

  /// <summary>
  /// Offsets are derived from TFeatureMapInternal's 204-byte size: Usage takes 0–4, FeatureMap
  /// takes 4–208, Lambda starts at 4 + 204 = 208, and Offset at 216. The total size is 224 bytes.
  /// </summary>
  [System.Runtime.InteropServices.StructLayout( System.Runtime.InteropServices.LayoutKind.Explicit )]internal struct TTrainParamsInternal
  {
    [System.Runtime.InteropServices.FieldOffset(  0)]public Int32 Usage;
    /// <summary>
    /// Embedding the struct by value means its explicit layout, reserved fields included, becomes
    /// part of this layout.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(  4)]public TFeatureMapInternal FeatureMap;
    [System.Runtime.InteropServices.FieldOffset(208)]public double Lambda;
    [System.Runtime.InteropServices.FieldOffset(216)]public double Offset;
  };

  /// <summary>
  /// None of these delegates carries an UnmanagedFunctionPointer attribute, so they use the
  /// platform's default calling convention. The bool returned by ProgressReportDelegate is
  /// marshalled as a four-byte BOOL.
  /// </summary>
  internal delegate bool ProgressReportDelegate( System.IntPtr pPrivate , Int32 id );
  internal delegate void ReleaseProgressReportDelegate( System.IntPtr pPrivate , Int32 id );
  /// <summary>
  /// caption arrives as an ANSI string that the marshaller converts for the callback. total and id
  /// are plain Int32 values.
  /// </summary>
  internal delegate void StartProgressReportDelegate( System.IntPtr pPrivate , Int32 id , [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string caption , Int32 total );
}
