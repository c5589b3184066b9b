/*
 * Reward subclass with no data of its own; decoding reads only the inherited type.
 */
namespace Vellatix.Duels
{
	using Vellatix.Json;

	public class MasteryPointReward : Reward { }
}
