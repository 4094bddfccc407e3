namespace VideoOS.Central.Util
{
    /// <summary>
    /// Two-state outcome type, with values named for pausing versus continuing work.
    /// </summary>
    public enum TaskFuncResult
    {
        SleepForaWhile,
        HasMoreWorkToDo
    }
}
