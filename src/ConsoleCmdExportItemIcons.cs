/*
 * Exports each sprite of the prebaked icon atlas as its own PNG file. It finds the /GUI/Icons/
 * object and its DynamicUIAtlas, then reads the atlas descriptor for the sprite rectangles and
 * loads the atlas texture. Each rectangle is copied into a new texture, encoded and written as
 * <sprite name>.png under the item_icons game directory. Each failed step prints its own message
 * and stops the export.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdExportItemIcons : ConsoleCmdAbstract
{
    public override string GetDescription()
    {
        return "[DEBUG FEATURE]: Export all item icons that exist in the game, mostly for your own information. Saved to your install folder/item_icons.";
    }

    public override string GetHelp()
    {
        return "Usage:\n Take no arguments. Exports to GameData folder.";
    }

    public override string[] GetCommands()
    {
        return new string[]
        {
            "export_icons"
        };
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        string path = Utils.GetGameDir("item_icons");
        GameObject iconsObject = GameObject.Find("/GUI/Icons/");
        if (iconsObject == null)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("/GUI/Icons/: Could not find object.");
            return;
        }
        DynamicUIAtlas atlas = iconsObject.GetComponent<DynamicUIAtlas>();
        if (atlas == null)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("/GUI/Icons/: Could not find DynamicUIAtlas component.");
            return;
        }
        string prebakedAtlas = atlas.PrebakedAtlas;
        List<UISpriteData> list;
        int width;
        int height;
        if (!DynamicUIAtlasTools.ReadPrebakedAtlasDescriptor(prebakedAtlas, out list, out width, out height))
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("/GUI/Icons/: Unexpected error loading atlas descriptor.");
            return;
        }
        Texture2D texture2D;
        if (!DynamicUIAtlasTools.ReadPrebakedAtlasTexture(prebakedAtlas, out texture2D))
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("/GUI/Icons/: Unexpected error loading atlas texture.");
            return;
        }
        // An existing item_icons directory stops the export, so nothing is overwritten. The loaded
        // atlas texture is unloaded on this path as well as after the loop.
        if (System.IO.Directory.Exists(path))
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("A directory named '" + path + "' already exists. Please delete it first.");
            Resources.UnloadAsset(texture2D);
            return;
        }
        System.IO.DirectoryInfo directoryInfo = System.IO.Directory.CreateDirectory(path);
        foreach (UISpriteData uispriteData in list)
        {
            string name = uispriteData.name;
            // The ARGB32 texture without mipmaps is exactly the sprite's size and holds the copied
            // pixels. It is destroyed after its PNG is written.
            Texture2D texture2D2 = new Texture2D(uispriteData.width, uispriteData.height, TextureFormat.ARGB32, false);
            // Sprite y counts from the top, but GetPixels counts rows from the bottom. The start
            // row is therefore the atlas height minus the sprite height minus y: a 64-pixel-high
            // sprite at y 0 in a 1024-high atlas starts at row 960.
            texture2D2.SetPixels(texture2D.GetPixels(uispriteData.x, texture2D.height - uispriteData.height - uispriteData.y, uispriteData.width, uispriteData.height));
            byte[] bytes = texture2D2.EncodeToPNG();
            System.IO.File.WriteAllBytes(path + "/" + name + ".png", bytes);
            UnityEngine.Object.Destroy(texture2D2);
        }
        Resources.UnloadAsset(texture2D);
    }
}
