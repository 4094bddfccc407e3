using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    /// <summary>
    /// A content holder that drives the carousel's pause button: the button hands itself over when it is made.
    /// </summary>
    public interface IToolBarItemCarouselPauseProvider
    {
        void CarouselPauseSetToolBarItem(ToolbarItemBase toolBarItem);
    }

    /// <summary>
    /// A content holder that drives the carousel's next button: the button hands itself over when it is made.
    /// </summary>
    public interface IToolBarItemCarouselNextProvider
    {
        void CarouselNextSetToolBarItem(ToolbarItemBase toolBarItem);
    }

    /// <summary>
    /// A content holder that drives the carousel's previous button: the button hands itself over when it is made.
    /// </summary>
    public interface IToolBarItemCarouselPreviousProvider
    {
        void CarouselPreviousSetToolBarItem(ToolbarItemBase toolBarItem);
    }
}
