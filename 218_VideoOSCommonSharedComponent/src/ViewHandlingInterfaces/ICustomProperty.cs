namespace VideoOS.Common.SharedComponent.ViewHandlingInterfaces
{
    /// <summary>
    /// A named custom property of a view group, as ViewHandling stores and reads it
    /// </summary>
    public interface ICustomProperty
    {
        string Key { get; set; }

        string Value { get; set; }

        void Create();

        void Update();

        void Delete();
    }
}
