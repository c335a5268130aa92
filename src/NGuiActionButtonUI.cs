/*
 * Renders one NGuiAction onto a button prefab: its icon, its label with hotkey, per-column icons
 * and texts, and its enabled and active state. initialize caches the button, the toggle, the icon
 * children and one ColumnA child for each column the action reports. UpdateUI reads everything
 * from the action each time it runs. For actions that are not toggles, the toggle and its extra
 * icons are switched off and the toggle reference is dropped.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NGuiActionButtonUI : NGuiActionUIInterface
{
    private UIButton uiButton;
    private UIToggle uiToggle;
    private Transform buffIconTransform;
    private Transform contextLevelIconTransform;
    private List<Transform> columnControls = new List<Transform>();

    protected override void initialize()
    {
        uiButton = base.transform.GetComponent<UIButton>();
        uiToggle = base.transform.GetComponent<UIToggle>();

        buffIconTransform = base.transform.Find("BuffIcon");
        contextLevelIconTransform = base.transform.Find("ContextMenuIcon");

        if (action == null)
        {
            return;
        }

        columnControls.Clear();
        // Column children are numbered from one: a count of 2 needs ColumnA1 and ColumnA2, and a
        // missing one throws.
        for (int i = 0; i < action.GetColumnCount(); ++i)
        {
            Transform column = base.transform.Find("ColumnA" + (i + 1));
            if (column == null)
            {
                throw new Exception("ColumnA" + (i+1) + " cannot be found in prefab " + base.transform.name);
            }

            columnControls.Add(column);
        }

        if (uiToggle)
        {
            if (!action.IsToggle())
            {
                uiToggle.enabled = false;
                uiToggle.activeSprite.enabled = false;
                if (buffIconTransform)
                {
                    buffIconTransform.gameObject.SetActive(false);
                }
                if (contextLevelIconTransform)
                {
                    contextLevelIconTransform.gameObject.SetActive(false);
                }
                // Cleared so that UpdateUI never writes a checked state to the disabled toggle.
                uiToggle = null;
            }
        }
    }

    public override void UpdateUI()
    {
        if (action == null)
            return;

        if (uiToggle)
            uiToggle.value = action.IsChecked();

        Transform iconTransform = base.transform.FindInChilds("Icon");
        if (iconTransform)
        {
            // The same sprite is set on every button state, so hovering or pressing does not swap
            // the icon; with no icon, the sprite keeps its previous settings.
            if (action.GetIcon() != null)
            {
                string s = action.GetIcon();
                UISprite uiSprite = iconTransform.GetComponent<UISprite>();
                uiSprite.spriteName = s;
                uiSprite.enabled = true;
                if (uiButton != null)
                {
                    uiButton.normalSprite = s;
                    uiButton.hoverSprite = s;
                    uiButton.pressedSprite = s;
                    uiButton.disabledSprite = s;
                }
                if (buffIconTransform != null)
                {
                    uiSprite = buffIconTransform.transform.GetComponent<UISprite>();
                    if (uiSprite != null)
                    {
                        uiSprite.spriteName = s;
                    }
                }
            }
        }

        Transform labelTransform = base.transform.FindInChilds("Label");
        if (labelTransform)
        {
            UILabel uiLabel = labelTransform.GetComponent<UILabel>();
            uiLabel.text = action.GetText();
            // With a hotkey, text Open and hotkey string E give the label Open [E].
            if (action.GetHotkey() != null)
            {
                uiLabel.text += " [" + action.GetHotKeyAsString() + "]";
            }
        }

        for (int i = 0; i < columnControls.Count; ++i)
        {
            UISprite uiSprite = columnControls[i].GetComponent<UISprite>();
            if (uiSprite != null)
            {
                string columnIcon = action.GetColumnIcon(i + 1);
                // A null column icon or text hides that widget instead of clearing it.
                if (columnIcon != null)
                {
                    uiSprite.spriteName = columnIcon;
                    uiSprite.enabled = true;
                }
                else
                {
                    uiSprite.enabled = false;
                }
            }

            UILabel uiLabel = columnControls[i].GetComponent<UILabel>();
            string labelColumnText = action.GetColumnText(i + 1);
            if (uiLabel != null)
            {
                if (labelColumnText != null)
                {
                    uiLabel.text = labelColumnText;
                    uiLabel.enabled = true;
                }
                else
                {
                    uiLabel.enabled = false;
                }
            }
        }

        if (uiButton != null)
        {
            uiButton.isEnabled = action.IsEnabled();
        }

        // Runs last, so an inactive action still has its widgets updated before the button is
        // hidden.
        base.transform.gameObject.SetActive(action.IsActive());
    }
}
