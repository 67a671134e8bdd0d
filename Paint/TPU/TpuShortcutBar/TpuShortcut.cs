namespace DRAVEVIO.Robotics.Paint.TPU.TpuShortcutBar
{
    /// <summary>
    /// One item of the shortcut bar, chosen with the F key of its position.
    /// </summary>
    public class TpuShortcut
    {
        public TpuShortcut(string text, string id, object tag)
        {
            Text = text;
            ID = id;
            Tag = tag;
            Enabled = true;
        }

        public string Text { get; set; }

        public string ID { get; private set; }

        public object Tag { get; private set; }

        public bool Enabled { get; set; }
    }
}
