namespace Search_Control
{
    /// <summary>
    /// One application of the saved list: the name and the path written to RestrictRun.
    /// </summary>
    public class Apps
    {
        public string name { get; set; }
        public string path { get; set; }
    }
}
