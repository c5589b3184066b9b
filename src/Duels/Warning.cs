using System;

namespace Vellatix.Duels
{
    /// <summary>
    /// What the warning popup shows: the text, and what OK and cancel do (either may be null).
    /// </summary>
    public class Warning
    {
        public string text;
        public Action onOk;
        public Action onCancel;
    }
}
