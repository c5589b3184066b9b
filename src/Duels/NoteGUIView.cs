namespace Vellatix.Duels
{
    /// <summary>
    /// The note popup: shows the text of its Note.
    /// </summary>
    public class NoteGUIView : GUIItemView
    {
        public class Note
        {
            public string text;
        }

        public string text
        {
            get { return GetItem<Note>().text; }
        }
    }
}
