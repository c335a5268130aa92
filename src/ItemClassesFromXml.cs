/// <summary>
/// Creates an item-class entry for each non-null block with an id from 1 up to, but not including,
/// Block.ItemsStartHere. Each entry copies the block's id, name and stack size and is stored in
/// ItemClass.list under that id before Init runs.
/// </summary>
public class ItemClassesFromXml
{
    public static void CreateItemsFromBlocks()
    {
        for (int i = 1; i < Block.ItemsStartHere; i++)
        {
            if (Block.list[i] != null)
            {
                ItemClassBlock itemClassBlock = new ItemClassBlock();
                itemClassBlock.SetId(Block.list[i].blockID);
                itemClassBlock.SetName(Block.list[i].GetBlockName());
                itemClassBlock.Stacknumber = new DataItem<int>(Block.list[i].Stacknumber);
                ItemClass.list[itemClassBlock.Id] = itemClassBlock;
                itemClassBlock.Init();
            }
        }
    }
}
