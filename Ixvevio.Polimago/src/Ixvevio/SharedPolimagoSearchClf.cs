/*
 * Wraps a native search classifier handle. The constructor caches its search training parameters
 * in _trainSearchParams and its general parameters in _trainParams. GridSearch and InspectD hand
 * the native code an unmanaged buffer from AllocHGlobal. They copy each filled record into a
 * managed TSearchResult array and then free the buffer. The remaining methods pass the handle and
 * their arguments straight to PolimagoLib. SearchResultToImage wraps the image pointer created by
 * the native code as either an IMG or a SharedImg.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixvevio {
	public sealed class SharedPolimagoSearchClf : SharedPolimagoClfBase {
		/// <summary>
		/// Set only in the constructor; GetTrainingParams queries the native library again rather
		/// than reading this field.
		/// </summary>
		private Polimago.TTrainSearchParams _trainSearchParams;

		internal SharedPolimagoSearchClf(IntPtr handle)
			: this(handle, false) { }

		internal SharedPolimagoSearchClf(IntPtr handle, bool share)
			: base(handle, share) {
			Evtetix.Ixvevio.TTrainParamsInternal trainParamsInternal;
			Evtetix.Ixvevio.PolimagoLib.PMGetSearchClfTrainParams(handle, out trainParamsInternal, out this._trainSearchParams);
			this._trainParams = new Polimago.TTrainParams(trainParamsInternal);
		}

		/// <summary>
		/// The return value is the number of filled slots, and a value below 1 leaves results null.
		/// For example, with maxResults 10 and a return of 3, only the first three slots are
		/// copied.
		/// </summary>
		public int GridSearch(Image.IMG img, Int32 left, Int32 top, Int32 right, Int32 bottom, double step, double threshold, double locality, Int32 maxResults, out Polimago.TSearchResult[] results, out Int32 numCalls) {
			int sizeOfTSearchResult = Marshal.SizeOf(typeof(Polimago.TSearchResult));
			IntPtr ptr = Marshal.AllocHGlobal(sizeOfTSearchResult * maxResults);
			int iReturn = Evtetix.Ixvevio.PolimagoLib.PMGridSearch(this.Handle,
				(IntPtr)img, left, top, right, bottom, step, threshold, locality,
				maxResults, ptr, out numCalls);

			if (iReturn < 1)
				results = null;
			else {
				results = new Polimago.TSearchResult[iReturn];
				for (int i = 0 ; i < iReturn ; i++) {
					// Record i sits at byte offset i times the marshalled struct size from the
					// start of the buffer.
					IntPtr currentPtr = (IntPtr)((long)ptr + i * sizeOfTSearchResult);
					results[i] = ((Polimago.TSearchResult)Marshal.PtrToStructure(currentPtr, typeof(Polimago.TSearchResult)));
				}
			}

			// PtrToStructure has already copied each record into a managed struct, so freeing the
			// buffer leaves results intact.
			Marshal.FreeHGlobal(ptr);
			return iReturn; // Number of returned slots
		}

		public unsafe void InterpretSpecification(Polimago.TGeometrySpec g, out double[] transformation) {
			// The native call writes 16 doubles into this pinned array, which is handed out after
			// the fixed block releases it.
			double[] result = new double[16];
			fixed (double* pTransformation = result) {
				Evtetix.Ixvevio.TGeometrySpecInternal spec; spec = new Evtetix.Ixvevio.TGeometrySpecInternal();
				spec.Spec = g.Spec;
				spec.X = g.X;
				spec.Y = g.Y;
				spec.Transformation = g.Transformation;
				Evtetix.Ixvevio.PolimagoLib.PMInterpretSpecification(this.Handle, ref g, (IntPtr)pTransformation);
			}
			transformation = result;
		}

		public bool Inspect(Image.IMG img, ref Polimago.TSearchResult searchResult, out int searchDepth) {
			return Evtetix.Ixvevio.PolimagoLib.PMInspect(this.Handle, (IntPtr)img, ref searchResult, out searchDepth);
		}

		public bool InspectD(Image.IMG img, ref Polimago.TSearchResult searchResult, out int searchDepth, out Polimago.TSearchResult[] diagnostics) {
			int sizeOfTSearchResult = Marshal.SizeOf(typeof(Polimago.TSearchResult));
			// There is room for eleven records, and the native call reports through searchDepth
			// how many it filled.
			IntPtr ptr = Marshal.AllocHGlobal(sizeOfTSearchResult * 11);
			bool b = Evtetix.Ixvevio.PolimagoLib.PMInspectD(this.Handle, (IntPtr)img, ref searchResult, out searchDepth, ptr);

			// Diagnostics stay null whenever searchDepth is 0 or less, whatever the native call
			// returned.
			diagnostics = null;
			if (searchDepth > 0) {
				diagnostics = new Polimago.TSearchResult[searchDepth];
				for (int i = 0 ; i < searchDepth ; i++) {
					IntPtr currentPtr = (IntPtr)((long)ptr + i * sizeOfTSearchResult);
					diagnostics[i] = ((Polimago.TSearchResult)Marshal.PtrToStructure(currentPtr, typeof(Polimago.TSearchResult)));
				}
			}

			Marshal.FreeHGlobal(ptr);
			return b;
		}

		/// <summary>
		/// Reads both parameter sets from the native handle at call time.
		/// </summary>
		public void GetTrainingParams(out Polimago.TTrainParams trainParams, out Polimago.TTrainSearchParams trainSearchParams) {
			Evtetix.Ixvevio.TTrainParamsInternal trainParamsInternal;
			Evtetix.Ixvevio.PolimagoLib.PMGetSearchClfTrainParams(this.Handle, out trainParamsInternal, out trainSearchParams);
			trainParams = new Polimago.TTrainParams(trainParamsInternal);
		}

		public Boolean Save(String fileName) {
			return Evtetix.Ixvevio.PolimagoLib.PMSaveSearchClf(fileName, this.Handle);
		}

		public void GetXY(Polimago.TSearchResult result, out double x, out double y) {
			Evtetix.Ixvevio.PolimagoLib.PMGetXY(this.Handle, result, out x, out y);
		}

		public void GetScaleAngle(Polimago.TSearchResult result, out double scale, out double angle) {
			Evtetix.Ixvevio.PolimagoLib.PMGetScaleAngle(this.Handle, result, out scale, out angle);
		}

		public void GetMatrix(Polimago.TSearchResult result, out Image.TMatrix m) {
			Evtetix.Ixvevio.PolimagoLib.PMGetMatrix(this.Handle, result, out m);
		}

		public Boolean SearchResultToImage(Image.IMG src, Polimago.TTransformation t, out Image.IMG dst) {
			IntPtr ptr = IntPtr.Zero;
			Boolean b = Evtetix.Ixvevio.PolimagoLib.PMSearchResultToImage(this.Handle, (IntPtr)src, t, out ptr);

			// dst starts as an IMG built from a zero pointer and is replaced only when the native
			// call supplies an image. The Boolean result is returned separately from that check.
			dst = (Image.IMG)IntPtr.Zero;
			if (ptr != IntPtr.Zero)
				dst = new Image.IMG(ptr);

			return b;
		}

		public Boolean SearchResultToImage(Image.IMG src, Polimago.TTransformation t, out SharedImg dst) {
			IntPtr ptr = IntPtr.Zero;
			Boolean b = Evtetix.Ixvevio.PolimagoLib.PMSearchResultToImage(this.Handle, (IntPtr)src, t, out ptr);

			// dst is null unless the native call supplies a pointer, which is wrapped with share
			// set to false.
			dst = null;
			if (ptr != IntPtr.Zero)
				dst = new SharedImg(ptr, false);

			return b;
		}
	}
}
