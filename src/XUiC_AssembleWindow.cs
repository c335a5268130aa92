/*
 * Shows one item for assembly: it holds the ItemStack being edited, renders the item into a render
 * texture for the "assemblyItem" view, and supplies icon, name, quality and degradation values to
 * UI bindings. Setting ItemStack or opening the window points the render texture system at the
 * item's render object, creating the system on first use and retargeting it afterwards. OnClose
 * then cleans the system up.
 */
using System;
using UnityEngine;

public partial class XUiC_AssembleWindow : XUiController
{
    /// <summary>
    /// Starts as a clone of the empty stack, so bindings and IsEmpty checks work before any item is
    /// assigned.
    /// </summary>
    private ItemStack itemStack = ItemStack.Empty.Clone();
    private ItemClass itemClass;
    private XUiController btnBack;
    private XUiV_Texture itemTexture;
    private RenderTextureSystem renderTextureSystem = new RenderTextureSystem();
    /// <summary>
    /// Type id of the item currently being rendered, or -1 when none is.
    /// </summary>
    private int currentItemType = -1;
    private bool refreshPending;
    private GameObject itemGameObject;
    private bool previewDirty = false;
    private GameObject previewObject;

    /// <summary>
    /// Setting this also sets refreshPending, which marks the window for a refresh.
    /// </summary>
    public bool IsPreviewDirty
    {
        get
        {
            return previewDirty;
        }
        set
        {
            previewDirty = value;
            refreshPending = true;
        }
    }

    /// <summary>
    /// The render texture is created only while ParentGO is null, and later assignments reuse it
    /// through SetTarget. An empty stack gets a blank GameObject as its target, placed 0.5 to the
    /// left, and resets currentItemType to -1. Bindings are refreshed in every case.
    /// </summary>
    public ItemStack ItemStack
    {
        get
        {
            return itemStack;
        }
        set
        {
            itemStack = value;
            itemClass = ((!itemStack.IsEmpty()) ? ItemClass.GetForId(itemStack.itemValue.type) : null);
            if (itemClass != null || itemStack.IsEmpty())
            {
                if (!itemStack.IsEmpty())
                {
                    if (itemClass.MeshFile != null)
                    {
                        if (renderTextureSystem.ParentGO == null)
                        {
                            renderTextureSystem.Create("assemblyItem", GetItemRenderObject(), new Vector3(0f, 0f, 5f), new Vector3(0f, 0f, 3f), itemTexture.Size, false);
                        }
                        else
                        {
                            renderTextureSystem.SetTarget(GetItemRenderObject(), new Vector3(0f, 0f, 5f));
                        }
                        currentItemType = itemStack.itemValue.type;
                        UnityEngine.Object.Destroy(previewObject.gameObject);
                    }
                }
                else
                {
                    if (renderTextureSystem.ParentGO == null)
                    {
                        renderTextureSystem.Create("assemblyItem", new GameObject(), new Vector3(-0.5f, 0f, 5f), new Vector3(0f, 0f, 3f), itemTexture.Size, false);
                    }
                    else
                    {
                        renderTextureSystem.SetTarget(new GameObject(), new Vector3(-0.5f, 0f, 5f));
                    }
                    currentItemType = -1;
                }
            }
            RefreshBindings();
        }
    }

    public override void Init()
    {
        base.Init();
        XUiController childById = GetChildById("assemblyItem");
        if (childById != null)
        {
            itemTexture = (XUiV_Texture)childById.ViewComponent;
        }
        btnBack = GetChildById("btnBackItemAssemble");
        // btnBack is used without a null check, so the layout must contain btnBackItemAssemble.
        btnBack.OnPress += new XUiEvent_OnPressEventHandler(onBackPressed);
    }

    /// <summary>
    /// Closes every open window, not only this one.
    /// </summary>
    private void onBackPressed(XUiController _sender, EventArgs _e)
    {
        bool r = GameManager.Instance.windowManager.CloseAllOpenWindows();
        
    }

    /// <summary>
    /// Fills the named binding and returns true, or returns false for unknown field names. With no
    /// item, the defaults are empty text, white "255,255,255,255", degradation "0" and quality "1".
    /// </summary>
    public override bool GetBindingValue(ref string value, BindingItem binding)
    {
        bool hasItem = !itemStack.IsEmpty();
        string fieldName = binding.FieldName;
        if (fieldName != null)
        {
            switch (fieldName)
            {
                case "itemicon":
                    value = string.Empty;
                    if (hasItem)
                    {
                        if (itemClass != null)
                        {
                            // A custom icon takes precedence over the class icon name.
                            if (itemClass.CustomIcon != null)
                            {
                                value = itemClass.CustomIcon.Value;
                                return true;
                            }
                        }

                        value = itemClass.GetIconName();
                    }
                    return true;
                case "itemname":
                    value = ((!hasItem) ? string.Empty : itemClass.localizedName);
                    return true;
                case "itemqualitycolor":
                    value = "255,255,255,255";
                    if (hasItem)
                    {
                        Color32 color = QualityInfo.GetQualityColor(itemStack.itemValue.Quality);
                        value = string.Format("{0},{1},{2},{3}", color.r, color.g, color.b, color.a);
                    }
                    return true;
                case "itemdegradation":
                    // Fraction of uses left: MaxUseTimes 100 and UseTimes 25 give (100 - 25) / 100
                    // = 0.75.
                    value = ((!hasItem) ? "0" : (((float)itemStack.itemValue.MaxUseTimes - (float)itemStack.itemValue.UseTimes) / (float)itemStack.itemValue.MaxUseTimes).ToString());
                    return true;
                case "itemquality":
                    value = ((!hasItem) ? "1" : itemStack.itemValue.Quality.ToString());
                    return true;
                case "assembleTitle":
                    value = Localization.Get("xuiAssembleItemTitle", string.Empty);
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Re-derives itemClass from the current stack, because the stack may have been assigned while
    /// the window was closed, and then queues a refresh.
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();
        itemClass = ((!itemStack.IsEmpty()) ? ItemClass.GetForId(itemStack.itemValue.type) : null);
        if (itemClass != null)
        {
            if (!itemStack.IsEmpty())
            {
                if (itemClass.MeshFile != null)
                {
                    if (renderTextureSystem.ParentGO == null)
                    {
                        renderTextureSystem.Create("assemblyItem", GetItemRenderObject(), new Vector3(0f, 0f, 5f), new Vector3(0f, 0f, 3f), itemTexture.Size, false);
                    }
                    else
                    {
                        renderTextureSystem.SetTarget(GetItemRenderObject(), new Vector3(0f, 0f, 5f));
                    }
                    currentItemType = itemStack.itemValue.type;
                    UnityEngine.Object.Destroy(previewObject.gameObject);
                }
            }
            else
            {
                if (renderTextureSystem.ParentGO == null)
                {
                    renderTextureSystem.Create("assemblyItem", new GameObject(), new Vector3(0f, 0f, 5f), new Vector3(0f, 0f, 3f), itemTexture.Size, false);
                }
                else
                {
                    renderTextureSystem.SetTarget(new GameObject(), new Vector3(0f, 0f, 5f));
                }
                currentItemType = -1;
            }
        }
        refreshPending = true;
    }

    public override void OnClose()
    {
        // Render texture resources are released before the base close logic runs.
        renderTextureSystem.Cleanup(); base.OnClose();
    }
}
