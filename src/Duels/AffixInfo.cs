/*
 * Base database asset for affixes, creatable from the Duels infos menu.
 */
using UnityEngine;

namespace Vellatix.Duels {
    [CreateAssetMenu(menuName = "Duels infos/Affix", fileName = "NewAffix.asset")]
    public class AffixInfo : DBItem {

    }
}
