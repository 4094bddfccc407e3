/*
 * Creates data components. Building and Drarivel components come back as interfaces, the others as
 * concrete classes.
 */
using VideoOS.EventServer.GisMap.DB.DataComponent;

namespace VideoOS.EventServer.GisMap.Rest
{
    public interface IComponentFactory
    {
        IBuildingComponent CreateBuildingComponent();
        ItemComponent CreateItemComponent();
        LayerComponent CreateLayerComponent();
        MapComponent CreateMapComponent();
        RepositoryComponent CreateRepositoryComponent();

        IDrarivelItemComponent CreateDrarivelItemComponent();
    }
}
