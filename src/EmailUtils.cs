using System;

namespace Vellatix {
	public static class EmailUtils {
		/// <summary>
		/// A mailto link; the subject goes in as given, so it must be escaped (EscapeUrl) for a link that opens.
		/// </summary>
		public static string FormatEmailUrl(string to, string subject) {
			return "mailto:" + to + "?subject=" + subject;
		}

		/// <summary>
		/// Percent-escapes the text; a blank becomes %20, which mail clients read as a blank (a "+" they would not).
		/// </summary>
		public static string EscapeUrl(string text) {
			return Uri.EscapeDataString(text);
		}
	}
}
