using System;
using System.Collections.Generic;
using System.Drawing;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// The <see cref="ViewAndLayoutItem"/> contains all possible layouts, a name and a number of view items metadata (<see cref="Item"/>) of one <see cref="View"/>
    /// </summary>
    public abstract class ViewAndLayoutItem : ConfigItem
    {
        /// <summary>
        /// Empty builtIn ViewItem: 57ABE978-8861-4577-8A09-5FA6E43C4109
        /// 
        /// This builtin ViewItem shows a black empty area.
        /// Due to hardware reasons, this builtin produces better performance than a black area implemented by a plugin ViewItem
        /// </summary>
        public static Guid EmptyBuiltinId = new Guid("57ABE978-8861-4577-8A09-5FA6E43C4109");

        /// <summary>
        /// Camera builtIn ViewItem: CE8EB517-C0CB-45e9-80B3-5ADAB41EB9A5
        /// </summary>
        public static Guid CameraBuiltinId = new Guid("CE8EB517-C0CB-45e9-80B3-5ADAB41EB9A5");

        /// <summary>
        /// Hotspot builtIn ViewItem: 090419A2-009D-4390-BB8A-14C02623A09C
        /// </summary>
        public static Guid HotspotBuiltinId = new Guid("090419A2-009D-4390-BB8A-14C02623A09C");

        /// <summary>
        /// Carrousel builtIn ViewItem: AF5929D4-0986-4de7-928E-C0353CE9F03F
        /// </summary>
        public static Guid CarrouselBuiltinId = new Guid("AF5929D4-0986-4de7-928E-C0353CE9F03F");

        /// <summary>
        /// Matrix builtIn ViewItem: 7EE8D465-62C6-4839-ABD8-42A67EB53489
        /// </summary>
        public static Guid MatrixBuiltinId = new Guid("7EE8D465-62C6-4839-ABD8-42A67EB53489");

        /// <summary>
        /// HTML builtIn ViewItem: 05332BA1-9F08-4fa8-A11B-7AD8AA6186BC
        /// </summary>
        public static Guid HTMLBuiltinId = new Guid("05332BA1-9F08-4fa8-A11B-7AD8AA6186BC");

        /// <summary>
        /// Map builtIn ViewItem: C27C4F2F-F852-4A91-8516-14CBE6AE302B
        /// </summary>
        public static Guid MapBuiltinId = new Guid("C27C4F2F-F852-4A91-8516-14CBE6AE302B");

        /// <summary>
        /// GisMap builtIn ViewItem: D1B3FF07-B45C-485A-944B-9BD2814636BA
        /// </summary>
        public static Guid GisMapBuiltinId = new Guid("D1B3FF07-B45C-485A-944B-9BD2814636BA");

        /// <summary>
        /// SystemMonitor builtIn ViewItem: D6504881-C6CF-4BC2-9FEA-F56F6A881EC3
        /// </summary>
        public static Guid SystemMonitorBuiltinId = new Guid("D6504881-C6CF-4BC2-9FEA-F56F6A881EC3");

        /// <summary>
        /// Image builtIn ViewItem: 3A8A7345-1D80-43eb-B556-8982BD3FC64E
        /// </summary>
        public static Guid ImageBuiltInId = new Guid("3A8A7345-1D80-43eb-B556-8982BD3FC64E");

        /// <summary>
        /// Text builtIn ViewItem: 769457D3-1F67-4C61-8529-5A428689A7CF
        /// </summary>
        public static Guid TextBuiltInId = new Guid("769457D3-1F67-4C61-8529-5A428689A7CF");

        /// <summary>
        /// The image and text plug-in's ViewItem: 8DE0025A-D92E-4C18-B670-9AE0625F8BE1 (the id that the management
        /// server's video wall text view item carries)
        /// </summary>
        public static Guid ImageTextBuiltInId = new Guid("8DE0025A-D92E-4C18-B670-9AE0625F8BE1");

        /// <summary>
        /// Layout definition for the <see cref="ViewAndLayoutItem"/>
        /// </summary>
        public abstract Rectangle[] Layout
        {
            // Each rectangle is one view item slot. The position of a rectangle in this array is
            // the index that the insert and query methods below take.
            get;
            set;
        }

        /// <summary>
        /// Constructor of the <see cref="ViewAndLayoutItem"/> with name and layout.
        /// </summary>
        /// <param name="name">Name of the <see cref="ViewAndLayoutItem"/>.</param>
        /// <param name="layoutArray">
        /// The layout array of the <see cref="ViewAndLayoutItem"/>, see <see cref="Layout"/>
        /// </param>
        public ViewAndLayoutItem(string name, Rectangle[] layoutArray)
            : base()
        {
        }

        /// <summary>
        /// Constructor of the <see cref="ViewAndLayoutItem"/> with name.
        /// </summary>
        /// <param name="layoutName">Name of the <see cref="ViewAndLayoutItem"/>.</param>
        public ViewAndLayoutItem(string layoutName)
            : base()
        {
        }

        /// <summary>
        /// Default constructor of the <see cref="ViewAndLayoutItem"/>.
        /// </summary>
        public ViewAndLayoutItem()
            : base()
        {
        }

        /// <summary>
        /// Will insert a <see cref="ViewItem"/> at specified position in the layout array.
        /// </summary>
        /// <param name="index">Index in the layout array where the <see cref="ViewItem"/> will be inserted.</param>
        /// <param name="viewItemPlugin"><see cref="ViewItemPlugin"/> that is used in the created <see cref="ViewItem"/>.</param>
        /// <param name="properties">A list with properties of the <see cref="ViewItem"/>.</param>
        public abstract void InsertViewItemPlugin(int index, ViewItemPlugin viewItemPlugin, Dictionary<string, string> properties);

        /// <summary>
        /// Will insert a <see cref="ViewItem"/> at specified position in the layout array uses builtin viewitem
        /// </summary>
        /// <param name="index">Index in the layout array where the <see cref="ViewItem"/> will be inserted.</param>
        /// <param name="builtinId">builtin viewitem id to use</param>
        /// <param name="properties">A list with properties of the <see cref="ViewItem"/>.</param>
        public abstract void InsertBuiltinViewItem(int index, Guid builtinId, Dictionary<string, string> properties);


        /// <summary>
        /// Will store the current configuration on the Recording Server.
        /// </summary>
        public abstract void Save();


        /// <summary>
        /// See specified Layout
        /// </summary>
        /// <param name="index">Index of ViewItem</param>
        /// <param name="configurationString">The construction string for the ViewItem</param>
        /// <seealso cref="InsertViewItemPlugin"/>
        public virtual void InsertViewItem(int index, string configurationString)
        {
        }



        /// <summary>
        /// Get the <see cref="ViewItem" /> on specified position in the layout array.
        /// </summary>
        /// <param name="index">Index in the layout array where the plugin is located at.</param>
        /// <returns>The <see cref="Item" /> that belongs to the ViewItem</returns>
        public virtual Item GetViewItem(int index)
        {
            // Without an override, every index returns null, including indexes outside the layout.
            // Callers must handle a null item.
            return null;
        }

        /// <summary>
        /// The ViewItem Id that belongs to the ViewItem located at index.
        /// </summary>
        /// <param name="index">Index in the layout array.</param>
        /// <returns>The ViewItem Id (<see cref="Platform.Item" />.FQID.ObjectId).</returns>
        public virtual Guid ViewItemId(int index)
        {
            // Without an override, every index reports the Empty builtin id rather than throwing,
            // so any slot reads as a black empty area.
            return EmptyBuiltinId;
        }

        /// <summary>
        /// The ViewItem configuration string that belongs to the ViewItem located at index.
        /// </summary>
        /// <param name="index">Index in the layout array.</param>
        /// <returns>The ViewItem configuration string.</returns>
        /// <seealso cref="Item.GetProperty"/>
        public virtual string ViewItemConfigurationString(int index)
        {
            // Without an override this returns an empty string, never null, for every index. It
            // pairs with the Empty builtin id that ViewItemId reports by default.
            return String.Empty;
        }

    }
}
