/*
 * Describes how a wearable cosmetic is put on a UMA character: which skinned mesh and overlay
 * prefabs to use, the overlay's tints and layer index, the UI slot it attaches to, and whether
 * hair stays visible. Each value sits in a DataItem behind a property of the same name. The nested
 * Parser table gives every one of the six XML elements bounds of 0 and 1. All fields start
 * unassigned, since the constructor sets none of them.
 */
using System;
using System.Collections.Generic;

namespace XMLData.Item
{
    /// <summary>
    /// Class representing the UMA properties of cosmetics
    /// </summary>
    public class UMAData : IXMLData
    {
        /// <summary>
        /// Mesh and overlay are prefabs named by plain strings, not held as object references.
        /// </summary>
        private DataItem<string> mesh;
        private DataItem<string> overlayTints;
        private DataItem<string> overlay;
        private DataItem<int> layer;
        /// <summary>
        /// The field name begins with a lowercase u followed by an uppercase I, and the parser key
        /// copies that spelling.
        /// </summary>
        private DataItem<string> uISlot;
        /// <summary>
        /// ShowHair is a bool, so hair visibility is a single on or off choice per item.
        /// </summary>
        private DataItem<bool> showHair;

        /// <summary>
        /// Parser object containing information used for processing XML
        /// </summary>
        public static class Parser
        {
            /// <summary>
            /// The key "uISlot" copies the field's spelling, not the UISlot property's, so keys
            /// here follow field names just as in the other tables.
            /// </summary>
            private static Dictionary<string, Range<int>> args = new Dictionary<string, Range<int>> {
				{ "mesh", new Range<int>( true, 0, true, 1 ) },
				{ "overlayTints", new Range<int>( true, 0, true, 1 ) },
				{ "overlay", new Range<int>( true, 0, true, 1 ) },
				{ "layer", new Range<int>( true, 0, true, 1 ) },
				{ "uISlot", new Range<int>( true, 0, true, 1 ) },
				{ "showHair", new Range<int>( true, 0, true, 1 ) },
			};
            private static Dictionary<string, int> attrs;
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public UMAData()
        {

        }


        /// <summary> Name of skinned mesh prefab </summary>
        public DataItem<string> Mesh { get { return this.mesh; } set { this.mesh = value; } }

        /// <summary> Tints applied to the overlay </summary>
        public DataItem<string> OverlayTints { get { return this.overlayTints; } set { this.overlayTints = value; } }

        /// <summary> Name of overlay prefab </summary>
        public DataItem<string> Overlay { get { return this.overlay; } set { this.overlay = value; } }

        /// <summary> Layer index given to material overlay </summary>
        public DataItem<int> Layer { get { return this.layer; } set { this.layer = value; } }

        /// <summary> Name of Unity UI slot that the UMA prefab is attached to, corresponding to an item class </summary>
        public DataItem<string> UISlot { get { return this.uISlot; } set { this.uISlot = value; } }

        /// <summary> Determines if hair is shown while this item is worn </summary>
        public DataItem<bool> ShowHair { get { return this.showHair; } set { this.showHair = value; } }


        /// <summary>
        /// Return a list of the members of this data class in an enumerated format
        /// </summary>
        /// <param name="_recursive">If this is true, fetch the values of member XML data classes</param> 
        /// <returns>List of the items</returns>
        public List<IDataItem> GetDisplayValues(bool _recursive = true)
        {
            // A new list is returned on each call.
            return new List<IDataItem>();
        }
    }
}
