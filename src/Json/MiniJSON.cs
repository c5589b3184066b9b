/*
 * Converts between JSON text and plain objects by hand. Serialize walks a value recursively into
 * one StringBuilder. Deserialize runs a recursive-descent Parser over the text, using a single
 * read position _i. Each Parse method starts on the character that Next found and leaves _i just
 * past the value it read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Vellatix.Json {
	/// <summary>
	/// JSON text to and from plain values: objects are Hash, arrays List&lt;object&gt;, integers long,
	/// other numbers double. Invalid text decodes to null.
	/// </summary>
	public static class MiniJSON {
		public static object jsonDecode(string json) {
			return Deserialize(json);
		}

		public static string jsonEncode(object json) {
			return Serialize(json);
		}

		public static object Deserialize(string json) {
			if (json == null) {
				return null;
			}
			// Any exception, whether bad format or reading past the end, turns into null, so the
			// text null and invalid text give the same result.
			try {
				return new Parser(json).ParseValue();
			} catch (Exception) {
				return null;
			}
		}

		/// <summary>
		/// Any IDictionary becomes an object and any other IEnumerable an array. Enums are written by
		/// name, numbers in invariant culture, other values as their ToString text.
		/// </summary>
		public static string Serialize(object obj) {
			var sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object value) {
			var first = true;
			// Case order matters. A string is an IEnumerable of chars and an IDictionary is an
			// IEnumerable, so both are tested before the list case. Enum and char come before the
			// number case so that they are quoted.
			switch (value) {
				case null:
					sb.Append("null");
					break;
				case string s:
					WriteString(sb, s);
					break;
				case bool b:
					sb.Append(b ? "true" : "false");
					break;
				case IDictionary dictionary:
					sb.Append('{');
					foreach (DictionaryEntry e in dictionary) {
						if (!first) {
							sb.Append(',');
						}
						first = false;
						// Keys go through ToString, so the key 1 is written as "1".
						WriteString(sb, e.Key.ToString());
						sb.Append(':');
						Write(sb, e.Value);
					}
					sb.Append('}');
					break;
				case IEnumerable list:
					sb.Append('[');
					foreach (var item in list) {
						if (!first) {
							sb.Append(',');
						}
						first = false;
						Write(sb, item);
					}
					sb.Append(']');
					break;
				case Enum _:
				case char _:
					WriteString(sb, value.ToString());
					break;
				// Only primitives and decimal take this case; other IFormattable values such as
				// DateTime fall to default and are quoted. Invariant culture writes 1.5, never
				// 1,5.
				case IFormattable number when value.GetType().IsPrimitive || value is decimal:
					sb.Append(number.ToString(null, CultureInfo.InvariantCulture));
					break;
				default:
					WriteString(sb, value.ToString());
					break;
			}
		}

		static void WriteString(StringBuilder sb, string s) {
			sb.Append('"');
			foreach (var c in s) {
				switch (c) {
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ') {
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						} else {
							sb.Append(c);
						}
						break;
				}
			}
			sb.Append('"');
		}

		sealed class Parser {
			readonly string _s;
			int _i;

			public Parser(string s) {
				_s = s;
			}

			/// <summary>
			/// Skips whitespace but does not consume the character it returns; '\0' stands for the
			/// end of text.
			/// </summary>
			char Next() {
				while (_i < _s.Length && char.IsWhiteSpace(_s[_i])) {
					_i++;
				}
				return _i < _s.Length ? _s[_i] : '\0';
			}

			bool Eat(char c) {
				if (Next() != c) {
					return false;
				}
				_i++;
				return true;
			}

			void Expect(char c) {
				if (!Eat(c)) {
					throw new FormatException("'" + c + "' expected at " + _i);
				}
			}

			/// <summary>
			/// Any character not listed here, including the '\0' end marker, goes to ParseNumber,
			/// which throws on text that is not numeric.
			/// </summary>
			public object ParseValue() {
				switch (Next()) {
					case '{': return ParseObject();
					case '[': return ParseArray();
					case '"': return ParseString();
					case 't': return ParseWord("true", true);
					case 'f': return ParseWord("false", false);
					case 'n': return ParseWord("null", null);
					default: return ParseNumber();
				}
			}

			Hash ParseObject() {
				var hash = new Hash();
				// Steps past the '{' that Next stopped on.
				_i++;
				if (Eat('}')) {
					return hash;
				}
				do {
					if (Next() != '"') {
						throw new FormatException("Key expected at " + _i);
					}
					var key = ParseString();
					Expect(':');
					// When a key repeats, the later value replaces the earlier one.
					hash[key] = ParseValue();
				} while (Eat(','));
				Expect('}');
				return hash;
			}

			List<object> ParseArray() {
				var list = new List<object>();
				_i++;
				if (Eat(']')) {
					return list;
				}
				do {
					list.Add(ParseValue());
				} while (Eat(','));
				Expect(']');
				return list;
			}

			string ParseString() {
				var sb = new StringBuilder();
				_i++;
				while (true) {
					// A missing closing quote runs past the end of the text and throws, so
					// Deserialize returns null.
					var c = _s[_i++];
					if (c == '"') {
						return sb.ToString();
					}
					if (c == '\\') {
						c = _s[_i++];
						// Escapes not listed keep the escaped character as it is, so \" gives a
						// quote, \\ a backslash and \/ a slash.
						switch (c) {
							case 'b': c = '\b'; break;
							case 'f': c = '\f'; break;
							case 'n': c = '\n'; break;
							case 'r': c = '\r'; break;
							case 't': c = '\t'; break;
							case 'u':
								c = (char)Convert.ToInt32(_s.Substring(_i, 4), 16);
								_i += 4;
								break;
						}
					}
					sb.Append(c);
				}
			}

			object ParseWord(string word, object value) {
				// If less text remains than the word needs, the ordinal compare is unequal and the
				// parser throws.
				if (string.CompareOrdinal(_s, _i, word, 0, word.Length) != 0) {
					throw new FormatException("'" + word + "' expected at " + _i);
				}
				_i += word.Length;
				return value;
			}

			object ParseNumber() {
				var start = _i;
				// Collects every character from this set without checking grammar; for example 1-2
				// is collected whole and then fails to parse.
				while (_i < _s.Length && "0123456789+-.eE".IndexOf(_s[_i]) >= 0) {
					_i++;
				}
				var text = _s.Substring(start, _i - start);
				long integer;
				// An integer with no . e or E that fits in a long stays a long: 42 gives 42L. 1e3
				// gives the double 1000, and a 20-digit integer overflows long and becomes a
				// double.
				if (text.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out integer)) {
					return integer;
				}
				return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
			}
		}
	}
}
