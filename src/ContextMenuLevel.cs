/*
 * Builds one level of an item context menu at runtime. Initialize finds the level's child widgets,
 * asks the subclass for its entries through GetMenuItems and creates one item component per entry
 * under the item table. It then sizes the background, collider, divider and items to fit before
 * placing the level on screen. Subclasses shape the result through the virtual hooks (header use
 * and text, extra widths, size limits, open point) and through PostInitialize, which runs once
 * layout is done. The ellipsis widths are static, so every level shares them, and CraftData holds
 * static crafting state shared across levels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class ContextMenuLevel : MonoBehaviour
{
    protected UIContextMenuManager contextMenuManager;
    protected GameObject prefabContextMenuItem;
    protected UISprite background;
    protected UILabel lblHeader;
    protected UISprite divider;
    protected UITable itemTabel;
    protected BoxCollider levelCollider;
    protected List<ContextMenuItem> contextMenuItems;
    protected Vector3 openPoint = Vector3.zero;
    protected Vector2 openPointFlipOffsets = Vector2.zero;
    public GameObject parentContextMenuLevel;
    public GameObject childContextMenuLevel;
    /// <summary>
    /// Pixel width of a "..." label, measured on the first truncation and then reused by every
    /// level; zero means it has not been measured yet.
    /// </summary>
    private static int headerEllipsisWidth;
    private static int itemEllipsisWidth;

    public void Initialize(UIContextMenuManager _contextMenuManager, GameObject _prefabContextMenuItem, Vector3 _openPoint, Vector2 _openPointFlipOffsets)
    {
        this.contextMenuManager = _contextMenuManager;
        this.prefabContextMenuItem = _prefabContextMenuItem;
        this.openPoint = _openPoint;
        this.openPointFlipOffsets = _openPointFlipOffsets;
        // With no item, no stack or an empty stack, the menu is hidden and nothing below runs, so
        // the widget fields and contextMenuItems stay unset.
        if ((contextMenuManager.GetItem() == null) || (contextMenuManager.GetItem().GetItemStack() == null) || (contextMenuManager.GetItem().GetItemStack().IsEmpty()))
        {
            UIContextMenuManager.HideContextMenu();
        }
        else
        {
            this.background = base.transform.Find("Background").GetComponent<UISprite>();
            this.lblHeader = base.transform.Find("Header").GetComponent<UILabel>();
            this.divider = base.transform.Find("Divider").GetComponent<UISprite>();
            this.itemTabel = base.transform.Find("ItemTable").GetComponent<UITable>();
            this.levelCollider = base.transform.Find("LevelColliderParent").Find("LevelCollider").GetComponent<BoxCollider>();
            // Setting transform.parent keeps the world transform, which is why localScale and
            // localPosition are set again once sizing is done.
            base.transform.parent = contextMenuManager.transform;
            // The collider panel sits one step and the item table two steps above this level's
            // panel, so items draw and sort above the collider; sortingOrder repeats the same
            // offsets plus 100.
            int depth = base.gameObject.GetComponent<UIPanel>().depth;
            UIPanel panel = this.levelCollider.transform.parent.gameObject.GetComponent<UIPanel>();
            panel.depth = depth + 1;
            panel.sortingOrder = 100 + (depth + 1);
            panel = this.itemTabel.gameObject.GetComponent<UIPanel>();
            panel.depth = depth + 2;
            panel.sortingOrder = 100 + (depth + 2);
            int menuWidth = 0;
            if (this.UseHeader())
            {
                this.lblHeader.gameObject.SetActive(true);
                this.divider.gameObject.SetActive(true);
                this.lblHeader.text = this.GetHeaderText();
                // menuWidth keeps the larger of its current value and the header width plus
                // GetMenuHeaderExtraWidth; here it starts at 0, so the header always sets it.
                menuWidth = (this.lblHeader.width + this.GetMenuHeaderExtraWidth()) <= menuWidth ? menuWidth : (this.lblHeader.width + this.GetMenuHeaderExtraWidth());
                if (!this.IgnoreItemSizeMaxLimits() && (menuWidth > 240)) // Max menu level size.
                {
                    string headerText;
                    // The ellipsis width is measured once by swapping the label text to "..." and
                    // restoring it.
                    if (ContextMenuLevel.headerEllipsisWidth == 0)
                    {
                        headerText = this.lblHeader.text;
                        this.lblHeader.text = "...";
                        ContextMenuLevel.headerEllipsisWidth = this.lblHeader.width;
                        this.lblHeader.text = headerText;
                    }
                    // Cuts enough average-width characters to cover the overflow plus the
                    // ellipsis: header width 200 plus extra 70 gives 270 and an excess of 30; with
                    // 20 characters charWidth is 10, and an ellipsis width of 12 gives (30 + 12) /
                    // 10 = 4 characters removed before "..." is appended.
                    int excessWidth = menuWidth - 240;
                    int charWidth = this.lblHeader.width / this.lblHeader.text.Length;
                    int length = (excessWidth + ContextMenuLevel.headerEllipsisWidth) / charWidth;
                    this.lblHeader.text = this.lblHeader.text.Remove(this.lblHeader.text.Length - length, length) + "...";
                    // After a cut the running width is replaced by the shortened header's width
                    // rather than maxed.
                    menuWidth = this.lblHeader.width + this.GetMenuHeaderExtraWidth();
                }
            }
            else
            {
                this.lblHeader.gameObject.SetActive(false);
                this.divider.gameObject.SetActive(false);
            }
            List<ContextMenuItemData> menuItems = this.GetMenuItems();
            this.contextMenuItems = new List<ContextMenuItem>(menuItems.Count);
            for (int i = 0; i < menuItems.Count; i++)
            {
                // The entry's type is added as a component to a fresh prefab copy and cast to
                // ContextMenuItem, so every type in GetMenuItems must derive from it.
                ContextMenuItem item = (ContextMenuItem)UnityEngine.Object.Instantiate<GameObject>(this.prefabContextMenuItem).AddComponent(menuItems[i].type);
                // The name is the type name plus a two-digit index counted from 1; for example,
                // the third entry of type NGUIContextMenuItemDrop becomes
                // NGUIContextMenuItemDrop_03. Subclasses can find children by these names.
                item.name = menuItems[i].type.Name + "_" + (i + 1).ToString("00");
                item.transform.parent = this.itemTabel.transform;
                item.Initialize(this.contextMenuManager, this, menuItems[i].metaData);
                this.contextMenuItems.Add(item);
                // Items with empty label text neither widen the level nor get truncated.
                if (item.GetContentLabel().text.Length > 0)
                {
                    // These are the same max-then-truncate steps as the header, but they use the
                    // item extra width and the separately cached item ellipsis width. After a cut,
                    // the running width becomes this item's trimmed width, even if an earlier item
                    // was wider.
                    menuWidth = (item.GetItemWidth() + this.GetMenuItemExtraWidth()) <= menuWidth ? menuWidth : (item.GetItemWidth() + this.GetMenuItemExtraWidth());
                    if (!this.IgnoreItemSizeMaxLimits() && (menuWidth > 240)) // Max menu level size.
                    {
                        if (ContextMenuLevel.itemEllipsisWidth == 0)
                        {
                            string itemText = item.GetContentLabel().text;
                            item.GetContentLabel().text = "...";
                            ContextMenuLevel.itemEllipsisWidth = item.GetContentLabel().width;
                            item.GetContentLabel().text = itemText;
                        }
                        int excessWidth = menuWidth - 240;
                        int charWidth = item.GetContentLabel().width / item.GetContentLabel().text.Length;
                        int trimLength = (excessWidth + ContextMenuLevel.itemEllipsisWidth) / charWidth;
                        item.GetContentLabel().text = item.GetContentLabel().text.Remove(item.GetContentLabel().text.Length - trimLength, trimLength) + "...";
                        menuWidth = item.GetItemWidth() + this.GetMenuItemExtraWidth();
                    }
                }
            }
            // Each item adds its label height plus the table's vertical padding on both sides; for
            // example, three 20-pixel labels with padding.y 2 give 72.
            int itemsHeight = 0;
            for (int j = 0; j < this.contextMenuItems.Count; j++)
            {
                itemsHeight += this.contextMenuItems[j].GetContentLabel().height + (((int) this.itemTabel.padding.y) * 2);
            }
            // Height is the top space (48 with a header, 8 without) plus the items plus 8 at the
            // bottom, so the example above gives 128 with a header.
            this.background.height = (this.UseHeader() ? 48 : 8) + itemsHeight + 8;
            int width = this.background.width;
            this.background.width = menuWidth;
            // Odd widths drop by one to become even, then rise to at least 180 unless the subclass
            // ignores minimum limits: 215 becomes 214 and 150 becomes 180.
            this.background.width = (this.background.width % 2f) != 0f ? (this.background.width - 1) : this.background.width;
            this.background.width = !this.IgnoreItemSizeMinLimits() ? ((this.background.width >= 180) ? this.background.width : 180) : this.background.width;
            // width now holds the change from the prefab's width, for example 214 - 180 = 34. It
            // may be negative and is passed on to the divider and every item.
            width = this.background.width - width;
            this.levelCollider.gameObject.AddComponent<UIInputRelay>().receiver = this;
            // The level's origin is its top centre, so the collider is centred half the height
            // below it and spans the full background.
            this.levelCollider.center = new Vector3(0f, this.background.height * 0.5f * -1f, 0f);
            this.levelCollider.size = new Vector3(this.background.width, this.background.height, 1f);
            // The item table starts 4 units in from the left edge; without a header it sits at -8,
            // which matches the 8-unit top space used for the height.
            this.itemTabel.transform.localPosition = new Vector3((this.background.width * 0.5f) * -1f + 4f, this.UseHeader() ? this.itemTabel.transform.localPosition.y : -8, 0f);
            this.divider.width = this.divider.width + width;
            for (int k = 0; k < this.contextMenuItems.Count; k++)
            {
                this.contextMenuItems[k].ApplyPostWidthDifference(width);
            }
            // Position is computed only after sizing, because GetMenuOpenPoint and
            // RepositionMenuInsideScreen read the final background width and height.
            base.transform.localScale = new Vector3(1f, 1f, 1f);
            base.transform.localPosition = this.GetMenuOpenPoint();
            this.PostInitialize();
            for (int m = 0; m < this.contextMenuItems.Count; m++)
            {
                this.contextMenuItems[m].PostInitialize();
            }
        }
    }

    protected abstract List<ContextMenuItemData> GetMenuItems();

    /// <summary>
    /// Blocks return the block's localized name with no quality. Otherwise the name is wrapped in
    /// the quality format string. An explicit quality is used only if the item class has quality,
    /// and -1 falls back to the quality of the stack the menu was opened on.
    /// </summary>
    public string GetItemName(int _itemValueType, int _quality = -1, bool _useQualityColoring = false)
    {
        ItemClass itemClass = ItemClass.GetForId(_itemValueType);
        if (itemClass.IsBlock())
        {
            int type = Block.GetBlockValue(itemClass.GetItemName()).type;
            return Block.list[type].GetLocalizedBlockName();
        }
        string localizedItemName = itemClass.GetLocalizedItemName();
        if (_quality != -1)
        {
            if (itemClass.HasQuality)
            {
                localizedItemName = string.Format(QualityInfo.GetQualityLevelName(_quality, _useQualityColoring), localizedItemName);
            }
        }
        else if (this.contextMenuManager.GetItemStack().itemValue.HasQuality)
        {
            localizedItemName = string.Format(QualityInfo.GetQualityLevelName(this.contextMenuManager.GetItemStack().itemValue.Quality, _useQualityColoring), localizedItemName);
        }
        return localizedItemName;
    }

    protected Vector3 RepositionMenuInsideScreen(Vector3 _menuLevelPosition, Vector2 _flipOffsets = new Vector2())
    {
        // Bottom-right screen corner in UI units with the screen centre as origin: half the screen
        // size scaled by the pixel ratio factor, with y negated.
        Vector3 screenCorner = new Vector3(Screen.width * 0.5f * UIContextMenuManager.GetPixelRatioFactor(), Screen.height * 0.5f * UIContextMenuManager.GetPixelRatioFactor() * -1f, 0f);
        // The parent's width is used only when more than one level is open, so a flipped submenu
        // clears the level it came from.
        UISprite parentBackground = (this.contextMenuManager.GetMenuLevelCount() <= 1) ? null : this.contextMenuManager.GetSecondTopMostMenuLevel().transform.Find("Background").GetComponent<UISprite>();
        // If the right edge would pass the corner, x flips left by this width, plus the parent's
        // width, plus the flip offset. If the bottom would pass the corner, y moves up by the
        // height plus the offset. Example: corner x 960, x 900, width 200, parent width 220 and
        // offset 0 give 1100 > 960, so x becomes 480.
        return new Vector3((_menuLevelPosition.x + this.background.width) <= screenCorner.x ? _menuLevelPosition.x : (((_menuLevelPosition.x - this.background.width) - ((parentBackground != null) ? parentBackground.width : 0)) + _flipOffsets.x), (_menuLevelPosition.y - this.background.height) >= screenCorner.y ? _menuLevelPosition.y : ((_menuLevelPosition.y + this.background.height) + _flipOffsets.y), _menuLevelPosition.z);
    }

    protected virtual void ResetMenuItemsHoverTimer()
    {
        for (int i = 0; i < this.contextMenuItems.Count; i++)
        {
            this.contextMenuItems[i].SendMessage("ResetHoverTimer");
        }
    }

    protected virtual void ResetMenuItemsHoverState()
    {
        for (int i = 0; i < this.contextMenuItems.Count; i++)
        {
            this.contextMenuItems[i].SendMessage("ResetHoverState");
        }
    }

    /// <summary>
    /// Hover over this level and hover relayed from a child level send the same message to every
    /// item.
    /// </summary>
    protected virtual void OnHover(bool _isHovering)
    {
        for (int i = 0; i < this.contextMenuItems.Count; i++)
        {
            this.contextMenuItems[i].SendMessage("ChildContextMenuLevelHover", _isHovering);
        }
    }

    protected virtual void OnChildMenuLevelHover(bool _isHovering)
    {
        for (int i = 0; i < this.contextMenuItems.Count; i++)
        {
            this.contextMenuItems[i].SendMessage("ChildContextMenuLevelHover", _isHovering);
        }
    }

    protected virtual Vector3 GetMenuOpenPoint()
    {
        // openPoint is converted with this level's transform and shifted right by half the width,
        // so the left edge rather than the top centre lands on the point before screen clamping.
        Vector3 localPosition = base.transform.InverseTransformPoint(this.openPoint);
        localPosition.x += this.background.width * 0.5f;
        return this.RepositionMenuInsideScreen(localPosition, this.openPointFlipOffsets);
    }

    /// <summary>
    /// Defaults: header shown, 70 extra header width, 36 extra item width, both size limits
    /// enforced and empty header text; subclasses override these to change layout.
    /// </summary>
    protected virtual bool UseHeader()
    {
        return true;
    }

    protected virtual int GetMenuHeaderExtraWidth()
    {
        return 70;
    }

    protected virtual int GetMenuItemExtraWidth()
    {
        return 0x24;
    }

    protected virtual bool IgnoreItemSizeMaxLimits()
    {
        return false;
    }

    protected virtual bool IgnoreItemSizeMinLimits()
    {
        return false;
    }

    protected virtual string GetHeaderText()
    {
        return string.Empty;
    }

    /// <summary>
    /// Hook run at the end of Initialize after every item exists under the item table, before any
    /// item's own PostInitialize; it does nothing by default.
    /// </summary>
    protected virtual void PostInitialize()
    {
    }

    /// <summary>
    /// Static crafting state shared by all levels and cleared as a whole by Reset; every field
    /// starts null.
    /// </summary>
    public static class CraftData
    {
        public static Dictionary<int, int> inventoryItems;
        public static List<RecipeInfo> craftableRecipes;
        public static ContextMenuLevel.CraftData.RecipeInfo selectedRecipe;
        public static string selectedCategory;
        public static List<RecipeInfo> basicsRecipes;
        public static List<RecipeInfo> buildingRecipes;
        public static List<RecipeInfo> resourcesRecipes;
        public static List<RecipeInfo> ammoWeaponsRecipes;
        public static List<RecipeInfo> toolsTrapsRecipes;
        public static List<RecipeInfo> foodCookingRecipes;
        public static List<RecipeInfo> medicineRecipes;
        public static List<RecipeInfo> clothingRecipes;
        public static List<RecipeInfo> forgingMoldsRecipes;
        public static List<RecipeInfo> furnitureDecorRecipes;
        public static List<RecipeInfo> miscellaneousRecipes;

        public static void Reset()
        {
            inventoryItems = null;
            craftableRecipes = null;
            selectedRecipe = null;
            selectedCategory = null;
            basicsRecipes = null;
            buildingRecipes = null;
            resourcesRecipes = null;
            ammoWeaponsRecipes = null;
            toolsTrapsRecipes = null;
            foodCookingRecipes = null;
            medicineRecipes = null;
            clothingRecipes = null;
            forgingMoldsRecipes = null;
            furnitureDecorRecipes = null;
            miscellaneousRecipes = null;
        }

        public class RecipeInfo
        {
            public Recipe recipe;
            public ItemStack[] recipeIngredients;
            public bool canCraft;
            public int maxCraftCount = -1;

            /// <summary>
            /// Summed ingredients are stored as an array at construction; canCraft starts false and
            /// maxCraftCount starts at -1.
            /// </summary>
            public RecipeInfo(Recipe _recipe)
            {
                this.recipe = _recipe;
                this.recipeIngredients = _recipe.GetIngredientsSummedUp().ToArray();
            }
        }
    }

    /// <summary>
    /// Pairs the component type to add to an item prefab with that item's metadata. The default
    /// metadata is the zero-initialised struct, since a new() default argument is allowed only for
    /// value types.
    /// </summary>
    public struct ContextMenuItemData
    {
        public Type type;
        public ContextMenuItemMetaData metaData;

        public ContextMenuItemData(Type _menuItemType, ContextMenuItemMetaData _metaData = new ContextMenuItemMetaData())
        {
            this.type = _menuItemType;
            this.metaData = _metaData;
        }
    }
}
