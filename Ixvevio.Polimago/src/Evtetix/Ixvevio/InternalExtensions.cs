/*
 * Reads the feature map's preprocessing code as raw bytes, beginning at PreproCodePart1, and
 * returns them as a string of at most sixteen characters.
 */
using System;
using System.Linq;
using System.Text;

namespace Evtetix.Ixvevio {
	internal static class InternalExtensions {
		public const Int32 PreprocessingMaxLength = 15;
		public const String PreprocessingValidCharacters = "pas+";

		public static unsafe String GetPreprocessing(this TFeatureMapInternal fm) {
			double* pPreprocessingChars = &fm.PreproCodePart1;
			sbyte* pC = (sbyte*)pPreprocessingChars;

			StringBuilder sb = new StringBuilder(PreprocessingMaxLength + 1);
			// The pointer only advances past nonzero bytes, so the first zero byte ends the text
			// and every later pass rereads that zero.
			for (int i = 0 ; i < PreprocessingMaxLength + 1 ; i++)
				if (*pC != 0)
					sb.Append((char)*pC++);

			return sb.ToString();
		}
	}
}
