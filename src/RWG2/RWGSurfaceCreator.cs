/*
 * Builds a low-resolution coloured height mesh of the generated world on this GameObject.
 * CreateGrid makes sure the mesh components exist, turns off shadow and probe lighting, and then
 * samples the biome provider's height and biome colour on a square grid to build one quad per grid
 * step. Each vertex is coloured with the biome colour, darkened or brightened by its height.
 * toColor turns the packed biome colour into a Unity Color.
 */
using UnityEngine;
using System.Collections.Generic;
using RWG2.MathUtils;
using DeJson;
using RWG2.Rules;

namespace RWG2 {
  public class RWGSurfaceCreator : MonoBehaviour {
    Mesh mesh;
    MeshFilter meshFilter;
    MeshRenderer meshRenderer;
    
    /// <summary>
    /// wSize sets both the extent of the area, in cells, and the sampling step. If RWGCore has no
    /// instance, the mesh is cleared and left empty.
    /// </summary>
    public void CreateGrid(int wSize){
      meshFilter = GetComponent<MeshFilter> ();
      if (meshFilter == null)
        meshFilter = gameObject.AddComponent<MeshFilter> ();
      
      meshRenderer = GetComponent<MeshRenderer> ();
      if (meshRenderer == null)
        meshRenderer = gameObject.AddComponent<MeshRenderer> ();
      
      
      if (meshRenderer != null) {
        meshRenderer.receiveShadows = false;
        meshRenderer.useLightProbes = false;
        meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
      }
      
      
      // The mesh is created once and reused on later calls.
      if (mesh == null) {
        mesh = new Mesh ();
        mesh.name = "BiomeMesh";
        GetComponent<MeshFilter> ().mesh = mesh;
      }
      
      if (meshRenderer != null) {
        Material[] sharedMaterials = new Material[1];
        // The vertex-colour material is loaded from Resources on every call.
        sharedMaterials[0] = UnityEngine.Resources.Load("Textures/BiomeVertexColorMaterial", typeof(Material)) as Material;
        meshRenderer.sharedMaterials = sharedMaterials;
      }
      
      List<Vector3> newVertices = new List<Vector3>();
      List<int> newTriangles = new List<int>();
      List<Color> newColors = new List<Color>();
      
      if (RWGCore.Instance != null) {
        // Sets the sampling step to 64 units per wSize, or 16 when wSize is 0.
        int size = wSize * 64;
        if (size == 0) {
          size = 16;
        }
        float mapScale = 0.1f;
        int vcount = 0;
        int lastVcount = 0;
        int cellSize = RWGRules.Instance.CurrentRuleset.CellSize;
        // For example, with wSize 2 and CellSize 1024 the step is 128 and x runs from -2560 to
        // 3072. That gives 45 samples per axis and 2025 quads.
        for (int x = -wSize * cellSize - (cellSize / 2); x <= wSize * cellSize + cellSize; x += size) {
          for (int z = -wSize * cellSize - (cellSize / 2); z <= wSize * cellSize + cellSize; z += size) {
            
            float height1 = RWGCore.Instance.biomeProvider.GetFinalWorldHeightAt((x), (z));
            float height2 = RWGCore.Instance.biomeProvider.GetFinalWorldHeightAt((x + size), (z));
            float height3 = RWGCore.Instance.biomeProvider.GetFinalWorldHeightAt((x), (z + size));
            float height4 = RWGCore.Instance.biomeProvider.GetFinalWorldHeightAt((x + size), (z + size));
            
            // Each quad gets four vertices of its own, not shared with its neighbours, and all
            // three axes are scaled by 0.1.
            newVertices.Add(new Vector3((x), height1, (z)) * mapScale);
            newVertices.Add(new Vector3((x + size), height2, (z)) * mapScale);
            newVertices.Add(new Vector3((x), height3, (z + size)) * mapScale);
            newVertices.Add(new Vector3((x + size), height4, (z + size)) * mapScale);
            
            // Two triangles per quad use the quad's vertices 0,2,1 and 1,2,3, offset by quad index
            // times 4.
            newTriangles.Add(0 + (vcount * 4));
            newTriangles.Add(2 + (vcount * 4));
            newTriangles.Add(1 + (vcount * 4));
            
            newTriangles.Add(1 + (vcount * 4));
            newTriangles.Add(2 + (vcount * 4));
            newTriangles.Add(3 + (vcount * 4));
            
            // Brightness factor for each corner. For example, a height of 102 gives 102/255 + 0.25
            // = 0.65.
            float colorFix = (height1 / 255.0f) + 0.25f;
            float colorFix2 = (height2 / 255.0f) + 0.25f;
            float colorFix3 = (height3 / 255.0f) + 0.25f;
            float colorFix4 = (height4 / 255.0f) + 0.25f;
            
            float temp;
            Color color = toColor( RWGCore.Instance.biomeProvider.GetBiomeAt(x, z, out temp).m_uiColor) * new Color(colorFix, colorFix, colorFix, 1);
            Color color2 = toColor(RWGCore.Instance.biomeProvider.GetBiomeAt(x + size, z, out temp).m_uiColor) * new Color(colorFix2, colorFix2, colorFix2, 1);
            Color color3 = toColor(RWGCore.Instance.biomeProvider.GetBiomeAt(x, z + size, out temp).m_uiColor) * new Color(colorFix3, colorFix3, colorFix3, 1);
            Color color4 = toColor(RWGCore.Instance.biomeProvider.GetBiomeAt(x + size, z + size, out temp).m_uiColor) * new Color(colorFix4, colorFix4, colorFix4, 1);
            
            newColors.Add(color);
            newColors.Add(color2);
            newColors.Add(color3);
            newColors.Add(color4);
            
            vcount++;
          }
        }
      }

      // Clearing first stops the old triangle indices from pointing past the end of a shorter new
      // vertex array while the arrays are being assigned.
      mesh.Clear();
      mesh.vertices = newVertices.ToArray();
      mesh.triangles = newTriangles.ToArray();
      mesh.colors = newColors.ToArray();
    }
    
    
    /// <summary>
    /// Builds an opaque Color32 from bytes taken out of the packed value by right shifts. Each byte
    /// cast keeps only the low 8 bits of its shifted value.
    /// </summary>
    Color toColor(uint packedColor){
      byte red = (byte)((packedColor >> 24));
      byte green = (byte)((packedColor >> 16));
      byte blue = (byte)((packedColor >> 8));
      byte alpha = (byte)((packedColor >> 0));
      return new Color32(green, blue, alpha, 255);
    }
  }

}
