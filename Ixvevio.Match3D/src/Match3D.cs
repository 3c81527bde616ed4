using System;
using System.Runtime.InteropServices;

namespace Ixvevio
{
    public static class Match3D
    {

		#region MatchParameters

		/// <summary>
		/// Sequential layout with 4-byte packing must match the native parameter struct; reordering
		/// or adding fields breaks the call passed by ref.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct MatchParameters
        {
			public static readonly MatchParameters Default;

			/// <summary>
			/// A struct cannot have field initializers, so defaults are set once here; a plain new
			/// MatchParameters() has all fields zero, not these values.
			/// </summary>
			static MatchParameters()
			{
				Default.MaxIterations = 20;
				Default.DeltaRmsThreshold = 1E-6;
				Default.MaxStdDevDistance = 1.0;
			}

			public int MaxIterations;
			public double DeltaRmsThreshold;
			public double MaxStdDevDistance;
        }

		#endregion
		#region API Functions

		/// <summary>
		/// En funktion som används för att matcha punktmoln (model och scene).
		/// Parametrar kan ges som hjälper med matchning av punktmolnen.
		/// Utfört resultat ges som fel och transformationsmatrisen.
		/// </summary>
		/// <param name="pointCloudModel">COMPOSITE med punktmolnet model (+ UV-data).</param>
		/// <param name="maxModelPoints">Maximalt antal punkter i modellen som matchningen använder sig av.</param>
		/// <param name="pointCloudScene">COMPOSITE med punktmolnet scene (+ UV-data).</param>
		/// <param name="maxScenePoints">Maximalt antal punkter i scenen som matchningen använder sig av.</param>
		/// <param name="parameters">
		/// Struktur av typen MatchParameters.
		/// Fält:
		/// MaxIterations - Ett maximalt antal iterationer som algoritmen kommer att göra.
		/// DeltaRmsThreshold - Tröskelvärde för ändringen av felet mellan iterationer.
		/// MaxStdDevDistance - Avståndsmått i antal standardavvikelser.
		/// </param>
		/// <param name="finalRmsDistance">Utparameter med felet av matchningen efter att algoritmen har kört.</param>
		/// <param name="numIterationsNeeded">Utparameter med antalet iterationer som algoritmen gjorde.</param>
		/// <param name="transformation">Utparameter med transformationen som algoritmen kom fram till.</param>
		/// <returns>Statuskod från biblioteket; negativ vid fel.</returns>
		public static int MatchDownsampledPointClouds(
			Core.COMPOSITE pointCloudModel, // COMPOSITE
			long maxModelPoints,
			Core.COMPOSITE pointCloudScene, // COMPOSITE
			long maxScenePoints,
			MatchParameters parameters,
			out double finalRmsDistance,
			out int numIterationsNeeded,
			out Core3D.Transformation transformation
			)
		{
			// Receives the native layout before it is converted into the managed 3x3 form.
			Core3D.Transformation nativeTransformation;

			// The composites are passed as raw handles, so they must stay alive until the native
			// call returns.
			int ret = iCVMatch3D.CVMatch3DLib.MatchDownsampledPointClouds((IntPtr)pointCloudModel,
				maxModelPoints,
				(IntPtr)pointCloudScene,
				maxScenePoints,
				ref parameters,
				out finalRmsDistance,
				out numIterationsNeeded,
				out nativeTransformation);

			// A new managed transformation is built so the caller always receives a
			// two-dimensional 3x3 matrix rather than the flat layout the interop struct uses.
			transformation = new Core3D.Transformation();
			transformation.Translation = nativeTransformation.Translation;
			transformation.Matrix = new double[3, 3];

			// The rotation is copied only on success; on failure the caller gets the native
			// translation and an all-zero 3x3 matrix, so check the return code before using the
			// result.
			if (ret >= 0)
			{
				// The native call fills the flat 3x3 rotation row by row, so element (r, c) sits
				// at index r * 3 + c; for example row 1, column 2 is index 5.
				double[] flatMatrix = (double[])(object)nativeTransformation.Matrix;

				for (int r = 0; r < 3; ++r)
				{
					for (int c = 0; c < 3; ++c)
					{
						transformation.Matrix[r, c] = flatMatrix[r * 3 + c];
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// En funktion som används för att beräkna felet av två punktmoln (model och scene).
		/// </summary>
		/// <param name="pointCloudModel">COMPOSITE med punktmolnet model (+ UV-data).</param>
		/// <param name="pointCloudScene">COMPOSITE med punktmolnet scene (+ UV-data).</param>
		/// <param name="rmsDistance">Utparameter som ges av funktionen och som motsvaras av felet mellan punktmolnen model och scene.</param>
		/// <returns>Statuskod från biblioteket; negativ vid fel.</returns>
		public static int RmsDistanceOfPointClouds(
			Core.COMPOSITE pointCloudModel, // COMPOSITE
			Core.COMPOSITE pointCloudScene, // COMPOSITE
			out double rmsDistance)
		{
			return iCVMatch3D.CVMatch3DLib.RmsDistanceOfPointClouds((IntPtr)pointCloudModel,
				(IntPtr)pointCloudScene,
				out rmsDistance);
		}
        #endregion
	}

}

namespace iCVMatch3D
{
	using System;
	using System.Runtime.InteropServices;

	static class CVMatch3DLib
    {
        #region String Constants
        /// <summary>
        /// Native library name resolved at load time; both entry points come from this one module.
        /// </summary>
        public const string CVMATCH3DLIB = "CVMatch3D";
        #endregion

        #region API Functions

        [DllImport(CVMATCH3DLIB, EntryPoint = "CVM3DMatchDownsampledPointClouds")]
        public static extern int MatchDownsampledPointClouds(
			IntPtr pointCloudModel, // COMPOSITE
			long maxModelPoints,
			IntPtr pointCloudScene, // COMPOSITE
			long maxScenePoints,
			ref Ixvevio.Match3D.MatchParameters parameters,
			out double finalRmsDistance,
			out int numIterationsNeeded,
			out Ixvevio.Core3D.Transformation transformation
			);

		[DllImport(CVMATCH3DLIB, EntryPoint = "CVM3DRmsDistanceOfPointClouds")]
		public static extern int RmsDistanceOfPointClouds(
			IntPtr pointCloudModel, // COMPOSITE
			IntPtr pointCloudScene, // COMPOSITE
			out double rmsDistance);


		#endregion

	}
}
