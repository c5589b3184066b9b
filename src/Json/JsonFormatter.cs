/*
 * Reformats JSON in one pass over its characters. Outside strings, each character decides whether
 * the current line ends and whether the indentation changes. Text inside quotes is copied
 * unchanged.
 */
using System.Text;

namespace Vellatix.Json {
	/// <summary>
	/// Pretty prints compact JSON text: one value per line, nested levels indented by tabs.
	/// </summary>
	public class JsonFormatter {
		readonly StringWalker _walker;
		readonly IndentWriter _writer = new IndentWriter();
		readonly StringBuilder _line = new StringBuilder();
		bool _inString;

		public JsonFormatter(string json) {
			_walker = new StringWalker(json);
		}

		public string Format() {
			while (_walker.MoveNext()) {
				var c = _walker.CurrentChar;
				if (c == '"' && !_walker.IsEscaped) {
					_inString = !_inString;
				}
				// Both quote marks are copied. The opening one is copied after the flag turns on,
				// and the closing one by the c == '"' test after the flag turns off.
				if (_inString || c == '"') {
					_line.Append(c);
					continue;
				}
				switch (c) {
					case '{':
					case '[':
						_line.Append(c);
						WriteLine();
						_writer.Indent();
						break;
					// A closer starts the next line at the outer level, so a comma after it joins
					// that line. {"a":[1]} gives the lines {, "a": [, 1, ] and }. "{}" gives two
					// lines, because the empty line in between is never written.
					case '}':
					case ']':
						WriteLine();
						_writer.UnIndent();
						_line.Append(c);
						break;
					case ',':
						_line.Append(c);
						WriteLine();
						break;
					case ':':
						_line.Append(": ");
						break;
					default:
						if (!char.IsWhiteSpace(c)) {
							_line.Append(c);
						}
						break;
				}
			}
			WriteLine();
			return _writer.ToString();
		}

		void WriteLine() {
			if (_line.Length > 0) {
				_writer.WriteLine(_line.ToString());
				_line.Length = 0;
			}
		}
	}
}
