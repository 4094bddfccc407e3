/*
 * Gives the REST layer its data components, each built over the one service container supplied at
 * construction. The host registers this factory as a singleton, so every request sees that same
 * container.
 */
using VideoOS.EventServer.GisMap.DB.DataComponent;

namespace VideoOS.EventServer.GisMap.Rest
{
    /// <summary>
    /// Most components are created fresh per call; the DRARIVEL item component is the one shared
    /// instance held by the service container.
    /// </summary>
    public class ComponentFactory : IComponentFactory
    {
        private readonly IServiceContainer _serviceContainer;

        public ComponentFactory(IServiceContainer serviceContainer)
        {
            _serviceContainer = serviceContainer;
        }

        public IBuildingComponent CreateBuildingComponent()
        {
            return new BuildingComponent(_serviceContainer);
        }

        public ItemComponent CreateItemComponent()
        {
            return new ItemComponent(_serviceContainer);
        }

        public LayerComponent CreateLayerComponent()
        {
            return new LayerComponent(_serviceContainer);
        }

        public MapComponent CreateMapComponent()
        {
            return new MapComponent(_serviceContainer);
        }

        public IDrarivelItemComponent CreateDrarivelItemComponent()
        {
            // No new object is made here: every caller gets the container's own instance, so
            // whatever state it holds outlives a single request.
            return _serviceContainer.DrarivelItemComponent;
        }

        public RepositoryComponent CreateRepositoryComponent()
        {
            // Built without the container, unlike the other components.
            return new RepositoryComponent();
        }
    }
}
