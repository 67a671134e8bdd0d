namespace DRAVEVIO.Robotics.Paint.Resources
{
    /// <summary>
    /// One language file of the resource folder: its ID ("en"), its name in that language and the
    /// file name of its icon in the resource folder.
    /// </summary>
    public class Language
    {
        internal Language(string id, string text, string icon, string file)
        {
            ID = id;
            Text = text;
            Icon = icon;
            File = file;
        }

        public string ID { get; private set; }

        public string Text { get; private set; }

        public string Icon { get; private set; }

        internal string File { get; private set; }
    }
}
