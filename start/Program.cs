// The host's part of the game: creates the scene root, runs the frame loop and reads the player's taps
// as typed commands (see README.md).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Vellatix;

/// <summary>
/// Commands are read on a background thread but run on the thread that runs frames, between frames,
/// so every engine call stays on one thread.
/// </summary>
public static class Program {
	public static int Main(string[] args) {
		var commands = new BlockingCollection<string>();
		// IsBackground lets the process end while this thread is still blocked in ReadLine.
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) {
				commands.Add(line);
			}
			// Completing the collection at end of input lets the loop stop once the queue is
			// drained instead of running frames forever.
			commands.CompleteAdding();
		}) { IsBackground = true }.Start();

		CreateScene();
		while (true) {
			EngineHost.RunFrame();
			string command;
			// Waits up to 33 ms (1000 / 30 in integer division) for a command, which keeps an idle
			// loop near 30 frames a second; a command that arrives sooner runs at once.
			if (commands.TryTake(out command, 1000 / 30)) {
				if (!Execute(command)) {
					break;
				}
			} else if (commands.IsCompleted) {
				break;
			}
		}
		EngineHost.Quit();
		return 0;
	}

	/// <summary>The scene of the game: one object holding AppModules, which creates the modules from the DB.</summary>
	public static GameObject CreateScene() {
		var root = new GameObject("AppModules");
		// The object is inactive while AppModules is added so that initLog is already set when, in
		// Unity, the component's Awake and OnEnable run on activation.
		root.SetActive(false);
		root.AddComponent<AppModules>().initLog = true;
		root.SetActive(true);
		return root;
	}

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Execute(string command) {
		var words = Split(command);
		// A blank line, or one of only blanks, gives no words and is skipped without ending the
		// loop.
		if (words.Count == 0) {
			return true;
		}
		try {
			switch (words[0]) {
				case "quit":
					return false;
				case "wait":
					// Frames keep their real pace, so replies from the game server come in meanwhile.
					for (var frames = (int)(float.Parse(words[1], CultureInfo.InvariantCulture) * 30); frames > 0; --frames) {
						EngineHost.RunFrame();
						Thread.Sleep(1000 / 30);
					}
					break;
				// The guard takes the one-argument form; any other "touch" falls to the next case,
				// which reads x, y and seconds.
				case "touch" when words.Count == 2:
					// A tap on the debug window's button or toggle with that text.
					GUI.Press(words[1]);
					EngineHost.RunFrame();
					break;
				case "touch":
					// The pointer is held down at x, y (pixels from the bottom-left corner of the screen) meanwhile.
					Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
					Input.pointerDown = true;
					// The hold lasts as long as a wait: "touch 100 200 0.5" keeps the pointer down
					// for 15 frames, then releases it.
					Execute("wait " + words[3]);
					Input.pointerDown = false;
					break;
				case "screen":
					Console.Write(Screen());
					break;
				case "call":
					Call(words[1], words[2], words.Skip(3).ToArray());
					break;
				case "type":
					Type(words[1], words[2], string.Join(" ", words.Skip(3)));
					break;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
		} catch (Exception e) {
			// Failures from parsing, lookups or the invoked method are printed and the loop goes
			// on; reflection wraps a method's own exception in TargetInvocationException, so its
			// inner message is shown.
			Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
		return true;
	}

	/// <summary>What the player sees: each layer's open forms, top first, with the values their shown views expose to binding.</summary>
	public static string Screen() {
		var text = new StringBuilder();
		foreach (var layer in EngineHost.roots.SelectMany(r => r.GetComponentsInChildren<GUIBaseLayer>())) {
			text.AppendLine(layer.name + ":");
			// Only forms that are direct children of the layer and are shown or showing are
			// listed; forms nested inside other forms are not listed as forms.
			var forms = layer.GetComponentsInChildren<GUIForm>().Where(f => f.formInfo != null && f.transform.parent == layer.transform && (f.showed || f.showing));
			// Highest sibling index first, since in uGUI later siblings draw on top.
			foreach (var form in forms.OrderByDescending(f => f.transform.GetSiblingIndex())) {
				text.AppendLine("  " + form.formInfo.name);
				foreach (var view in form.GetComponentsInChildren<GUIView>().Where(v => v.showed)) {
					// Listed are readable, non-indexed public properties declared in the GUIView
					// assembly, except those of the named base classes, so only a view's own
					// values appear.
					var values = view.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
						.Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.Name != "sourceEnabled" && p.DeclaringType.Assembly == typeof(GUIView).Assembly
							&& p.DeclaringType != typeof(GUIView) && p.DeclaringType != typeof(GUIGroupViews) && p.DeclaringType != typeof(GUIBehaviour)
							&& p.DeclaringType != typeof(Vellatix.Binding.DataSource))
						.Select(p => p.Name + "=" + Print(Value(p, view)));
					text.AppendLine("    " + view.GetType().Name + " " + string.Join(", ", values));
				}
			}
		}
		// Then the debug windows drawn in the last frame.
		foreach (var window in GUI.shown) {
			text.AppendLine("IMGUI " + window);
		}
		return text.ToString();
	}

	private static object Value(PropertyInfo property, object target) {
		try {
			return property.GetValue(target);
		} catch (TargetInvocationException e) {
			// A getter that throws prints as its exception's type name in parentheses, and the
			// rest of the screen is still written.
			return "(" + e.InnerException.GetType().Name + ")";
		}
	}

	/// <summary>
	/// Recursive: a Character with two parts prints as "name [a, b]", each part through its info's
	/// DB name. Strings are excluded from the enumerable case so they print whole rather than char
	/// by char.
	/// </summary>
	private static string Print(object value) {
		if (value is Vellatix.Duels.Character) {
			var character = (Vellatix.Duels.Character)value;
			return character.name + " " + Print(character.parts);
		}
		if (value is Vellatix.Duels.CharacterPart) {
			return Print(((Vellatix.Duels.CharacterPart)value).info);
		}
		if (value is Vellatix.Duels.ProfileActionBase) {
			return Print(((Vellatix.Duels.ProfileActionBase)value).info);
		}
		if (value is Vellatix.Duels.Mastery) {
			return ((Vellatix.Duels.Mastery)value).info.name + " " + ((Vellatix.Duels.Mastery)value).points;
		}
		if (value is IDBItem) {
			return ((IDBItem)value).name;
		}
		if (value is System.Collections.IEnumerable && !(value is string)) {
			return "[" + string.Join(", ", ((System.Collections.IEnumerable)value).Cast<object>().Select(Print)) + "]";
		}
		if (value is UnityEngine.Object) {
			// The cast makes Unity's == apply, under which a destroyed object equals null.
			return (UnityEngine.Object)value == null ? "null" : ((UnityEngine.Object)value).name;
		}
		return value == null ? "null" : value.ToString();
	}

	/// <summary>The n-th active component whose type has this name: "Name" or "Name#n".</summary>
	private static Component Find(string name) {
		// The index is zero-based: "Button" means "Button#0", and "Button#2" is the third match.
		// ElementAtOrDefault gives null past the end, which is reported.
		var index = 0;
		var hash = name.IndexOf('#');
		if (hash >= 0) {
			index = int.Parse(name.Substring(hash + 1));
			name = name.Substring(0, hash);
		}
		var found = EngineHost.roots.SelectMany(r => r.GetComponentsInChildren<Component>())
			.Where(c => c.GetType().Name == name).ElementAtOrDefault(index);
		if (found == null) {
			throw new ArgumentException("no active " + name + (index > 0 ? " #" + index : ""));
		}
		return found;
	}

	/// <summary>Calls the public method a button or toggle is wired to.</summary>
	private static void Call(string componentName, string methodName, string[] args) {
		var component = Find(componentName);
		// Overloads are kept by count: the required parameters (neither optional nor params) must
		// not outnumber the args, and every arg needs a parameter unless a params array takes the
		// rest. M(int a, int b = 0) passes with one or two args.
		var methods = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.Where(m => m.Name == methodName)
			.Where(m => m.GetParameters().Count(p => !p.IsOptional && !p.IsDefined(typeof(ParamArrayAttribute))) <= args.Length
				&& (m.GetParameters().Length >= args.Length || m.GetParameters().Any(p => p.IsDefined(typeof(ParamArrayAttribute)))));
		MethodInfo method = null;
		object[] values = null;
		// The first overload whose parameters the args convert to.
		foreach (var m in methods) {
			try {
				values = Arguments(m.GetParameters(), args);
				method = m;
				break;
			} catch (Exception e) when (e is InvalidCastException || e is FormatException || e is ArgumentException || e is OverflowException) {
			}
		}
		if (method == null) {
			throw new ArgumentException(componentName + " has no method " + methodName + " taking " + string.Join(" ", args));
		}
		var result = method.Invoke(component, values);
		if (method.ReturnType != typeof(void)) {
			Console.WriteLine(result == null ? "null" : result.ToString());
		}
	}

	private static object[] Arguments(ParameterInfo[] parameters, string[] args) {
		var values = new object[parameters.Length];
		for (var i = 0; i < parameters.Length; ++i) {
			var p = parameters[i];
			// A params parameter takes all remaining args, each converted to its element type, and
			// is an empty array when none remain.
			if (p.IsDefined(typeof(ParamArrayAttribute))) {
				var rest = args.Skip(i).ToArray();
				var array = Array.CreateInstance(p.ParameterType.GetElementType(), rest.Length);
				for (var j = 0; j < rest.Length; ++j) {
					array.SetValue(Convert(rest[j], p.ParameterType.GetElementType()), j);
				}
				values[i] = array;
			} else {
				// An optional parameter left without an arg gets its declared default.
				values[i] = i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue;
			}
		}
		return values;
	}

	/// <summary>Types into the InputField held by a field of the component.</summary>
	private static void Type(string componentName, string fieldName, string text) {
		var component = Find(componentName);
		var field = component.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
		var input = field.GetValue(component);
		// The value is set through a property named "text" by reflection, so the field's object
		// needs only a settable text property.
		input.GetType().GetProperty("text").SetValue(input, text);
	}

	private static object Convert(string value, System.Type type) {
		// The word "null" passes null. DB items are looked up by the word, enums are matched
		// ignoring case, object parameters get the raw string, and other types use ChangeType with
		// the invariant culture, so "1.5" becomes 1.5f for a float.
		if (value == "null") {
			return null;
		}
		if (typeof(IDBItem).IsAssignableFrom(type)) {
			var item = DB.GetItem(value);
			if (item == null) {
				throw new ArgumentException("no DB item " + value);
			}
			return item;
		}
		if (type.IsEnum) {
			return Enum.Parse(type, value, true);
		}
		if (type == typeof(object)) {
			return value;
		}
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	/// <summary>Words split on blanks; double quotes keep blanks inside a word.</summary>
	private static List<string> Split(string line) {
		var words = new List<string>();
		var word = new StringBuilder();
		var quoted = false;
		// any lets "" stand as an empty word: type Form field "" gives four words, the last empty,
		// while runs of blanks give none.
		var any = false;
		foreach (var c in line) {
			// Quote marks are dropped and only switch quoting, so a"b c"d is one word, ab cd.
			if (c == '"') {
				quoted = !quoted;
				any = true;
			} else if (char.IsWhiteSpace(c) && !quoted) {
				if (any) {
					words.Add(word.ToString());
				}
				word.Clear();
				any = false;
			} else {
				word.Append(c);
				any = true;
			}
		}
		if (any) {
			words.Add(word.ToString());
		}
		return words;
	}
}
