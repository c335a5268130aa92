/*
 * Holds the four model parts that make up a weapon (stock, receiver, pump and barrel), each as a
 * DataItem<ItemClass> that is read and written through a matching property. The nested Parser
 * class keeps the count bounds used when the definition is read, one entry per XML element. Its
 * keys match the field names one to one. The constructor sets nothing, so each part stays at its
 * default until a property assigns it.
 */
using System;
using System.Collections.Generic;

namespace XMLData.Item
{
    /// <summary>
    /// Class representing model parts of an item
    /// </summary>
    public class PartsData : IXMLData
    {
        /// <summary>
        /// The four parts share one type, and only the properties below write to them.
        /// </summary>
        private DataItem<ItemClass> stock;
        private DataItem<ItemClass> receiver;
        private DataItem<ItemClass> pump;
        private DataItem<ItemClass> barrel;

        /// <summary>
        /// Parser object containing information used for processing XML
        /// </summary>
        public static class Parser
        {
            /// <summary>
            /// All four part elements get the same bounds, 0 and 1. The keys are spelled exactly as
            /// the fields, so keep the two in step when renaming either.
            /// </summary>
            private static Dictionary<string, Range<int>> args = new Dictionary<string, Range<int>> {
				{ "stock", new Range<int>( true, 0, true, 1 ) },
				{ "receiver", new Range<int>( true, 0, true, 1 ) },
				{ "pump", new Range<int>( true, 0, true, 1 ) },
				{ "barrel", new Range<int>( true, 0, true, 1 ) },
			};
            private static Dictionary<string, int> attrs;
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public PartsData()
        {

        }


        /// <summary> The weapon stock part </summary>
        public DataItem<ItemClass> Stock { get { return this.stock; } set { this.stock = value; } }

        /// <summary> The weapon receiver part </summary>
        public DataItem<ItemClass> Receiver { get { return this.receiver; } set { this.receiver = value; } }

        /// <summary> The weapon pump part </summary>
        public DataItem<ItemClass> Pump { get { return this.pump; } set { this.pump = value; } }

        /// <summary> The weapon barrel part </summary>
        public DataItem<ItemClass> Barrel { get { return this.barrel; } set { this.barrel = value; } }


        /// <summary>
        /// Return a list of the members of this data class in an enumerated format
        /// </summary>
        /// <param name="_recursive">If this is true, fetch the values of member XML data classes</param> 
        /// <returns>List of the items</returns>
        public List<IDataItem> GetDisplayValues(bool _recursive = true)
        {
            // A fresh list is built on every call, so no two callers share one.
            return new List<IDataItem>();
        }
    }
}
