/*
 * Wraps an NGUI UIInput on the controller's own game object, configured from layout attributes.
 * ParseAttribute stores the settings in fields before Init adds a BoxCollider sized to the
 * "clickable" child and a UIInput bound to the "value" label, then copies the settings across.
 * Submit and change are forwarded to the two events with the current text, and submit also drops
 * focus. Update drops focus when the left button is held elsewhere.
 */
using System;
using UnityEngine;


public class XUiC_TextInput : XUiController
{
    XUiController background;
    XUiController label;
    UIInput input;
    string text;
    Color activeTextColor = Color.white;
    Color selectionColor = Color.gray;
    Color caretColor = Color.gray;
    UIInput.InputType inputType;
    UIInput.Validation validation;
    UIInput.OnReturnKey onReturnKey = UIInput.OnReturnKey.Submit;
    bool hideInput;
    int characterLimit;
    UIInput.KeyboardType keyboardType;
    public event XUiEvent_InputOnSubmitEventHandler OnSubmitHandler;
    public event XUiEvent_InputOnSubmitEventHandler OnChangeHandler;

    /// <summary>
    /// This reads and writes the live UIInput, so it is usable only after Init, and UpdateLabel
    /// makes the label show a new value at once.
    /// </summary>
    public string Text
    {
        get
        {
            return this.input.value;
        }
        set
        {
            this.input.value = value;
            this.input.UpdateLabel();
        }
    }

    public override void Init()
    {
        base.Init();
        background = GetChildById("clickable");
        label = GetChildById("value");
        var transform = ViewComponent.UiTransform;
        BoxCollider boxCollider = transform.gameObject.AddComponent<BoxCollider>();
        // The background Position is treated as its top-left corner with y growing downward.
        // Position (10,-5) with size 200x30 gives a centre of (110,-20).
        boxCollider.center = new Vector3(background.ViewComponent.Position.x + background.ViewComponent.Size.x * 0.5f, background.ViewComponent.Position.y - background.ViewComponent.Size.y * 0.5f, 0f);
        boxCollider.size = new Vector3(background.ViewComponent.Size.x, background.ViewComponent.Size.y, 0f);
        input = transform.gameObject.AddComponent<UIInput>();
        // NGUI calls these delegates on submit and change, and the handlers read the text through
        // UIInput.current.
        EventDelegate.Add(input.onSubmit, OnSubmit);
        EventDelegate.Add(input.onChange, OnChange);
        input.label = ((XUiV_Label)label.ViewComponent).Label;
        if (text != null)
        {
            input.value = text;
        }
        else
        {
            input.value = string.Empty;
        }
        // Each default colour is overwritten at once by the parsed field, whose own initial value
        // matches that default when the attribute is left unset.
        input.activeTextColor = Color.white;
        input.activeTextColor = activeTextColor;
        input.caretColor = Color.gray;
        input.caretColor = caretColor;
        input.selectionColor = Color.gray;
        input.selectionColor = selectionColor;
        input.inputType = inputType;
        input.validation = validation;
        input.hideInput = hideInput;
        input.onReturnKey = onReturnKey;
        input.characterLimit = characterLimit;
        input.keyboardType = keyboardType;
    }

    /// <summary>
    /// Clearing isSelected after forwarding takes focus away from the field once the text is
    /// submitted.
    /// </summary>
    protected virtual void OnSubmit()
    {
        if (OnSubmitHandler != null)
            OnSubmitHandler(this, UIInput.current.value);
        input.isSelected = false;
    }

    protected virtual void OnChange()
    {
        if (OnChangeHandler != null)
            OnChangeHandler(this, UIInput.current.value);
    }

    /// <summary>
    /// The fields must be parsed before Init copies them into UIInput, and every name is still
    /// passed to the base. bool.Parse, int.Parse and Enum.Parse throw on malformed values.
    /// </summary>
    public override bool ParseAttribute(string name, string value, XUiController _parent)
    {

        switch (name)
        {
            case "text":
                text = value;
                break;
            case "text_color_active":
                activeTextColor = Utils.ParseColor32(value);
                break;
            case "color_caret":
                caretColor = Utils.ParseColor32(value);
                break;
            case "color_selection":
                selectionColor = Utils.ParseColor32(value);
                break;
            case "password":
                // Only a value of "true" changes inputType, and "false" leaves it as it was.
                if (bool.Parse(value))
                {
                    inputType = UIInput.InputType.Password;
                }
                break;
            case "validation":
                // Enum names match case-insensitively here and for the other enum attributes.
                validation = (UIInput.Validation)Enum.Parse(typeof(UIInput.Validation), value, true);
                break;
            case "hide_input":
                hideInput = bool.Parse(value);
                break;
            case "on_return_key":
                onReturnKey = (UIInput.OnReturnKey)Enum.Parse(typeof(UIInput.OnReturnKey), value, true);
                break;
            case "character_limit":
                characterLimit = int.Parse(value);
                break;
            case "keyboard_type":
                keyboardType = (UIInput.KeyboardType)Enum.Parse(typeof(UIInput.KeyboardType), value, true);
                break;
        }
        return base.ParseAttribute(name, value, _parent);
    }

    public override void OnOpen()
    {
        // The label view is then given the input's current value, so it shows the text on open.
        base.OnOpen();
        ((XUiV_Label)label.ViewComponent).Text = input.value;
    }

    public override void Update(float _dt)
    {
        base.Update(_dt);
        // Holding the left button while focused, with the pointer off this field, removes focus so
        // typing stops.
        if (Input.GetMouseButton(0) && input.isSelected)
        {
            if (UICamera.hoveredObject != ViewComponent.UiTransform.gameObject)
            {
                input.isSelected = false;
            }
        }
    }

    public void SetSelected()
    {
        input.isSelected = true;
    }
}
