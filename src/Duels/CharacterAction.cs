using Vellatix.Json;

namespace Vellatix.Duels
{
	/// <summary>
	/// The battle action a part grants.
	/// </summary>
	public class CharacterAction : JsonInfoContainer<BattleActionInfo>
	{
	}
}
