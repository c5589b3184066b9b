using System.Collections.Generic;

namespace Vellatix.Duels
{
    /// <summary>
    /// A battle as the server sends it; its content comes with the battle issue.
    /// </summary>
    public class BaseBattle
    {
        public BaseBattle(IDictionary<string, object> data)
        {
        }

        /// <summary>
        /// Takes the server's reply to the battle's completion.
        /// </summary>
        public virtual void ApplyChanges(IDictionary<string, object> json)
        {
        }
    }
}
