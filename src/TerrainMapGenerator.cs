/*
 * Renders a 1024×1024 colour image of the terrain centred on the local player and saves it as
 * terrainmap.png. GenerateTerrain requests every chunk the area touches and blocks the calling
 * thread until all of them are available. It then copies height, surface block, density and biome
 * for each column into flat grids, derives a shading normal per pixel from those grids, and asks
 * each surface block for its map colour. GetNormal reads grids that the fill pass writes, so it
 * must only run after that pass. The grids and colour arrays are fields that are reused across
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;
public class TerrainMapGenerator
{
    private const int WIDTH = 1024;
    private const int HEIGHT = 1024;
    private int tempRegionStartX;
    private int tempRegionStartZ;
    /// <summary>
    /// Pixel buffers with stride WIDTH, where row j holds the columns at z offset j;
    /// Texture2D.SetPixels reads them row by row for a 1024-wide image.
    /// </summary>
    private Color[] colors_r = new Color[WIDTH*HEIGHT];
    private Color[] colors_n = new Color[WIDTH*HEIGHT];

    /// <summary>
    /// Sample grids are one larger than the image on each axis and indexed x + z*(WIDTH+1), so
    /// GetNormal can read the +1 neighbour of the last pixel (index 1024) without leaving the
    /// array.
    /// </summary>
    int[] heightmap = new int[(WIDTH+1)*(HEIGHT+1)];
    float[] groundDensitiesAvg = new float[(WIDTH+1)*(HEIGHT+1)];
    float[] groundDensities = new float[(WIDTH+1)*(HEIGHT+1)];
    BlockValue[] bvs = new BlockValue[(WIDTH+1)*(HEIGHT+1)];
    BiomeDefinition[] biomes = new BiomeDefinition[(WIDTH+1)*(HEIGHT+1)];
    int[] localBiomes = new int[(WIDTH+1)*(HEIGHT+1)];

    public TerrainMapGenerator() {
    }

    public void GenerateTerrain(IChunkProvider _chunkProvider) {
        // The sampled area starts 512 blocks before the player on both axes, so the 1025 samples
        // run from player-512 to player+512.
        this.tempRegionStartX = GameManager.Instance.World.GetLocalPlayer().GetBlockPosition().x - 512;
        this.tempRegionStartZ = GameManager.Instance.World.GetLocalPlayer().GetBlockPosition().z - 512;

        MicroStopwatch ms = new MicroStopwatch();
        long millis = ms.ElapsedMilliseconds;

        // Scales region coordinates to block coordinates; at 1 every sample is one block.
        int RESULUTION_FACTOR = 1;
        
        // Holds the chunk keys already requested, so each chunk is requested once even though up
        // to 256 columns map to it.
        HashSet<long> requestedChunks = new HashSet<long>();
        
        for (int x = 0; x < WIDTH + 1; x++) {
            for (int z = 0; z < HEIGHT + 1; z++) {
                int blockX = (tempRegionStartX + x) * RESULUTION_FACTOR;
                int blockZ = (tempRegionStartZ + z) * RESULUTION_FACTOR;

                long key = WorldChunkCache.MakeChunkKey(blockX >> 4, blockZ >> 4);

                if (!requestedChunks.Contains(key)) {
                    requestedChunks.Add(key);
                    _chunkProvider.RequestChunk(blockX >> 4, blockZ >> 4);
                }
            }
        }
        Log.Out("Requesting chunks took " + (ms.ElapsedMilliseconds - millis));
        millis = ms.ElapsedMilliseconds;

        // Polls until GetChunkSync returns a chunk for every requested key, sleeping 300 ms on
        // each pass including the last. The whole load blocks the calling thread, and the fill
        // pass below relies on it because that pass dereferences each chunk without a null check.
        bool generating = false;
        do {
            generating = false;
            foreach(long chunkKey in requestedChunks) {
                Chunk chunk = (Chunk)GameManager.Instance.World.GetChunkSync(chunkKey);
                if(chunk == null) {
                    generating = true;
                    break;
                }
            }
            System.Threading.Thread.Sleep(300);
        } while(generating);

        Log.Out("Waiting chunks took " + (ms.ElapsedMilliseconds - millis));
        millis = ms.ElapsedMilliseconds;

        for (int x = 0; x < WIDTH + 1; x++){
            for (int z = 0; z < HEIGHT + 1; z++){
                int blockX = (tempRegionStartX + x) * RESULUTION_FACTOR;
                int blockZ = (tempRegionStartZ + z) * RESULUTION_FACTOR;

                long key = WorldChunkCache.MakeChunkKey(blockX >> 4, blockZ >> 4);

                // This chunk is non-null only because the wait loop confirmed every key this
                // column maps to.
                Chunk chunk = (Chunk)GameManager.Instance.World.GetChunkSync(key);

                // The chunk getters below take coordinates converted by World.toBlockXZ, not the
                // world coordinates used for the key.
                int localX = World.toBlockXZ(blockX);
                int localZ = World.toBlockXZ(blockZ);
                BiomeDefinition biome = GameManager.Instance.World.Biomes.GetBiome(chunk.GetBiomeId(localX, localZ));
                biomes[x + (z * (WIDTH + 1))] = biome;
                heightmap[x + (z * (WIDTH + 1))] = chunk.GetHeight(localX, localZ);
                // The surface block and the density are both read at the column's height, so they
                // describe the top block.
                bvs[x + (z * (WIDTH + 1))] = chunk.GetBlock(localX, heightmap[x + (z * (WIDTH + 1))], localZ);
                
                sbyte d;
                d = chunk.GetDensity(localX, heightmap[x + (z * (WIDTH + 1))], localZ);
                // Maps the signed density to 1 + d/128: d = -128 gives 0, d = 0 gives 1, and d =
                // 64 gives 1.5. GetNormal subtracts this value from the height.
                groundDensitiesAvg[x + (z * (WIDTH + 1))] = 1.0f - d / -128.0f; 
                localBiomes[x + (z * (WIDTH + 1))] = biome.m_Id; 
            }
        }
        Log.Out("Filling grids took " + (ms.ElapsedMilliseconds - millis));
        millis = ms.ElapsedMilliseconds;
        
        // Only the 1024×1024 pixels are shaded; the extra grid row and column serve only as
        // neighbours. Pixels whose biome is null or has no layers are skipped, and they keep
        // whatever the colour arrays already held, which is transparent black on first use.
        for (int i = 0; i < WIDTH; i++) {
            for (int j = 0; j < HEIGHT; j++) {
                BiomeDefinition BiomeDefinition = biomes[i + (j * (WIDTH + 1))];
                if (BiomeDefinition == null) {
                    continue;
                }
                if(BiomeDefinition.m_Layers.Count == 0) {
                    continue;
                }
                int position_height = heightmap[i + (j * (WIDTH + 1))];
                int localBiome = localBiomes[i + (j * (WIDTH + 1))];
                float basedist = groundDensities[i + (j * (WIDTH + 1))];
                BlockValue bv = bvs[i + (j * (WIDTH + 1))];
                Vector3 normal = Vector3.up;
                // Liquid surfaces keep a straight-up normal. Other blocks take the triangle toward
                // the +z and +x neighbours; away from the low edges (i or j zero), they use the
                // average of four triangles, because only there are the -1 neighbours in range.
                if (!Block.list[bv.type].blockMaterial.IsLiquid) {
                    normal = GetNormal(i, j, 0, 1, 1, 0);
                    if (i > 0 && j > 0) {
                        Vector3 normal2 = GetNormal(i, j, 0, -1, -1, 0);
                        Vector3 normal3 = GetNormal(i, j, 1, 1, 1, -1);
                        Vector3 normal4 = GetNormal(i, j, -1, -1, -1, 1);
                        normal = (normal + normal2 + normal3 + normal4)*0.25f;
                        normal = normal.normalized;
                    }
                }
                // Reorders the components to (z, x, y) before they are encoded and passed to
                // GetMapColor.
                normal = new Vector3(normal.z, normal.x, normal.y);

                // Encodes each component from [-1,1] to [0,1]: -1 gives 0, 0 gives 0.5, and 1
                // gives 1.
                colors_n[i + (j * WIDTH)] = new Color((normal.x + 1) / 2.0f, (normal.y + 1) / 2.0f, (normal.z + 1) / 2.0f, 1.0f);
                colors_r[i + (j * WIDTH)] = Block.list[bv.type].GetMapColor(bv, normal, position_height);
                // Forces the map colour to be opaque, whatever alpha GetMapColor returned.
                colors_r[i + (j * WIDTH)] = new Color(colors_r[i + (j * WIDTH)].r, colors_r[i + (j * WIDTH)].g, colors_r[i + (j * WIDTH)].b, 1.0f);
            }
        }

        Log.Out("Generating maps took " + (ms.ElapsedMilliseconds - millis));
        millis = ms.ElapsedMilliseconds;

        Texture2D map = new Texture2D(WIDTH, HEIGHT);
        map.SetPixels(colors_r);
        map.Apply();
        Utils.SaveTexture(map, "terrainmap.png");
        // The texture is destroyed once saved, so only the colour arrays outlive the call.
        Object.Destroy(map);
    }


    /// <summary>
    /// Returns the normal of the triangle from sample (x, z) to the neighbours at offsets (x0, z0)
    /// and (x1, z1), with each height lowered by groundDensitiesAvg. The offset pairs are ordered
    /// so flat ground comes out as (0,1,0). For example, for (0,1,1,0) the cross of (0,0,1) and
    /// (1,0,0) is (0,1,0), and for (1,1,1,-1) the cross of (1,0,1) and (1,0,-1) is (0,2,0), which
    /// normalises to (0,1,0).
    /// </summary>
    Vector3 GetNormal(int x, int z, int x0, int z0, int x1, int z1)
    {
        Vector3 normal = Vector3.up;


        float basePointA = heightmap[x + z * (WIDTH + 1)] - groundDensitiesAvg[x + z * (WIDTH + 1)];

        float pointA = heightmap[x + x0 + (z + z0) * (WIDTH + 1)] - groundDensitiesAvg[x + x0 + (z + z0) * (WIDTH + 1)];
        float pointB = heightmap[x + x1 + (z + z1) * (WIDTH + 1)] - groundDensitiesAvg[x + x1 + (z + z1) * (WIDTH + 1)];
        Vector3 p1 = new Vector3(x0, pointA, z0) - new Vector3(0, basePointA, 0);
        Vector3 p2 = new Vector3(x1, pointB, z1) - new Vector3(0, basePointA, 0);
        normal = Vector3.Cross(p1, p2);
        normal = normal.normalized;
        return normal;
    }
}
