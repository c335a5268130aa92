/*
 * Renders preview images of blocks, pooled block models and held items into a texture. It uses a
 * private camera that sees only layer 11, two lights and a render texture, all created by the
 * constructor. Each render method poses the camera and its subject, renders, points
 * RenderTexture.active at the result and, in the editor, copies it into the caller's texture with
 * background pixels made transparent. The constructor changes the water shader on shared
 * materials, so Cleanup must follow to restore it and destroy the objects. Camera pose, field of
 * view and light settings carry over between calls.
 */
using System;
using System.IO;
using UnityEngine;

public class RenderChunkMeshToTexture {
    public RenderChunkMeshToTexture(int _texW, int _texH) {
        texW = _texW;
        texH = _texH;
        goCamera = new GameObject("RenderBlockToTextureCamera");
        goCamera.AddComponent<Camera>();
        goCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
        goCamera.GetComponent<Camera>().backgroundColor = RenderChunkMeshToTexture.colorBackground;
        goCamera.GetComponent<Camera>().depth = -1f;
        // 2048 is bit 11 alone, so the camera draws only objects on layer 11, which is the layer
        // every preview object here is given.
        goCamera.GetComponent<Camera>().cullingMask = 2048;
        goCamera.GetComponent<Camera>().hdr = true;
        goCamera.GetComponent<Camera>().renderingPath = RenderingPath.DeferredShading;
        goBlockBase = new GameObject("RenderBlockToTextureParent");
        goBlockBase.layer = 11;
        goAmbientLight = new GameObject("RenderBlockToTextureAmbientLight");
        goAmbientLight.layer = 11;
        goAmbientLight.AddComponent<Light>();
        goAmbientLight.GetComponent<Light>().intensity = 0.8f;
        goAmbientLight.GetComponent<Light>().type = LightType.Point;
        goAmbientLight.transform.position = new Vector3(0f, 3f, -2f);
        goMainLight = new GameObject("RenderBlockToTextureMainLight");
        goMainLight.layer = 11;
        Light light = goMainLight.AddComponent<Light>();
        goMainLight.GetComponent<Light>().intensity = 1.2f;
        goMainLight.GetComponent<Light>().type = LightType.Directional;
        goMainLight.transform.position = new Vector3(7f, 2f, 0f);
        goMainLight.transform.localEulerAngles = new Vector3(45f, -90f, 0f);
        // The shaders are saved before the water shader is replaced below; without this order
        // Cleanup could not restore the water material, whose change affects every user of these
        // shared materials.
        origShaders = new Shader[MeshDescription.meshes.Length];
        for (int i = 0; i < origShaders.Length; i++) {
            origShaders[i] = MeshDescription.meshes[i].material.shader;
        }
        // Replace the water shader with the default shader
        MeshDescription.meshes[MeshDescription.MESH_WATER].material.shader = MeshDescription.meshes[MeshDescription.MESH_OPAQUE].material.shader;
        this.meshFilters = new MeshFilter[MeshDescription.meshes.Length][];
        this.meshRenderers = new MeshRenderer[MeshDescription.meshes.Length][];
        this.meshColliders = new MeshCollider[MeshDescription.meshes.Length];
        this.meshes = new VoxelMesh[MeshDescription.meshes.Length];
        // One child object per mesh description index sits under goBlockBase, so moving, scaling
        // or hiding the base moves, scales or hides all block geometry at once; only element 0 of
        // each filter and renderer array is used later.
        for (int i = 0; i < MeshDescription.meshes.Length; i++) {
            GameObject meshObject = new GameObject("RenderBlockToTextureMesh" + i);
            meshObject.layer = 11;
            meshObject.transform.parent = this.goBlockBase.transform;
            meshObject.transform.localEulerAngles = Vector3.zero;
            this.meshes[i] = VoxelMesh.Create(i, MeshDescription.meshes[i].meshType);
            VoxelMesh.CreateMeshFilter(i, 0, meshObject, string.Empty, false, out this.meshFilters[i], out this.meshRenderers[i], out this.meshColliders[i]);
        }
        // The third argument gives the render texture a 16-bit depth buffer.
        renderTexture = new RenderTexture(texW, texH, 16);
        renderTexture.Create();
    }

    public void RenderBlock(BlockValue _blockValue, Texture2D _targetTexture) {
        this.goBlockBase.SetActive(true);
        goCamera.GetComponent<Camera>().fieldOfView = 37f;
        goCamera.transform.position = new Vector3(1.5f, 3f, -1.5f);
        // The camera aims at the centre of the unit cell starting at cubeMin, which is (0, 1.5,
        // 0).
        goCamera.transform.LookAt(cubeMin + (Vector3.one / 2));
        // Meshes are cleared first so geometry from the previous block does not build up in them.
        for (int i = 0; i < MeshDescription.meshes.Length; i++) {
            this.meshes[i].ClearMesh();
        }
        BlockShape shape = Block.list[_blockValue.type].shape;
        this.goBlockBase.transform.localRotation = shape.GetPreviewRotation();
        this.goBlockBase.transform.position = shape.GetPreviewPosition();
        // With a Preview.Scale property the base is scaled and lowered by 1.05 times the scale
        // after the shape's preview position is applied; a scale of 2 lowers it by 2.1.
        if (Block.list[_blockValue.type].Properties.Values.ContainsKey("Preview.Scale")) {
            float scale = Utils.ParseFloat(Block.list[_blockValue.type].Properties.Values["Preview.Scale"]);
            this.goBlockBase.transform.localScale = new Vector3(scale, scale, scale);
            this.goBlockBase.transform.position -= new Vector3(0f, 1.05f * scale, 0f);
        }
        else {
            // Without the property the position is reset to the origin, replacing the shape's
            // preview position, while the preview rotation is kept.
            this.goBlockBase.transform.localScale = Vector3.one;
            this.goBlockBase.transform.position = Vector3.zero;
        }
        shape.renderFull(_blockValue, cubeMin, null, new LightingAround(9, 9, 0), this.meshes);
        for (int i = 0; i < MeshDescription.meshes.Length; i++) {
            // The editor path writes into the shared mesh, creating one the first time; in a
            // player the filter's own mesh is used.
            if (Application.isEditor) {
                if (this.meshFilters[i][0].sharedMesh == null) {
                    this.meshFilters[i][0].sharedMesh = new Mesh();
                }
                this.meshes[i].CopyToMesh(this.meshFilters[i][0].sharedMesh, this.meshFilters[i][0], this.meshRenderers[i][0], 0);
            }
            else {
                this.meshes[i].CopyToMesh(this.meshFilters[i][0].mesh, this.meshFilters[i][0], this.meshRenderers[i][0], 0);
            }
        }

        goCamera.GetComponent<Camera>().targetTexture = renderTexture;
        goCamera.GetComponent<Camera>().Render();
        // Read pixels to texture
        RenderTexture.active = renderTexture;
        // Outside the editor the target texture is not written.
        if (Application.isEditor) {
            RenderChunkMeshToTexture.UseRenderResultAndSetAlphaChannel(_targetTexture, renderTexture.width, renderTexture.height);
        }

        // Hiding the base keeps this block out of later item or model renders, which draw
        // everything on layer 11.
        this.goBlockBase.SetActive(false);
    }

    public void RenderBlockModelEntity(BlockValue _blockValue, Texture2D _targetTexture) {
        // The cast throws if the block's shape is not a model entity shape.
        string modelName = ((BlockShapeModelEntity)(Block.list[_blockValue.type].shape)).modelName;
        GameObject model = GameObjectPool.Instance.GetObjectForType(modelName, false);

        model.transform.parent = null;
        model.transform.position = Vector3.zero;
        model.transform.rotation = Quaternion.AngleAxis(90f, Vector3.up);
        model.SetActive(true);
        // The model must be on layer 11 or the culling mask hides it.
        Utils.SetLayerRecursively(model, 11);

        goCamera.GetComponent<Camera>().fieldOfView = 40f;
        
        // The box starts inverted, so the first Encapsulate makes min and max equal to the first
        // vertex; only vertices within 1000 units of the origin on each axis can be enclosed.
        Bounds bounds = new Bounds() {
            min = new Vector3(1000f, 1000f, 1000f),
            max = new Vector3(-1000f, -1000f, -1000f)
        };
        foreach (MeshFilter meshFilter in model.GetComponentsInChildren<MeshFilter>()) {
            foreach (Vector3 vertex in meshFilter.sharedMesh.vertices) {
                // MultiplyVector applies the renderer's rotation and scale but no translation, so
                // each mesh's vertices are placed about the origin rather than at their child
                // offsets.
                Vector3 rotatedVertex = meshFilter.GetComponent<Renderer>().localToWorldMatrix.MultiplyVector(vertex);
                bounds.Encapsulate(rotatedVertex);
            }
        }

        goCamera.transform.position = new Vector3(10f, 10f, -10f);
        Vector3 center = bounds.center;
        // A negative centre height is mirrored, so a centre at y -0.4 makes the camera aim at y
        // 0.4.
        if (center.y < 0) {
            center.y = -center.y;
        }
        goCamera.transform.LookAt(center);

        Log.Out(model.name + " " + bounds);

        // Fitting looks only at the screen positions of the box's min and max corners, not all
        // eight corners.
        bool fovChanged = false;
        // Narrows the field of view by one degree while both corners stay more than 5 pixels
        // inside every edge. If the first check fails the loop stops; after one narrowing it runs
        // all 39 checks, narrowing whenever the margin still holds.
        for (int i = 38; i >= 0; i--) {
            Vector3 pixelMin = goCamera.GetComponent<Camera>().WorldToScreenPoint(bounds.min);
            Vector3 pixelMax = goCamera.GetComponent<Camera>().WorldToScreenPoint(bounds.max);
            if (pixelMin.x > 5f && pixelMin.y > 5f && pixelMax.x < goCamera.GetComponent<Camera>().pixelWidth - 5 && pixelMax.y < goCamera.GetComponent<Camera>().pixelHeight - 5) {
                Log.Out(" zoom out " + pixelMin + " " + pixelMax + " " + goCamera.GetComponent<Camera>().fieldOfView);
                goCamera.GetComponent<Camera>().fieldOfView -= 1f;
                fovChanged = true;
            }
            if (!fovChanged) {
                break;
            }
        }
        // Widens by one degree, undoing the last narrowing step; if narrowing stopped at 30 the
        // view returns to 31.
        goCamera.GetComponent<Camera>().fieldOfView += 1f;
        fovChanged = false;
        // Widens by one degree while either corner falls outside the pixel area, for up to 71
        // steps, with the same stop rule as the first loop.
        for (int i = 70; i >= 0; i--) {
            Vector3 pixelMin = goCamera.GetComponent<Camera>().WorldToScreenPoint(bounds.min);
            Vector3 pixelMax = goCamera.GetComponent<Camera>().WorldToScreenPoint(bounds.max);
            if (pixelMin.x < 0f || pixelMin.y < 0f || pixelMax.x > goCamera.GetComponent<Camera>().pixelWidth || pixelMax.y > goCamera.GetComponent<Camera>().pixelHeight) {
                Log.Out(" zoom out " + pixelMin + " " + pixelMax + " " + goCamera.GetComponent<Camera>().fieldOfView);
                goCamera.GetComponent<Camera>().fieldOfView += 1f;
                fovChanged = true;
            }
            if (!fovChanged) {
                break;
            }
        }

        goCamera.GetComponent<Camera>().targetTexture = renderTexture;
        goCamera.GetComponent<Camera>().Render();
        // Read pixels to texture
        RenderTexture.active = renderTexture;
        if (Application.isEditor) {
            RenderChunkMeshToTexture.UseRenderResultAndSetAlphaChannel(_targetTexture, renderTexture.width, renderTexture.height);
        }
        
        model.transform.parent = null;
        // The model is destroyed at once rather than handed back to the pool.
        UnityEngine.Object.DestroyImmediate( model );
    }

    public void RenderItem(int _zoom, Texture2D _targetTexture, Transform _cameraPosition, Transform _cameraTarget, bool _reparentCamera) {
        if (_cameraPosition != null) {
            goCamera.GetComponent<Camera>().fieldOfView = 34;
            // This turns the caller's transform a half turn about its own up axis on every call,
            // so two calls with the same transform cancel out.
            _cameraPosition.localRotation = Quaternion.AngleAxis(180f, _cameraPosition.up) * _cameraPosition.localRotation;
            goCamera.transform.parent = _cameraPosition;
            goCamera.transform.localPosition = Vector3.zero;
            goCamera.transform.localEulerAngles = Vector3.zero;
            // The near plane is pulled close so an item right in front of the camera is not
            // clipped.
            goCamera.GetComponent<Camera>().nearClipPlane = 0.01f;
            // The main light copies the camera's pose, so the item is lit from the viewer's
            // direction.
            goMainLight.transform.position = goCamera.transform.position;
            goMainLight.transform.eulerAngles = goCamera.transform.eulerAngles;
            goMainLight.GetComponent<Light>().intensity = 0.9f;
        }
        else {
            // Larger zoom gives a narrower view: zoom 5 gives 30 degrees, and zoom 35 or more
            // gives a field of view of zero or less.
            goCamera.GetComponent<Camera>().fieldOfView = 35 - _zoom;
            goCamera.transform.parent = null;
            // The camera looks straight down from 3 units above the origin and is then turned to a
            // yaw of -45 degrees while keeping its pitch.
            goCamera.transform.position = new Vector3(0f, 3f, 0f);
            goCamera.transform.LookAt(new Vector3(0f, 0f, 0f));
            goCamera.transform.eulerAngles = new Vector3(goCamera.transform.eulerAngles.x, -45f, goCamera.transform.eulerAngles.z);
            goMainLight.transform.position = new Vector3(7f, 2f, 0f);
            goMainLight.transform.localEulerAngles = new Vector3(45f, -90f, 0f);
            // The light's intensity is changed here and in the branch above, and RenderBlock does
            // not reset it, so it carries into later block renders.
            goMainLight.GetComponent<Light>().intensity = 0.6f;
            goMainLight.transform.position = new Vector3(7f, 2f, 0f);
            goMainLight.transform.localEulerAngles = new Vector3(45f, -90f, 0f);
        }

        goCamera.GetComponent<Camera>().targetTexture = renderTexture;
        goCamera.GetComponent<Camera>().Render();

        // Read pixels to texture
        RenderTexture.active = renderTexture;
        if (Application.isEditor) {
            RenderChunkMeshToTexture.UseRenderResultAndSetAlphaChannel(_targetTexture, renderTexture.width, renderTexture.height);
        }

        // Without reparenting the camera stays a child of the given transform and follows it in
        // later renders.
        if (_reparentCamera) {
            goCamera.transform.parent = null;
        }
    }

    public void Cleanup() {
        // Restores the shader of each shared material, including the water material changed by the
        // constructor.
        for (int i = 0; i < origShaders.Length; i++) {
            MeshDescription.meshes[i].material.shader = origShaders[i];
        }
        // Detaching the render texture from the camera and from RenderTexture.active comes before
        // it is destroyed.
        goCamera.GetComponent<Camera>().targetTexture = null;
        RenderTexture.active = null;
        for (int i = 0; i < this.meshFilters.Length; i++) {
            Mesh mesh = this.meshFilters[i][0].sharedMesh;
            if (mesh != null) {
                if (Application.isEditor) {
                    UnityEngine.Object.DestroyImmediate(mesh);
                }
                else {
                    UnityEngine.Object.Destroy(mesh);
                }
            }
        }
        // In a player, Destroy removes objects at the end of the frame; the editor path uses
        // DestroyImmediate because Destroy is not allowed in edit mode. The child mesh objects go
        // with goBlockBase.
        if (!Application.isEditor) {
            UnityEngine.Object.Destroy(goCamera);
            UnityEngine.Object.Destroy(goBlockBase);
            UnityEngine.Object.Destroy(renderTexture);
            UnityEngine.Object.Destroy(goMainLight);
            UnityEngine.Object.Destroy(goAmbientLight);
            return;
        }
        UnityEngine.Object.DestroyImmediate(goCamera);
        UnityEngine.Object.DestroyImmediate(goBlockBase);
        UnityEngine.Object.DestroyImmediate(renderTexture);
        UnityEngine.Object.DestroyImmediate(goMainLight);
        UnityEngine.Object.DestroyImmediate(goAmbientLight);
    }

    public static void UseRenderResultAndSetAlphaChannel(Texture2D _resultTexture, int _w, int _h)
	{
		Rect source = new Rect(0f, 0f, (float)_w, (float)_h);
		// Copies from RenderTexture.active to the texture's lower-left corner and rebuilds its
		// mipmaps; the texture must be at least the given width and height.
		_resultTexture.ReadPixels(source, 0, 0, true);
		Color[] pixels = _resultTexture.GetPixels();

		// A pixel whose RGB equals the background is made fully transparent and any other pixel
		// fully opaque. With a black background, a pure black pixel of the subject also becomes
		// transparent, while (0.01, 0, 0) stays opaque.
		for (int i = 0; i < pixels.Length; i++) {
            if (pixels[i].r != RenderChunkMeshToTexture.colorBackground.r ||
                pixels[i].g != RenderChunkMeshToTexture.colorBackground.g ||
                pixels[i].b != RenderChunkMeshToTexture.colorBackground.b)
            {
                pixels[i].a = 1f;
            }
            else {
                pixels[i].a = 0f;
            }
        }
		_resultTexture.SetPixels(pixels);
        // Apply uploads the changed pixels to the GPU copy of the texture.
        _resultTexture.Apply();
    }

    /// <summary>
    /// The camera reads this colour once when it is constructed, while the alpha test reads the
    /// current value, so changing it later makes them disagree.
    /// </summary>
    public static Color colorBackground = new Color(0f, 0f, 0f, 0.0f);
    MeshFilter[][] meshFilters;
    MeshRenderer[][] meshRenderers;
    MeshCollider[] meshColliders;
    VoxelMesh[] meshes;
    GameObject goCamera;
    GameObject goBlockBase;
    GameObject goMainLight;
    GameObject goAmbientLight;
    int texW;
    int texH;

    /// <summary>
    /// Lower corner of the unit cell where RenderBlock draws its block and aims the camera.
    /// </summary>
    private static Vector3 cubeMin = new Vector3(-0.5f, 1f, -0.5f);

    RenderTexture renderTexture;
    Shader[] origShaders;
}
