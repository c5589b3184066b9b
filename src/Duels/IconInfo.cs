/*
 * DB item for an icon. Its "Icon" texture can be loaded either synchronously or handed to a
 * callback once it has loaded.
 */
using UnityEngine;

namespace Vellatix.Duels
{
    /// <summary>Duels icon information.</summary>
    [CreateAssetMenu(menuName = @"Duels infos/Icon", fileName = @"NewIcon.asset")]
    public class IconInfo : DBItem
    {
        public Texture GetIcon()
        {
            return DBUtils.Load<Texture>(this, "Icon");
        }

        public void GetIconAsync(System.Action<Texture> onLoaded)
        {
            WheelchairUtils.LoadAsync<Texture>(this, "Icon", onLoaded);
        }
    }
}
