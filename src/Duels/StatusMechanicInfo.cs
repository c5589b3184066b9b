/*
 * Database asset describing a status mechanic: the battle value type it uses, temporary title and
 * description text, and a damage type.
 */
namespace Vellatix.Duels
{

    [UnityEngine.CreateAssetMenu(menuName = "Duels infos/Statuses/Status mechanic", fileName = "StatusMechanicInfo.asset")]
    public class StatusMechanicInfo : DBItem
    {
        [DBItemMetaField]
        public BattleValueType type;

        [UnityEngine.Header("Temp")]
        public string title_temp;
        public string description_temp;

        /// <summary>
        /// The damage type defaults to Physical when the asset does not set it.
        /// </summary>
        [UnityEngine.Header("Damage")]
        [DBItemMetaField]
        public DamageType damageType = DamageType.Physical;
    }
}
