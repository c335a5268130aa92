/*
 * One {field} placeholder in a view attribute. The owning controller fills Value through
 * GetBindingValue; Apply writes the attribute's template with every placeholder of that attribute
 * replaced by its current value, so "{cur}/{max}" becomes "5/10".
 */
using System.Collections.Generic;

public class BindingItem
{
	public readonly string FieldName;

	/// <summary>
	/// Null until the owner first answers for the field.
	/// </summary>
	public string Value;

	public bool Changed;

	private readonly XUiView view;

	private readonly string attribute;

	private readonly string template;

	/// <summary>
	/// The placeholders of the same attribute, this one included.
	/// </summary>
	private readonly List<BindingItem> siblings;

	public BindingItem(string _fieldName, XUiView _view, string _attribute, string _template, List<BindingItem> _siblings)
	{
		FieldName = _fieldName;
		view = _view;
		attribute = _attribute;
		template = _template;
		siblings = _siblings;
		siblings.Add(this);
	}

	public void Apply()
	{
		string attributeValue = template;
		for (int i = 0; i < siblings.Count; i++)
		{
			attributeValue = attributeValue.Replace("{" + siblings[i].FieldName + "}", siblings[i].Value);
			siblings[i].Changed = false;
		}
		view.Controller.ParseAttribute(attribute, attributeValue, view.Controller.Parent);
	}
}
