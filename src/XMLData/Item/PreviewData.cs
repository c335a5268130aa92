/*
 * Stores how an item's preview model is framed: a zoom value documented as the preview camera's
 * field of view, a screen position and a rotation. Each value is wrapped in a DataItem and exposed
 * through a property of the same name. The nested Parser table gives each of the three XML
 * elements its count bounds, keyed by the field names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace XMLData.Item
{
    /// <summary>
    /// Class representing the preview settings of an item
    /// </summary>
    public class PreviewData : IXMLData
    {
        /// <summary>
        /// Zoom is an integer, so a field-of-view value read for it carries no fraction.
        /// </summary>
        private DataItem<int> zoom;
        /// <summary>
        /// Position uses Unity's Vector2 (x, y), while rotation below uses a Vector3 (x, y, z).
        /// </summary>
        private DataItem<Vector2> pos;
        private DataItem<Vector3> rot;

        /// <summary>
        /// Parser object containing information used for processing XML
        /// </summary>
        public static class Parser
        {
            /// <summary>
            /// Unlike the parts and cosmetic tables, every lower bound here is 1 rather than 0, so
            /// all three elements carry bounds of 1 and 1.
            /// </summary>
            private static Dictionary<string, Range<int>> args = new Dictionary<string, Range<int>> {
				{ "zoom", new Range<int>( true, 1, true, 1 ) },
				{ "pos", new Range<int>( true, 1, true, 1 ) },
				{ "rot", new Range<int>( true, 1, true, 1 ) },
			};
            private static Dictionary<string, int> attrs;
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public PreviewData()
        {

        }


        /// <summary> Field of View of the preview camera </summary>
        public DataItem<int> Zoom { get { return this.zoom; } set { this.zoom = value; } }

        /// <summary> Screen position of the preview model </summary>
        public DataItem<Vector2> Pos { get { return this.pos; } set { this.pos = value; } }

        /// <summary> Rotation of the preview model </summary>
        public DataItem<Vector3> Rot { get { return this.rot; } set { this.rot = value; } }


        /// <summary>
        /// Return a list of the members of this data class in an enumerated format
        /// </summary>
        /// <param name="_recursive">If this is true, fetch the values of member XML data classes</param> 
        /// <returns>List of the items</returns>
        public List<IDataItem> GetDisplayValues(bool _recursive = true)
        {
            // Built anew on each call, as in the other item data classes.
            return new List<IDataItem>();
        }
    }
}
