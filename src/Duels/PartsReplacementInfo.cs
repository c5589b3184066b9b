using System.Linq;

namespace Vellatix.Duels
{
    /// <summary>
    /// One part info per part type, put in place of the part infos the server sends.
    /// </summary>
    public class PartsReplacementInfo : DBItem
    {
        public CharacterPartInfo[] parts;

        /// <summary>
        /// Null when no part of the type is set.
        /// </summary>
        public CharacterPartInfo GetReplacementPart(CharacterPartTypeInfo type)
        {
            return parts.FirstOrDefault(p => p.type == type);
        }
    }
}
