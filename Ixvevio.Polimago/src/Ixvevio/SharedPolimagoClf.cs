/*
 * Wraps a native classifier handle and forwards each call to PolimagoLib along with that handle.
 * The constructor reads the training parameters once and converts them into the managed
 * _trainParams. Classify and PredictVector size a managed buffer from NumClasses or
 * OutputDimension, pin it, and let the native code fill it. If the native call fails, the label
 * and array out-parameters are set to null. Labels pass through a StringBuilder whose capacity is
 * MAXLABELLENGTH.
 */
using System;
using System.Text;

namespace Ixvevio {
	public sealed class SharedPolimagoClf : SharedPolimagoClfBase {
		internal SharedPolimagoClf(IntPtr handle)
			: this(handle, false)
		{ }

		internal SharedPolimagoClf(IntPtr handle, bool share)
			: base(handle, share) {
			Evtetix.Ixvevio.TTrainParamsInternal trainParamsInternal;
			Evtetix.Ixvevio.PolimagoLib.PMGetClfTrainParams(handle, out trainParamsInternal);
			this._trainParams = new Polimago.TTrainParams(trainParamsInternal);
		}

		/// <summary>
		/// Neither property is cached, so each Classify or PredictVector call queries the native
		/// library again.
		/// </summary>
		public int NumClasses { get { return Evtetix.Ixvevio.PolimagoLib.PMGetNumClasses(this.Handle); } }
		public int OutputDimension { get { return Evtetix.Ixvevio.PolimagoLib.PMGetOutputDimension(this.Handle); } }

		/// <summary>
		/// On failure, classLabel and confidences are null, but confidence still holds whatever the
		/// native call wrote.
		/// </summary>
		public unsafe bool Classify(Image.IMG img, int x, int y, out string classLabel, out double confidence, out double[] confidences) {
			StringBuilder sb = new StringBuilder(Polimago.MAXLABELLENGTH);
			// At least one element, so &confidenceArray[0] stays valid for fixed even when NumClasses
			// is 0 or negative.
			double[] confidenceArray = new double[(this.NumClasses > 0) ? this.NumClasses : 1];

			fixed (double* pConfidences = &confidenceArray[0]) {
				// The size passed to the native call matches the StringBuilder capacity, so the
				// label buffer has a known limit.
				bool b = Evtetix.Ixvevio.PolimagoLib.PMClassify(this.Handle, (IntPtr)img, x, y, sb, (UIntPtr)Polimago.MAXLABELLENGTH, out confidence, (IntPtr)pConfidences);
				if (b) {
					classLabel = sb.ToString();
					confidences = confidenceArray;
				} else {
					classLabel = null;
					confidences = null;
				}

				return b;
			}
		}

		/// <summary>
		/// Passing IntPtr.Zero as the confidence pointer requests only the best label and its
		/// confidence, with no per-class array.
		/// </summary>
		public bool Classify(Image.IMG img, int x, int y, out string classLabel, out double confidence) {
			StringBuilder sb = new StringBuilder(Polimago.MAXLABELLENGTH);
			Boolean b = Evtetix.Ixvevio.PolimagoLib.PMClassify(this.Handle, (IntPtr)img, x, y, sb, (UIntPtr)Polimago.MAXLABELLENGTH, out confidence, IntPtr.Zero);

			if (b) classLabel = sb.ToString(); else classLabel = null;
			return b;
		}

		public unsafe bool PredictVector(Image.IMG img, int x, int y, out double[] resultVector) {
			// The same minimum of one applies here: an OutputDimension of 0 still gives a
			// one-element array that fixed can pin.
			double[] ret = new double[(this.OutputDimension > 0) ? this.OutputDimension : 1];

			fixed (double* pRet = &ret[0]) {
				bool b = Evtetix.Ixvevio.PolimagoLib.PMPredictVector(this.Handle, (IntPtr)img, x, y, (IntPtr)pRet);
				if (b) resultVector = ret; else resultVector = null;

				return b;
			}
		}

		public bool Save(String fileName) {
			return Evtetix.Ixvevio.PolimagoLib.PMSaveClf(fileName, this.Handle);
		}

		/// <summary>
		/// Returns whatever text the native call left in the builder.
		/// </summary>
		public String GetClassLabel(int classIndex) {
			StringBuilder sb = new StringBuilder(Polimago.MAXLABELLENGTH);
			Evtetix.Ixvevio.PolimagoLib.PMGetClfClassLabel(this.Handle, classIndex, sb);
			return sb.ToString();
		}
	}
}
