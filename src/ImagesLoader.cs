using UnityEngine;

namespace Vellatix
{
    /// <summary>
    /// Hands out web image addresses, such as the chat avatars.
    /// </summary>
    public class ImagesLoader : Singleton<ImagesLoader>
    {
        [SerializeField] private string[] _urls = new string[0];

        protected override ImagesLoader GetThis()
        {
            return this;
        }

        /// <summary>
        /// One of the addresses, picked by the key, so the same key always gets the same address; null when
        /// there are none.
        /// </summary>
        public string GetRandomUrl(string key)
        {
            if (_urls.Length == 0)
            {
                return null;
            }
            var hash = 0;
            foreach (var c in key ?? string.Empty)
            {
                hash = unchecked(hash * 31 + c);
            }
            return _urls[(hash & int.MaxValue) % _urls.Length];
        }
    }
}
