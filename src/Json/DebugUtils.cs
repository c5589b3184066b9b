/*
 * Text helpers for JSON output. StringWalker steps through a string and tracks whether each
 * character follows an unescaped backslash. IndentWriter builds lines indented with tabs.
 * JsonUtils serializes dictionaries with MiniJSON and can pass the result through JsonFormatter.
 * ToPrintQuery puts the serialization inside PrintQuery callbacks, so it runs only when the query
 * is turned into text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Vellatix.Json {
	public class StringWalker {
		readonly string _s;

		public StringWalker(string s) {
			_s = s;
			// Starts before the first character, so MoveNext must be called before CurrentChar is
			// read.
			Index = -1;
		}

		public int Index {
			get;
			private set;
		}

		public bool IsEscaped {
			get;
			private set;
		}

		public char CurrentChar {
			get;
			private set;
		}

		public bool MoveNext() {
			// Stops at the last index. For an empty string Length - 1 is -1, which Index already
			// equals, so the first call returns false.
			if (Index == _s.Length - 1) {
				return false;
			}
			// The escape flag comes from the previous character. For a backslash, a backslash and
			// then a quote, the second backslash is escaped and the quote is not.
			if (!IsEscaped) {
				IsEscaped = CurrentChar == '\\';
			} else {
				IsEscaped = false;
			}

			Index += 1;

			CurrentChar = _s[Index];

			return true;
		}
	}

	public class IndentWriter {
		int _indentLevel = 0;
		readonly StringBuilder _result = new StringBuilder();

		public void Indent() {
			_indentLevel++;
		}

		public void UnIndent() {
			// Unindenting at level zero is ignored, so the level never goes below zero.
			if (_indentLevel > 0) {
				_indentLevel--;
			}
		}

		public void WriteLine(string line) {
			_result.AppendLine(CreateIndent() + line);
		}

		string CreateIndent() {
			var sb = new StringBuilder();
			for (var i = 0; i < _indentLevel; i++) {
				sb.Append("\t");
			}
			return sb.ToString();
		}

		public override string ToString() {
			return _result.ToString();
		}
	}

	public static class JsonUtils {
		public static IDictionary<string, object> ToJsonObject(this IJsonCoding coding) {
			var jsonObject = new Hash();
			coding.Encode(jsonObject);
			return jsonObject;
		}

		public static string ToString(this IDictionary<string, object> jsonObject, bool formatted) {
			var result = MiniJSON.Serialize(jsonObject);
			if (formatted) {
				var formatter = new JsonFormatter(result);
				result = formatter.Format();
			}

			return result;
		}

		public static PrintUtils.PrintQuery ToPrintQuery(this IDictionary<string, object> jsonObject, bool formatted) {		
			// The dictionary is serialized only when this query's text is requested.
			var jsonQuery = new PrintUtils.PrintQuery(() => MiniJSON.Serialize(jsonObject));

			if (!formatted) {
				return jsonQuery;
			}

			// The formatted query wraps the raw one and formats the raw text when it is evaluated.
			return new PrintUtils.PrintQuery(() => {
				var rawText = jsonQuery.ToString();
				var formatter = new JsonFormatter(rawText);
				return formatter.Format();
			});
		}
	} 
}
