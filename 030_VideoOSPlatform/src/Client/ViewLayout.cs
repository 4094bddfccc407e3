using System;
using System.Drawing;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Definitions of view layouts with layout rectangles
    /// </summary>
    public abstract class ViewLayout
    {
        /// <summary>
        /// Icon for the layout - shown in the layout selection dialog
        /// Build-In (Local SDK Client): 
        ///    No icon exists - do not use
        /// Build-in (MeltaLio DRARIVEL Plugin):
        ///    Icon: 112x88 pixels (excluding drop shadow)
        ///    TransparentColor: LightFuchsia
        /// Other: It is up to the implementation to provide icons.
        /// </summary>
        public abstract Image Icon { get; set; }

        /// <summary>
        /// Layout rectangle list
        /// Set to null to indicate that the layout can only be selected through this implementation.
        /// </summary>
        public abstract Rectangle[] Rectangles { get; set; }

        /// <summary>
        /// Unique id - = 'identifier' 
        /// 
        /// The same object must generate the same id.
        /// Use hard code like: Guid.Parse("0f9747f3-6a2a-41d2-91de-417b20f524b6") to ensure this.
        /// </summary>
        public abstract Guid Id { get; set; }

        /// <summary>
        /// Display name to use in layout selection dialogs
        /// </summary>
        public abstract string DisplayName { get; set; }

        /// <summary>
        /// Constructor - for inherited custom classes
        /// </summary>
        /// <param name="name"></param>
        /// <param name="layoutArray"></param>
        public ViewLayout(String name, Rectangle[] layoutArray)
        {
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ViewLayout()
        {
        }
    }
}
