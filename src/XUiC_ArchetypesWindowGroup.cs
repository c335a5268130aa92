/*
 * Drives an archetype appearance editor in which three selectors pick an equipment slot, a layer
 * and a color index. Together those three values pick one entry from the shared
 * SelectedArchetype's PreviewSlots, when the preview shows clothing, or else from its BaseSlots.
 * Each selector change reads that entry into the color picker and texture labels, while a color
 * picker change writes the color back into the entry or into the archetype's skin, hair or eye
 * color and rebuilds the preview. OnOpen loads the archetype for the current profile first, and
 * every handler assumes SelectedArchetype is already set.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class XUiC_ArchetypesWindowGroup : XUiController
{
    public List<UMASlot> slotList;
    /// <summary>
    /// Static, so it is shared with other code; it holds the archetype loaded by the latest OnOpen,
    /// and the handlers below read it without a null check.
    /// </summary>
    public static Archetype SelectedArchetype = null;
    public XUiC_ArchetypePreviewWindow ArchetypePreviewWindow;
    private XUiC_SlotSelector slotSelector;
    private XUiC_LayerSelector layerSelector;
    private XUiC_Selector colorSelector;
    private XUiC_ColorPicker colorPicker;
    /// <summary>
    /// Together with selectedLayer and selectedColorIndex, this is compared against each entry's
    /// EquipmentSlot, EquipmentLayer and Colors/Textures index; all three start at 0 until a
    /// selector raises its event.
    /// </summary>
    private int selectedSlot = 0;
    private int selectedLayer = 0;
    private int selectedColorIndex = 0;
    private XUiV_Label textureLabel;
    private XUiV_Label textureNameLabel;
    private bool hasLoaded = false;

    /// <summary>
    /// Looks up child controllers and subscribes to their change events; a child that is missing or
    /// has the wrong type leaves its field null and its event unwired.
    /// </summary>
    public override void Init()
    {
        base.Init();

        ArchetypePreviewWindow = GetChildByType<XUiC_ArchetypePreviewWindow>();

        XUiController child = GetChildByType<XUiC_SlotSelector>();
        if (child != null)
        {
            slotSelector = child as XUiC_SlotSelector;
            slotSelector.OnSelectedSlotChanged += onSelectedSlotChanged;
        }

        child = GetChildByType<XUiC_LayerSelector>();
        if (child != null)
        {
            layerSelector = child as XUiC_LayerSelector;
            layerSelector.OnSelectedLayerChanged += onSelectedLayerChanged;
        }

        child = GetChildById("colorSelected");
        if (child != null)
        {
            if (child is XUiC_Selector)
            {
                colorSelector = child as XUiC_Selector;
                colorSelector.OnSelectedIndexChanged += onSelectedColorIndexChanged;
            }
        }

        child = GetChildByType<XUiC_ColorPicker>();
        if (child != null)
        {
            colorPicker = child as XUiC_ColorPicker;
            colorPicker.OnSelectedColorChanged += onSelectedColorChanged;
        }

        child = GetChildById("archVTextLabel");
        if (child != null && child.ViewComponent is XUiV_Label)
        {
            textureLabel = child.ViewComponent as XUiV_Label;
        }

        child = GetChildById("archVTexName");
        if (child != null)
        {
            if (child.ViewComponent is XUiV_Label)
            {
                textureNameLabel = child.ViewComponent as XUiV_Label;
            }
        }
    }

    public void RegeneratePreview()
    {
        if (ArchetypePreviewWindow != null)
        {
            ArchetypePreviewWindow.UpdateSelectedArchetype();
        }
    }

    public override void OnOpen()
    {
        base.OnOpen();

        if (GameManager.Instance != null)
        {
            GameManager.Instance.windowManager.Open("hudCharacter", false, false, true);
        }

        // Loaded before the two refresh calls because both read SelectedArchetype together with
        // the preview's ShowClothing flag.
        SelectedArchetype = Archetypes.Instance.GetArchetype(ProfileSDF.CurrentProfileName());

        refreshSelectedColor();
        refreshTextureLabels();

        ArchetypePreviewWindow.ReloadData();
    }

    public override void OnClose()
    {
        base.OnClose();
        if (GameManager.Instance != null)
        {
            GameManager.Instance.windowManager.Close("hudCharacter");
        }
    }

    /// <summary>
    /// Writes the picked color into the first entry whose slot and layer match the selection and
    /// which has a color at selectedColorIndex. Clothing entries are tried first when shown, and
    /// base slots are searched only if no clothing entry took the color. The names "skin", "hair"
    /// and "eye" send the color to the archetype-wide value instead of the entry.
    /// </summary>
    private void onSelectedColorChanged(Color color)
    {
        bool usesColor = false;

        if (ArchetypePreviewWindow.archetypePreview.ShowClothing)
        {
            for (int i = 0; i < SelectedArchetype.PreviewSlots.Count; i++)
            {
                if (selectedSlot == (int)SelectedArchetype.PreviewSlots[i].EquipmentSlot)
                {
                    if (selectedLayer == (int)SelectedArchetype.PreviewSlots[i].EquipmentLayer)
                    {
                        if (selectedColorIndex < SelectedArchetype.PreviewSlots[i].Colors.Count)
                        {
                            usesColor = true;

                            string s = SelectedArchetype.PreviewSlots[i].Colors[selectedColorIndex];
                            switch (s)
                            {
                                case "skin":
                                    SelectedArchetype.SkinColor = color;
                                    break;
                                case "hair":
                                    SelectedArchetype.HairColor = color;
                                    break;
                                case "eye":
                                    SelectedArchetype.EyeColor = color;
                                    break;
                                default:
                                    // Stored as eight hex digits with alpha forced to FF; for
                                    // example pure red (1,0,0) becomes "FF0000FF", which
                                    // parseColorString reads back from its first six digits.
                                    Color32 color32 = color;
                                    SelectedArchetype.PreviewSlots[i].Colors[selectedColorIndex] = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", color32.r, color32.g, color32.b, 0xFF);
                                    break;
                            }
                            // Leaves the for loop, so only the first matching entry is changed.
                            break;
                        }
                    }
                }
            }
        }

        if (!usesColor)
        {
            for (int i = 0; i < SelectedArchetype.BaseSlots.Count; i++)
            {
                if (selectedSlot == (int)SelectedArchetype.BaseSlots[i].EquipmentSlot)
                {
                    if (selectedLayer == (int)SelectedArchetype.BaseSlots[i].EquipmentLayer)
                    {
                        if (selectedColorIndex < SelectedArchetype.BaseSlots[i].Colors.Count)
                        {
                            string s = SelectedArchetype.BaseSlots[i].Colors[selectedColorIndex];
                            switch (s)
                            {
                                case "skin":
                                    SelectedArchetype.SkinColor = color;
                                    break;
                                case "hair":
                                    SelectedArchetype.HairColor = color;
                                    break;
                                case "eye":
                                    SelectedArchetype.EyeColor = color;
                                    break;
                                default:
                                    Color32 color32 = color;
                                    SelectedArchetype.BaseSlots[i].Colors[selectedColorIndex] = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", color32.r, color32.g, color32.b, 0xFF);
                                    break;
                            }
                            break;
                        }
                    }
                }
            }
        }

        // Both steps run whether or not any entry matched the selection.
        RegeneratePreview();
        SelectedArchetype.HasChanges = true;
    }

    /// <summary>
    /// The three selector handlers only store their index and re-read the selection; nothing is
    /// written to the archetype until a color is picked.
    /// </summary>
    private void onSelectedColorIndexChanged(int newValue)
    {
        selectedColorIndex = newValue;
        refreshSelectedColor();
        refreshTextureLabels();
    }

    private void onSelectedLayerChanged(int newValue)
    {
        selectedLayer = newValue;
        refreshSelectedColor();
        refreshTextureLabels();
    }

    private void onSelectedSlotChanged(int newValue)
    {
        selectedSlot = newValue;
        refreshSelectedColor();
        refreshTextureLabels();
    }

    /// <summary>
    /// Uses the same lookup order as onSelectedColorChanged and returns at the first entry that has
    /// a color at selectedColorIndex; if none does, the picker keeps the color it showed before.
    /// </summary>
    private void refreshSelectedColor()
    {
        if (ArchetypePreviewWindow.archetypePreview.ShowClothing)
        {
            for (int i = 0; i < SelectedArchetype.PreviewSlots.Count; i++)
            {
                if (selectedSlot == (int)SelectedArchetype.PreviewSlots[i].EquipmentSlot && selectedLayer == (int)SelectedArchetype.PreviewSlots[i].EquipmentLayer)
                {
                    if (selectedColorIndex < SelectedArchetype.PreviewSlots[i].Colors.Count)
                    {
                        string s = SelectedArchetype.PreviewSlots[i].Colors[selectedColorIndex];
                        colorPicker.SelectedColor = getColorFromString(s, SelectedArchetype.HairColor, SelectedArchetype.EyeColor, SelectedArchetype.SkinColor);
                        return; 
                    }
                }
            }
        }
        
        for (int i = 0; i < SelectedArchetype.BaseSlots.Count; i++)
        {
            if (selectedSlot == (int)SelectedArchetype.BaseSlots[i].EquipmentSlot)
            {
                if (selectedLayer == (int)SelectedArchetype.BaseSlots[i].EquipmentLayer)
                {
                    if (selectedColorIndex < SelectedArchetype.BaseSlots[i].Colors.Count)
                    {
                        string s = SelectedArchetype.BaseSlots[i].Colors[selectedColorIndex];
                        colorPicker.SelectedColor = getColorFromString(s, SelectedArchetype.HairColor, SelectedArchetype.EyeColor, SelectedArchetype.SkinColor);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike the color lookup, this does not stop at a match, so later matching entries overwrite
    /// earlier ones. A clothing match suppresses the base search even when it has no texture at the
    /// index, and the texture name may then stay empty. With no match at all, both labels are
    /// cleared. Textures are indexed by the same selectedColorIndex as colors.
    /// </summary>
    private void refreshTextureLabels()
    {
        string slotName = "";
        string textureValue = "";
        bool usesTexture = false;
        if (ArchetypePreviewWindow.archetypePreview.ShowClothing)
        {
            for (int i = 0; i < SelectedArchetype.PreviewSlots.Count; i++)
            {
                if (selectedSlot == (int)SelectedArchetype.PreviewSlots[i].EquipmentSlot)
                {
                    if (selectedLayer == (int)SelectedArchetype.PreviewSlots[i].EquipmentLayer)
                    {
                        usesTexture = true;
                        slotName = SelectedArchetype.PreviewSlots[i].Name;
                        if (selectedColorIndex < SelectedArchetype.PreviewSlots[i].Textures.Count)
                        {
                            textureValue = SelectedArchetype.PreviewSlots[i].Textures[selectedColorIndex];
                        }
                    }
                }
            }
        }

        if (!usesTexture)
        {
            for (int i = 0; i < SelectedArchetype.BaseSlots.Count; i++)
            {
                if (selectedSlot == (int)SelectedArchetype.BaseSlots[i].EquipmentSlot)
                {
                    if (selectedLayer == (int)SelectedArchetype.BaseSlots[i].EquipmentLayer)
                    {
                        slotName = SelectedArchetype.BaseSlots[i].Name;
                        if (selectedColorIndex < SelectedArchetype.BaseSlots[i].Textures.Count)
                        {
                            textureValue = SelectedArchetype.BaseSlots[i].Textures[selectedColorIndex];
                        }
                    }
                }
            }
        }
        textureLabel.Text = slotName;
        textureNameLabel.Text = textureValue;
    }

    /// <summary>
    /// Resolves a stored color name: "white" and the three archetype-wide names are keywords, and
    /// anything else is parsed as a literal value.
    /// </summary>
    protected static Color getColorFromString(string color, Color hairColor, Color eyeColor, Color skinColor)
    {
        switch (color)
        {
            case "white":
                return Color.white;
            case "skin":
                return skinColor;
            case "hair":
                return hairColor;
            case "eye":
                return eyeColor;
            default:
                return parseColorString(color);
        }
    }

    /// <summary>
    /// Accepts comma-separated values, which are handed to Utils.ParseColor32, or hex with an
    /// optional "#" or "0x". Only the first six hex digits are read, so a trailing alpha like the
    /// one onSelectedColorChanged writes is ignored and alpha is always 255; "#FF8000FF" becomes
    /// "FF8000FF" and gives (255,128,0,255).
    /// </summary>
    protected static Color parseColorString(string color)
    {
        if (string.IsNullOrEmpty(color)) 
            return Color.white;
        if (color.Contains(","))
        {
            return Utils.ParseColor32(color);
        }
        // Length is checked before and after stripping prefixes, so "#FFF" and "0xFFFF" (which
        // becomes "FFFF") both fall back to white instead of reaching Substring.
        if (color.Length < 6)
            return Color.white;
        color = color.Replace("#", string.Empty).Replace("0x", string.Empty);
        if (color.Length < 6)
            return Color.white;
        // byte.Parse with HexNumber throws on non-hex characters such as "GG"; only empty or
        // too-short input falls back to white.
        byte red = byte.Parse(color.Substring(0, 2), NumberStyles.HexNumber);
        byte green = byte.Parse(color.Substring(2, 2), NumberStyles.HexNumber);
        byte blue = byte.Parse(color.Substring(4, 2), NumberStyles.HexNumber);
        return new Color32(red, green, blue, 0xff);
    }
}
