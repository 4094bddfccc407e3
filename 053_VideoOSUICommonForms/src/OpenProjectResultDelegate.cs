namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Callback definition that any method used as an open project result function needs to be compliant with.
    /// </summary>
    /// <param name="openProjectInfo">Information about the project to open</param>
    public delegate OpenProjectResult OpenProjectResultDelegate(OpenProjectInfo openProjectInfo);
}
