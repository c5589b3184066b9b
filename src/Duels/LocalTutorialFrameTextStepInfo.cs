/*
 * A tutorial step that carries text, which tutorial popups display.
 */
namespace Vellatix.Duels
{
    public class LocalTutorialFrameTextStepInfo : LocalTutorialFrameBaseStepInfo
    {
        public LocalTutorialFrameTextStepInfo()
            : base()
        {            
        }

        public string line
        {
            get
            {
                // Localizes a key built from the asset name. For example, step "Intro" looks up
                // "Intro@Line".
                return string.Format("{0}@Line", name).Localize();                
            }
        }
    }
}
