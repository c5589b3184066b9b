/*
 * Buttons that forward to TestCrateView to rebuild or open its test crate.
 */
using Vellatix.GUI;

namespace Vellatix.Duels
{
    public class TestCrateGUIView : GUIView
    {
        public void Create()
        {
            TestCrateView.instance.CreateCrate();
        }

        public void Open()
        {
            TestCrateView.instance.OpenCrate();
        }
    }
}
