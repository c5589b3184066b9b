/*
 * Checks the groundwork the game stands on, with no server involved: modules created at startup
 * from DB items, DB lookups, MiniJSON and Gson parsing, CSV turned into tables, table cell
 * parsing, and resource load requests. Each test runs in the Scene base class's environment and
 * uses EngineHost to run frames wherever a result arrives asynchronously. The culture test changes
 * CurrentCulture and puts it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vellatix;
using Vellatix.GoogleDocs;
using Vellatix.Gson;
using Vellatix.Json;
using Vellatix.Tables;
using Xunit;

namespace Duels.Tests {
	public class CoreTests : Scene {
		[Fact]
		public void StartCreatesModulesInPriorityOrderWithImplementation() {
			var loaded = false;
			// The handler is subscribed before CreateScene so it sees the event raised during
			// startup, and removed afterwards so no later scene sets this test's flag.
			Action onLoaded = () => loaded = true;
			AppModules.OnAllModulesLoaded += onLoaded;
			var root = Program.CreateScene();
			AppModules.OnAllModulesLoaded -= onLoaded;

			Assert.True(loaded);
			// Modules are ordered by priority; the root's children must have the same names in the
			// same order, with App and Store first.
			var modules = DB.GetItems<AppModuleInfo>().OrderBy(m => m.priority).Select(m => ((IDBItem)m).name);
			Assert.Equal(modules, root.transform.GetChildren().Select(t => t.name));
			Assert.Equal(new[] { "App", "Store" }, modules.Take(2));
			// The Store module comes from its Android implementation's prefab.
			Assert.Equal("StoreAndroid", root.transform.Find("Store").GetDBItem<IDBItem>().name);
			Assert.NotNull(root.transform.Find("Store/AndroidBilling"));
			// GetInstance<DBResource> must find the module created from the App item.
			Assert.Equal("App", AppModules.GetInstance<DBResource>().GetDBItem<IDBItem>().name);
		}

		[Fact]
		public void ModuleSupportedOnlyThroughImplementationIsLeftOutOnOtherPlatforms() {
			// On the iPhone platform Store has no supported implementation, so asking for one
			// returns the Store info itself.
			Application.platform = RuntimePlatform.IPhonePlayer;
			var store = DB.GetItem<AppModuleInfo>("Store");
			Assert.False(store.HasSupportedImplementation());
			Assert.Same(store, store.GetSupportedImplementationOrSelf());
		}

		[Fact]
		public void DBFindsItemsByNameGuidAndTypeWithAssetsUnderKey() {
			var store = DB.GetItem<AppModuleInfo>("Store");
			var guid = DB.GetItemGuid(store);
			Assert.Same(store, DB.GetItemByGuid(guid));
			var names = DB.GetItems<AppModuleInfo>().Select(i => ((IDBItem)i).name).ToArray();
			// GetItems must return its items already sorted by name.
			Assert.Equal(names.OrderBy(n => n), names);
			Assert.Contains("Store", names);
			Assert.IsType<AppPlatformInfo>(DB.GetItem<AppPlatformInfo>());
			Assert.Same(store, DBItemReference.Create(store).Get<AppModuleInfo>());
			Assert.Equal("Store", DBUtils.Load<GameObject>(store, "Prefab").name);
			// Asking for Store under the wrong type gives null, while passing true for a missing
			// name throws.
			Assert.Null(DB.GetItem<AppPlatformInfo>("Store"));
			Assert.ThrowsAny<Exception>(() => DB.GetItem<AppModuleInfo>("Nothing", true));
		}

		[Fact]
		public void MiniJsonRoundTripAndTypedGetters() {
			// The text mixes escaped quotes, a newline, an integer, a float, a bool and a nested
			// list holding a null, and encoding it again must reproduce it character for
			// character.
			var text = "{\"name\":\"a \\\"b\\\"\\n\",\"n\":3,\"f\":2.6,\"ok\":true,\"list\":[1,{\"x\":null}]}";
			var json = (Hash)MiniJSON.jsonDecode(text);
			Assert.Equal(text, MiniJSON.jsonEncode(json));
			Assert.Equal("a \"b\"\n", json.GetString("name"));
			Assert.Equal(3, json.GetInt32("n"));
			// Reading 2.6 as Int64 gives 3, so that getter does not truncate.
			Assert.Equal(3L, json.GetInt64("f"));
			Assert.Equal(2.6f, json.GetSingle("f"));
			Assert.True(json.GetBool("ok"));
			Assert.Equal(7, json.GetInt32("missing", 7));
			// Only the Hash element of the list is returned; the number 1 is skipped.
			Assert.Single(json.GetChildren<Hash>("list"));
			// Truncated input decodes to null instead of throwing.
			Assert.Null(MiniJSON.jsonDecode("{\"a\":"));
		}

		[Fact]
		public void GsonReadsBracketNotation() {
			// In this notation values separated by spaces are keyed "0", "1" and "2"; brackets
			// make an array and braces a nested dictionary.
			var result = (Dictionary<string, object>)GsonParser.Decode("{a [b c] {d}}");
			Assert.Equal("a", result["0"]);
			Assert.Equal(new object[] { "b", "c" }, (object[])result["1"]);
			Assert.Equal("d", ((Dictionary<string, object>)result["2"])["0"]);
		}

		[Fact]
		public void CsvTextBecomesTables() {
			// The quoted cell holds a comma and doubled quotes, and the blank line splits the text
			// into a second table headed name,x.
			var page = GoogleSpreadsheetsUtils.CreatePageFromCsv("id,Max_Hp,note\nsword,10,\"sharp, \"\"old\"\"\"\naxe,12\n\nname,x\nbow,1\n");
			var tables = page.GetTables().ToArray();
			Assert.Equal(2, tables.Length);
			var rows = tables[0].GetRows().ToArray();
			// The header Max_Hp is looked up as MAXHP, in upper case and without the underscore,
			// and note as NOTE.
			Assert.Equal(10, rows[0]["MAXHP"].int32Value);
			Assert.Equal("sharp, \"old\"", rows[0]["NOTE"].stringValue);
			// Indexing with column 0 and the key "axe" returns the cell that holds that key.
			Assert.Equal("axe", tables[0][0, "axe"].stringValue);
			Assert.Equal("bow", tables[1][0, 1].stringValue);
		}

		[Fact]
		public void TableCellsReadDotDecimalsOnAnyLocaleAndEmptyCellsPrint() {
			var culture = System.Globalization.CultureInfo.CurrentCulture;
			// de-DE writes decimals with a comma, yet "2.5" must still read as 2.5, and its
			// int32Value must be 2.
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try {
				var cell = new TableCellEntry(0, 0, "2.5");
				Assert.Equal(2.5, cell.doubleValue);
				Assert.Equal(2, cell.int32Value);
			} finally {
				// Restored in finally, so tests that run afterwards keep their own culture.
				System.Globalization.CultureInfo.CurrentCulture = culture;
			}
			var cells = new TableCellEntry[2, 1];
			cells[0, 0] = new TableCellEntry(0, 0, "id");
			// A 2×1 table with one cell left unset prints that cell as "null".
			Assert.Equal("id, null", new TableData(null, cells, 2, 1).PrintTable().ToString());
		}

		[Fact]
		public void ResourceRequestsImmediateAndAsync() {
			// With true the load completes inside Start, so done and result hold right away.
			var immediate = new LoadResourceRequest<DBLoader>(DBLoader.LoaderPath, true);
			immediate.Start();
			Assert.True(immediate.done);
			Assert.NotNull(immediate.result);
			var later = DBUtils.LoadRequest<GameObject>(DB.GetItem("App"), "Prefab", false);
			// With false the load is asynchronous; RunUntil runs frames for up to 1 s until the
			// yield instruction stops waiting.
			var wait = later.AsYieldInstruction(true);
			Assert.True(EngineHost.RunUntil(() => !wait.keepWaiting, 1));
			Assert.Equal("App", later.result.name);
		}
	}
}
