using Vellatix.Duels;

namespace Vellatix {
    /// <summary>
    /// A tool that works on the character shown in the menu.
    /// </summary>
    public abstract class RuntimeToolCharacterBased : RuntimeTool {
        protected ProfileCharacterView GetCharacterView() {
            return ProfileCharacterView.instance;
        }
    }
}
