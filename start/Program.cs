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

public static class Program {
	public static int Main(string[] args) {
		var commands = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) {
				commands.Add(line);
			}
			commands.CompleteAdding();
		}) { IsBackground = true }.Start();

		CreateScene();
		while (true) {
			EngineHost.RunFrame();
			string command;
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
		root.SetActive(false);
		root.AddComponent<AppModules>().initLog = true;
		root.SetActive(true);
		return root;
	}

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Execute(string command) {
		var words = Split(command);
		if (words.Count == 0) {
			return true;
		}
		try {
			switch (words[0]) {
				case "quit":
					return false;
				case "wait":
					EngineHost.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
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
			Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
		return true;
	}

	/// <summary>What the player sees: the scene tree, active objects only, with their components.</summary>
	public static string Screen() {
		var text = new StringBuilder();
		foreach (var root in EngineHost.roots) {
			PrintTree(root.transform, 0, text);
		}
		return text.ToString();
	}

	private static void PrintTree(Transform t, int depth, StringBuilder text) {
		if (!t.gameObject.activeSelf) {
			return;
		}
		var components = t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
		text.Append(' ', depth * 2).Append(t.name);
		if (components.Any()) {
			text.Append(" [").Append(string.Join(", ", components)).Append(']');
		}
		text.AppendLine();
		foreach (Transform child in t) {
			PrintTree(child, depth + 1, text);
		}
	}

	/// <summary>The n-th active component whose type has this name: "Name" or "Name#n".</summary>
	private static Component Find(string name) {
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
		var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.Where(m => m.Name == methodName)
			.FirstOrDefault(m => m.GetParameters().Count(p => !p.IsOptional && !p.IsDefined(typeof(ParamArrayAttribute))) <= args.Length
				&& (m.GetParameters().Length >= args.Length || m.GetParameters().Any(p => p.IsDefined(typeof(ParamArrayAttribute)))));
		if (method == null) {
			throw new ArgumentException(componentName + " has no method " + methodName + " taking " + args.Length + " arguments");
		}
		var parameters = method.GetParameters();
		var values = new object[parameters.Length];
		for (var i = 0; i < parameters.Length; ++i) {
			var p = parameters[i];
			if (p.IsDefined(typeof(ParamArrayAttribute))) {
				var rest = args.Skip(i).ToArray();
				var array = Array.CreateInstance(p.ParameterType.GetElementType(), rest.Length);
				for (var j = 0; j < rest.Length; ++j) {
					array.SetValue(Convert(rest[j], p.ParameterType.GetElementType()), j);
				}
				values[i] = array;
			} else {
				values[i] = i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue;
			}
		}
		var result = method.Invoke(component, values);
		if (method.ReturnType != typeof(void)) {
			Console.WriteLine(result == null ? "null" : result.ToString());
		}
	}

	/// <summary>Types into the InputField held by a field of the component.</summary>
	private static void Type(string componentName, string fieldName, string text) {
		var component = Find(componentName);
		var field = component.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
		var input = field.GetValue(component);
		input.GetType().GetProperty("text").SetValue(input, text);
	}

	private static object Convert(string value, System.Type type) {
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
		var any = false;
		foreach (var c in line) {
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
