/*
 * Stores hub cells and rule settings as plain files under the save-game folder. Each grid position
 * gets one binary file in a Data subfolder of a per-world, per-game directory, and clients write
 * under an extra RWGCache folder. CreateHubCell generates a cell, and outside debug mode saves it
 * and reads it back through LoadHubCell. Raw byte access lets a server send a cell's file and a
 * client write it unchanged.
 */
using System.Text;
using System.IO;
using RWG2.Rules;

namespace RWG2
{
    public class PCRWGDataLoader : IRWGDataLoader
    {
        // How many hubcells will we allow to remain loaded
        int hubCellCacheCount = 11 * 11;

        public void LoadRWGMixer(RWGDataInfo rwgInfo)
        {
            // Do not load client data
            if (rwgInfo.isClient)
                return;

            // If there is no save directory or no rwg_block2.xml, the current rules are left as
            // they are.
            string savePath = GetSavePath(rwgInfo);
            if (!Directory.Exists(savePath))
                return;

            string filePath = string.Format(@"{0}/rwg_block2.xml", savePath);

            // If the LAN/Server doesn't have an rwg_block2.xml then just use the default settings
            if (!File.Exists(filePath))
            {
                return;
            }

            // Clears RWGRules.Instance before loading the file's rules.
            RulesFromXml.Cleanup();
            RulesFromXml.Load(new XmlFile(File.ReadAllBytes(filePath)));
        }

        /// <summary>
        /// Only overwrites an existing rwg_block2.xml, replacing its contents with the bytes of a
        /// fixed text; nothing is created when the file is absent.
        /// </summary>
        public void SaveRWGMixer(RWGDataInfo rwgInfo)
        {
            string savePath = GetSavePath(rwgInfo);
            if (!Directory.Exists(savePath))
                return;

            string folderPath = string.Format(@"{0}/rwg_block2.xml", savePath);
            if (File.Exists(folderPath))
            {
                FileStream fs = File.Create(folderPath);
                byte[] bytes = XmlFile.ToBytes("Saving DEPRECATED for V6");
                fs.Write(bytes, 0, bytes.Length);
                fs.Flush();
                fs.Close();
            }
        }

        public int GetMaxHubCellCacheCount()
        {
            return hubCellCacheCount;
        }

        public bool HubCellExists(Vector2i gridPosition, RWGDataInfo rwgInfo)
        {
            return File.Exists(GetFileName(gridPosition.x, gridPosition.y, rwgInfo));
        }

        public HubCell CreateHubCell(Vector2i gridPosition, RWGDataInfo rwgInfo, bool pregenCall = false)
        {
            HubCell hubCell = new HubCell(gridPosition);
            hubCell.GenerateVoronoiGraph(rwgInfo.seed);
            hubCell.GenerateDetails();

            // In debug mode nothing is saved, and the freshly generated cell is returned.
            if (!rwgInfo.isDebugMode)
            {
                // We don't save unless we're specifically in the Pregeneration function call
                if (pregenCall || (!rwgInfo.isPregenerating))
                {
                    // For example, during pregeneration a call with pregenCall false returns its
                    // cell unsaved, while outside pregeneration every call saves and reloads.
                    SaveHubCell(gridPosition, hubCell, rwgInfo);

                    // This will ensure that we are using the same cloned buffer of data as when it's loaded
                    return LoadHubCell(gridPosition, rwgInfo);
                }
            }

            return hubCell;
        }

        /// <summary>
        /// Opens the cell's file and fills a new HubCell from it. The reader is closed even if Read
        /// throws.
        /// </summary>
        public HubCell LoadHubCell(Vector2i gridPosition, RWGDataInfo rwgInfo)
        {
            BinaryReader fReader = new BinaryReader(File.OpenRead(GetFileName(gridPosition.x, gridPosition.y, rwgInfo)));

            HubCell hubCell = new HubCell(gridPosition);
            try
            {
                hubCell.Read(fReader);
            }
            finally
            {
                fReader.Close();
            }
            return hubCell;
        }

        public void SaveHubCell(Vector2i gridPosition, HubCell hubCell, RWGDataInfo rwgInfo)
        {
            // File.Create truncates any earlier file for this position.
            BinaryWriter fWriter = new BinaryWriter(File.Create(GetFileName(gridPosition.x, gridPosition.y, rwgInfo)));

            try
            {
                hubCell.Write(fWriter);

                fWriter.Flush();
            }
            finally
            {
                fWriter.Close();
            }
        }

        /// <summary>
        /// Returns the whole file as bytes, with the stream length cast to int.
        /// </summary>
        public byte[] GetHubCellBytes(Vector2i gridPosition, RWGDataInfo rwgInfo)
        {
            BinaryReader fReader = new BinaryReader(File.OpenRead(GetFileName(gridPosition.x, gridPosition.y, rwgInfo)));
            byte[] bytes = fReader.ReadBytes((int)fReader.BaseStream.Length);

            fReader.Close();

            return bytes;
        }

        /// <summary>
        /// BinaryWriter.Write(byte[]) writes the bytes with no length prefix, so the file matches
        /// what GetHubCellBytes returned on the sender.
        /// </summary>
        public void SetHubCellBytes(Vector2i gridPosition, RWGDataInfo rwgInfo, byte[] data)
        {
            BinaryWriter fWriter = new BinaryWriter(File.Create(GetFileName(gridPosition.x, gridPosition.y, rwgInfo)));
            fWriter.Write(data);
            fWriter.Flush();
            fWriter.Close();
        }

        /// <summary>
        /// Debug mode returns an empty path. Otherwise the Data folder is created on demand, and
        /// cell (-3, 4) maps to the save path plus /Data/-3_4.dat.
        /// </summary>
        private string GetFileName(int gridX, int gridZ, RWGDataInfo rwgInfo)
        {
            if (rwgInfo.isDebugMode)
                return string.Empty;

            if (!Directory.Exists(string.Format(@"{0}/Data", GetSavePath(rwgInfo))))
            {
                DirectoryInfo di = Directory.CreateDirectory(string.Format(@"{0}/Data", GetSavePath(rwgInfo)));
            }
            return string.Format(@"{0}/Data/{1}_{2}.dat", GetSavePath(rwgInfo), gridX, gridZ);
        }

        private string GetOldSavePath(RWGDataInfo rwgInfo)
        {
            return GamePrefs.GetString(EnumGamePrefs.SaveGameFolder) + "/RWG";
        }

        /// <summary>
        /// For world W and game G this gives SaveGameFolder/W/G on a server and
        /// SaveGameFolder/RWGCache/W/G on a client.
        /// </summary>
        private string GetSavePath(RWGDataInfo rwgInfo)
        {
            return GamePrefs.GetString(EnumGamePrefs.SaveGameFolder) +
                ((rwgInfo.isClient) ? @"/RWGCache" : string.Empty) + @"/" + rwgInfo.worldName + @"/" + rwgInfo.gameName;
        }
    }
}
