namespace DRAVEVIO.Robotics.Paint
{
    /// <summary>
    /// Parameterless callback, for example a job posted to the UI thread with BeginInvoke.
    /// </summary>
    public delegate void Handler();

    /// <summary>
    /// Callback that passes its sender.
    /// </summary>
    public delegate void Handler<T>(T sender);

    /// <summary>
    /// Callback that passes its sender and one value.
    /// </summary>
    public delegate void Handler<T1, T2>(T1 sender, T2 value);

    /// <summary>
    /// Event with a typed sender and a typed value.
    /// </summary>
    public delegate void EventHandler<T1, T2>(T1 sender, T2 value);
}
