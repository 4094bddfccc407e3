namespace VideoOS.Shared.CommandHandling
{
    /// <summary>
    /// Marks a command whose work goes on after its first response (such as a hardware scan, whose
    /// progress and results are asked for with later commands).
    /// </summary>
    public interface ILingeringCommand
    {
    }
}
