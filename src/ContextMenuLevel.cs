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
    private static int headerEllipsisWidth;
    private static int itemEllipsisWidth;

    public void Initialize(UIContextMenuManager _contextMenuManager, GameObject _prefabContextMenuItem, Vector3 _openPoint, Vector2 _openPointFlipOffsets)
    {
        this.contextMenuManager = _contextMenuManager;
        this.prefabContextMenuItem = _prefabContextMenuItem;
        this.openPoint = _openPoint;
        this.openPointFlipOffsets = _openPointFlipOffsets;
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
            base.transform.parent = contextMenuManager.transform;
            UIPanel component = base.gameObject.GetComponent<UIPanel>();
            int depth = component.depth;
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
                menuWidth = (this.lblHeader.width + this.GetMenuHeaderExtraWidth()) <= menuWidth ? menuWidth : (this.lblHeader.width + this.GetMenuHeaderExtraWidth());
                if (!this.IgnoreItemSizeMaxLimits() && (menuWidth > 240)) // Max menu level size.
                {
                    string text;
                    if (ContextMenuLevel.headerEllipsisWidth == 0)
                    {
                        text = this.lblHeader.text;
                        this.lblHeader.text = "...";
                        ContextMenuLevel.headerEllipsisWidth = this.lblHeader.width;
                        this.lblHeader.text = text;
                    }
                    int num4 = menuWidth - 240;
                    int num5 = this.lblHeader.width / this.lblHeader.text.Length;
                    int length = (num4 + ContextMenuLevel.headerEllipsisWidth) / num5;
                    this.lblHeader.text = this.lblHeader.text.Remove(this.lblHeader.text.Length - length, length) + "...";
                    menuWidth = this.lblHeader.width + this.GetMenuHeaderExtraWidth();
                }
            }
            else
            {
                this.lblHeader.gameObject.SetActive(false);
                this.divider.gameObject.SetActive(false);
            }
            List<ContextMenuItemData> list = this.GetMenuItems();
            this.contextMenuItems = new List<ContextMenuItem>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                ContextMenuItem item = (ContextMenuItem)UnityEngine.Object.Instantiate<GameObject>(this.prefabContextMenuItem).AddComponent(list[i].type);
                item.name = list[i].type.Name + "_" + (i + 1).ToString("00");
                item.transform.parent = this.itemTabel.transform;
                item.Initialize(this.contextMenuManager, this, list[i].metaData);
                this.contextMenuItems.Add(item);
                if (item.GetContentLabel().text.Length > 0)
                {
                    menuWidth = (item.GetItemWidth() + this.GetMenuItemExtraWidth()) <= menuWidth ? menuWidth : (item.GetItemWidth() + this.GetMenuItemExtraWidth());
                    if (!this.IgnoreItemSizeMaxLimits() && (menuWidth > 240)) // Max menu level size.
                    {
                        if (ContextMenuLevel.itemEllipsisWidth == 0)
                        {
                            string text2 = item.GetContentLabel().text;
                            item.GetContentLabel().text = "...";
                            ContextMenuLevel.itemEllipsisWidth = item.GetContentLabel().width;
                            item.GetContentLabel().text = text2;
                        }
                        int num7 = menuWidth - 240;
                        int num8 = item.GetContentLabel().width / item.GetContentLabel().text.Length;
                        int num9 = (num7 + ContextMenuLevel.itemEllipsisWidth) / num8;
                        item.GetContentLabel().text = item.GetContentLabel().text.Remove(item.GetContentLabel().text.Length - num9, num9) + "...";
                        menuWidth = item.GetItemWidth() + this.GetMenuItemExtraWidth();
                    }
                }
            }
            int num3 = 0;
            for (int j = 0; j < this.contextMenuItems.Count; j++)
            {
                num3 += this.contextMenuItems[j].GetContentLabel().height + (((int) this.itemTabel.padding.y) * 2);
            }
            this.background.height = (this.UseHeader() ? 48 : 8) + num3 + 8;
            int width = this.background.width;
            this.background.width = menuWidth;
            this.background.width = (this.background.width % 2f) != 0f ? (this.background.width - 1) : this.background.width;
            this.background.width = !this.IgnoreItemSizeMinLimits() ? ((this.background.width >= 180) ? this.background.width : 180) : this.background.width;
            width = this.background.width - width;
            this.levelCollider.gameObject.AddComponent<UIInputRelay>().receiver = this;
            this.levelCollider.center = new Vector3(0f, ((float) this.background.height) * 0.5f * -1f, 0f);
            this.levelCollider.size = new Vector3((float) this.background.width, (float) this.background.height, 1f);
            this.itemTabel.transform.localPosition = new Vector3((((float) this.background.width) * 0.5f) * -1f + 4f, this.UseHeader() ? this.itemTabel.transform.localPosition.y : ((float) -8), 0f);
            this.divider.width = this.divider.width + width;
            for (int k = 0; k < this.contextMenuItems.Count; k++)
            {
                this.contextMenuItems[k].ApplyPostWidthDifference(width);
            }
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

    public string GetItemName(int _itemValueType, int _quality = -1, bool _useQualityColoring = false)
    {
        ItemClass forId = ItemClass.GetForId(_itemValueType);
        if (forId.IsBlock())
        {
            int type = Block.GetBlockValue(forId.GetItemName()).type;
            return Block.list[type].GetLocalizedBlockName();
        }
        string localizedItemName = forId.GetLocalizedItemName();
        if (_quality != -1)
        {
            if (forId.HasQuality)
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
        Vector3 vector = new Vector3(((float) Screen.width) * 0.5f * UIContextMenuManager.GetPixelRatioFactor(), ((float) Screen.height) * 0.5f * UIContextMenuManager.GetPixelRatioFactor() * -1f, 0f);
        UISprite component = (this.contextMenuManager.GetMenuLevelCount() <= 1) ? null : this.contextMenuManager.GetSecondTopMostMenuLevel().transform.Find("Background").GetComponent<UISprite>();
        return new Vector3((_menuLevelPosition.x + this.background.width) <= vector.x ? _menuLevelPosition.x : (((_menuLevelPosition.x - this.background.width) - ((component != null) ? component.width : 0)) + _flipOffsets.x), (_menuLevelPosition.y - this.background.height) >= vector.y ? _menuLevelPosition.y : ((_menuLevelPosition.y + this.background.height) + _flipOffsets.y), _menuLevelPosition.z);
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
        Vector3 localPosition = base.transform.InverseTransformPoint(this.openPoint);
        localPosition.x += ((float) this.background.width) * 0.5f;
        return this.RepositionMenuInsideScreen(localPosition, this.openPointFlipOffsets);
    }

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

    protected virtual void PostInitialize()
    {
    }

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

            public RecipeInfo(Recipe _recipe)
            {
                this.recipe = _recipe;
                this.recipeIngredients = _recipe.GetIngredientsSummedUp().ToArray();
            }
        }
    }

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
