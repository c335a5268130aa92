/*
 * Hosts the assemble window and its part grid and, on open, feeds both the item taken from
 * XUi.Instance.AssembleItem. On close it clears that shared model and, after the current frame,
 * reopens the crafting window through the window selector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XUiC_AssembleWindowGroup : XUiController
{
  public static string ID = "windowAssembleItem";
  private XUiC_AssembleWindow assembleWindow;
  private XUiC_ItemPartStackGrid partGrid;
  private XUiC_WindowNonPagingHeader header;
  private ItemStack itemStack;

  public ItemStack ItemStack
  {
    get
    {
      return this.itemStack;
    }
    // Pushes the stack to both children, setting CurrentItem before SetParts loads the stack's
    // parts and then linking the grid to the assemble window; Init must have found both children
    // first.
    set
    {
      this.itemStack = value;
      this.assembleWindow.ItemStack = value;
      this.partGrid.CurrentItem = value;
      this.partGrid.SetParts(this.itemStack.itemValue.Parts);
      this.partGrid.AssembleWindow = this.assembleWindow;
    }
  }

  public override void Init()
  {
    base.Init();
    this.assembleWindow = this.GetChildByType<XUiC_AssembleWindow>();
    this.partGrid = this.GetChildByType<XUiC_ItemPartStackGrid>();
    this.header = this.GetChildByType<XUiC_WindowNonPagingHeader>();
  }

  public override bool OpenBackpackOnOpen()
  {
    return true;
  }

  public override void OnOpen()
  {
    base.OnOpen();
    this.ItemStack = XUi.Instance.AssembleItem.CurrentItem;
    if (this.header != null)
      this.header.SetHeader("Assemble Item");
    if (GameManager.Instance.windowManager.IsWindowOpen("windowpaging"))
      GameManager.Instance.windowManager.Close("windowpaging");
    if (GameManager.Instance.windowManager.IsWindowOpen("selection"))
      GameManager.Instance.windowManager.Close("selection");
    XUiC_ItemInfoWindow childByType = XUi.Instance.GetChildByType<XUiC_ItemInfoWindow>();
    // Marks the source stack controller as selected, so the model's CurrentItemStackController
    // must be set before this window opens.
    XUi.Instance.AssembleItem.CurrentItemStackController.Selected = true;
  }

  public override void OnClose()
  {
    base.OnClose();
    XUiM_AssembleItem assembleItem = XUi.Instance.AssembleItem;
    assembleItem.CurrentItem = null;
    assembleItem.CurrentItemStackController = null;
    Coroutine coroutine = GameManager.Instance.StartCoroutine(this.showCraftingLater());
  }

  /// <summary>
  /// Waits for the end of the frame so the crafting window opens only after this close has
  /// finished.
  /// </summary>
  protected IEnumerator showCraftingLater()
  {
    yield return new WaitForEndOfFrame();
    XUiC_WindowSelector.OpenSelectorAndWindow("crafting");
    XUiC_WindowSelector.OverrideClose = true;
  }
}
