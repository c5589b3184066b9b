using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
	/// <summary>
	/// A fighter: its name and equipped parts, decoded from {"name", "parts": [CharacterPart]}.
	/// Stats, resistances and modifiers are the sums over the equipped parts, so they follow
	/// ReplacePart without new server data.
	/// </summary>
	public class Character : IJsonDecoding
	{
		public event Action OnChanged;

		public Character()
		{
		}

		public Character(IDictionary<string, object> data)
		{
			Decode(data);
		}

		public string name { get; private set; }
		public List<CharacterPart> parts { get; private set; }

		/// <summary>
		/// One entry per stat the parts carry; a stat no part has is absent.
		/// </summary>
		public List<CharacterStat> stats
		{
			get { return parts.GroupBy(p => p.statInfo).Select(g => new CharacterStat(g.Key, g.Sum(p => p.statValue))).ToList(); }
		}

		/// <summary>
		/// One entry per ResistanceAffixInfo in the DB, 0 when no part has it.
		/// </summary>
		public List<ResistanceAffix> resistances
		{
			get { return DB.GetItems<ResistanceAffixInfo>().Select(i => Sum<ResistanceAffix>(i, parts.SelectMany(p => p.resistances).Where(r => r.info == i).Sum(r => r.value))).ToList(); }
		}

		/// <summary>
		/// One entry per BattleResultModificatorInfo in the DB, 0 when no part has it.
		/// </summary>
		public List<BattleResultModificator> modifiers
		{
			get { return DB.GetItems<BattleResultModificatorInfo>().Select(i => Sum<BattleResultModificator>(i, parts.SelectMany(p => p.battleResultModifiers).Where(m => m.info == i).Sum(m => m.value))).ToList(); }
		}

		public void Decode(IDictionary<string, object> data)
		{
			name = data.GetString("name");
			parts = data.GetDecodings<CharacterPart>("parts").ToList();
		}

		public CharacterPart PartByType(CharacterPartTypeInfo type)
		{
			return parts.Where(p => p.info.type == type).FirstOrDefault();
		}

		public CharacterStat StatByInfo(CharacterStatInfo info)
		{
			return stats.Where(s => s.info == info).FirstOrDefault();
		}

		/// <summary>
		/// The part takes the place of the part of its type. Callers raise OnChanged themselves.
		/// </summary>
		public void ReplacePart(CharacterPart part)
		{
			parts.RemoveAll(p => p.info.type == part.info.type);
			parts.Add(part);
		}

		public void FireOnChanged()
		{
			CommonUtils.SafeInvoke(OnChanged);
		}

		private static T Sum<T>(IDBItem info, float value) where T : IJsonDecoding
		{
			return new Dictionary<string, object> { { "info", info.name }, { "value", value } }.ToDecoding<T>();
		}
	}
}
