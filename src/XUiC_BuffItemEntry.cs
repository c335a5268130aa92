/*
 * Holds one item stack for a slot and supplies four bound values to the UI: the icon, an add or
 * remove symbol, the upper-case name, and a cure or cause label. Setting ItemStack looks up the
 * item class, sets the tooltip and marks the entry dirty, so the next Update refreshes its
 * bindings once. Layout attributes can replace the default labels and symbols through
 * ParseAttribute.
 */
using System.Collections.Generic;

public class XUiC_BuffItemEntry : XUiController
{
    public bool IsCure
	{
		get
		{
			return this.isCure;
		}
		set
		{
			this.isCure = value;
		}
	}

	public ItemStack ItemStack
	{
		get
		{
			return this.itemStack;
		}
		set
		{
			this.itemStack = value;
			// The class is looked up from the stack's item type, and GetBindingValue checks it for
			// null before each binding uses it.
			this.itemClass = ItemClass.GetForId(this.itemStack.itemValue.type);
			this.IsDirty = true;
			// An empty stack gets an empty tooltip, so a cleared slot shows no tooltip text.
			this.ViewComponent.ToolTip = ((!this.itemStack.itemValue.IsEmpty()) ? this.itemClass.localizedName : string.Empty);
		}
	}

	public XUiC_BuffInfoWindow InfoWindow
	{
		get
		{
			return this.infoWindow;
		}
		set
		{
			this.infoWindow = value;
		}
	}

	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
        // When no item class is set, each known field still returns true, but with an empty
        // string, which blanks the slot.
        bool hasItemClass = this.itemClass != null;
        string fieldName = binding.FieldName;
        if (fieldName != null)
        {
            // The table is static, so it is built once on first use and shared by every entry.
            if (bindingFieldIndices == null)
            {
                Dictionary<string, int> indices = new Dictionary<string, int>(4);
                indices.Add(A.IT.CC(226534), 0);
                indices.Add(A.IT.CC(227601), 1);
                indices.Add(A.IT.CC(226551), 2);
                indices.Add(A.IT.CC(227620), 3);
                bindingFieldIndices = indices;
            }
            int fieldIndex;
            if (bindingFieldIndices.TryGetValue(fieldName, out fieldIndex))
            {
                switch (fieldIndex)
                {
                    case 0:
                        value = ((!hasItemClass) ? string.Empty : this.itemClass.GetIconName());
                        return true;
                    case 1:
                        // A count above zero picks addIconText, and any other count picks
                        // removeIconText. For example, a count of 2 shows the add symbol and a
                        // count of 0 shows the remove symbol.
                        value = ((!hasItemClass) ? string.Empty : (this.itemStack.count > 0) ? this.addIconText : this.removeIconText);
                        return true;
                    case 2:
                        value = ((!hasItemClass) ? string.Empty : this.itemClass.localizedName.ToUpper());
                        return true;
                    case 3:
                        value = ((!hasItemClass) ? string.Empty : ((this.IsCure) ? this.cureLabel : this.causeLabel));
                        return true;
                }
            }
        }
		// A null or unknown field name returns false, and value is left unchanged.
		return false;
	}

	public override bool ParseAttribute( string name, string value, XUiController _parent )
	{
		// Attributes that the base class handles take priority, so only names it rejects are
		// checked against the table below.
		bool handled = base.ParseAttribute(name, value, _parent);
		if (!handled)
		{
            if (name != null)
            {
                if (attributeIndices == null)
                {
                    Dictionary<string, int> indices = new Dictionary<string, int>(4);
                    indices.Add(A.IT.CC(227637), 0);
                    indices.Add(A.IT.CC(227660), 1);
                    indices.Add(A.IT.CC(227685), 2);
                    indices.Add(A.IT.CC(227704), 3);
                    attributeIndices = indices;
                }
                int attributeIndex;
                if (attributeIndices.TryGetValue(name, out attributeIndex))
                {
                    switch (attributeIndex)
                    {
                        case 0:
                            this.cureLabel = value;
                            return true;
                        case 1:
                            this.causeLabel = value;
                            return true;
                        case 2:
                            this.addIconText = value;
                            return true;
                        case 3:
                            this.removeIconText = value;
                            return true;
                    }
                }
            }
			return false;
		}
		return handled;
	}

	public override void Init()
	{
		base.Init();
	}

	public override void Update(float _dt)
	{
		// The refresh runs once per change, even if several properties were set in the same frame.
		if (this.IsDirty)
		{
			this.RefreshBindings(true);
			this.IsDirty = false;
		}
		base.Update(_dt);
	}

	private ItemStack itemStack;

	private ItemClass itemClass;

	private bool isCure;

	private XUiC_BuffInfoWindow infoWindow;

	private static Dictionary<string, int> bindingFieldIndices;

	private static Dictionary<string, int> attributeIndices;

	/// <summary>
	/// These four defaults stay in use unless the layout sets the matching attributes.
	/// </summary>
	private string cureLabel = A.IT.CC(224841);

	private string causeLabel = A.IT.CC(227727);

	private string addIconText = A.IT.CC(199891);

	private string removeIconText = A.IT.CC(226810);
}
