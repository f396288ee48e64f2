namespace BraviVel
{
    /// <summary>
    /// Passes the Downloader itself, letting one handler serve several downloaders.
    /// </summary>
    public delegate void TaskDoneHandler(Downloader obj, string error);
}
