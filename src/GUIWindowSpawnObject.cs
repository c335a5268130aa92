/*
 * A server-only debug window that places entities, spawn points and entity spawners at the block
 * under the screen center. OnGUI draws option toggles and a grid of buttons, one for each entity
 * class flagged as user-instantiable. Clicking a button casts a ray from the main camera and, on a
 * hit, creates one entity or 25 entities with the chosen spawner source. OnOpen counts the same
 * flagged classes to set the window height, so the grid and the window size depend on the same
 * list.
 */
using UnityEngine;

public class GUIWindowSpawnObject : GUIWindow {
    public static string ID = typeof(GUIWindowSpawnObject).Name;

    private GameManager gameManager;

    /// <summary>
    /// Spawner source index: 0 is dynamic, 1 is static spawner and 2 is biome, matched by the
    /// switch in selEntityInstantiate.
    /// </summary>
    private int selSpawnSource = 0;
    private bool spawnCluster = false;
    private bool spawnInFacingDirection = true;

    /// <summary>
    /// The window starts at zero size, and OnOpen sets the real size once the entity classes can be
    /// counted.
    /// </summary>
    public GUIWindowSpawnObject(GameManager _gm) : base(ID, 0, 0, true) {
        gameManager = _gm;
    }

    public override void OnGUI (bool _inputActive) {
        base.OnGUI(_inputActive);

        int xPos = 10;
        int yPos = 20;
        const int width = 135;
        const int height = 22;

        // Clients get no controls, and GUI.enabled is set back to true here just as at the normal
        // end of the method.
        if (!Steam.Network.IsServer) {
            GUI.enabled = true;
            return;
        }

        spawnInFacingDirection = GUIToggle(new Rect(xPos, yPos, width, height), spawnInFacingDirection, "Spawn In front");

        xPos = 130;
        // These three toggles act as radio buttons: the selected one is drawn checked, and
        // clicking an unchecked one makes it the only selection.
        if (GUIToggle(new Rect(xPos, yPos, 160, height), (selSpawnSource == 0), "Dynamic Spawn (Keep)")) {
            selSpawnSource = 0;
        }
        yPos += 20;
        if (GUIToggle(new Rect(xPos, yPos, 160, height), (selSpawnSource == 1), "Static Spawner (Keep)")) {
            selSpawnSource = 1;
        }
        yPos += 20;
        if (GUIToggle(new Rect(xPos, yPos, 160, height), (selSpawnSource == 2), "Biome Dynamic Spawn")) {
            selSpawnSource = 2;
        }

        xPos = 10;
        spawnCluster = GUIToggle(new Rect(xPos, yPos, 160, height), spawnCluster, "Spawn X20");


        yPos += 30;
        int column = 0, total = 0;
        foreach (int key in EntityClass.list.Keys) {
            var cls = EntityClass.list[key];
            if (cls.bAllowUserInstantiate) {
                if (GUIButton(new Rect(xPos, yPos, width, height), string.Empty + cls.entityClassName)) {
                    selEntityInstantiate(key);
                }
                // There are three buttons per row. The column value is read before it is
                // incremented, so columns 0 and 1 step x by 145 (10, 155, 300). On column 2,
                // column % 3 is 2, so x goes back by 290 to 10 and y moves down 30.
                if (column++ % 3 > 1) {
                    xPos -= 290;
                    yPos += 30;
                } else {
                    xPos += 145;
                }
                total++;
            }
        }
        // A partly filled last row still needs its own 30-pixel line before the bottom buttons.
        // For example, 7 classes leave one button alone on a third row.
        if (total % 3 != 0) {
            yPos += 30;
        }

        xPos = 155;

        if (GUIButton(new Rect(xPos, yPos, width, height), "Place Spawnpoint")) {
            newSpawnPoint();
        }
        yPos += 30;
        if (GUIButton(new Rect(xPos, yPos, width, height), "New EntitySpawner")) {
            newEntitySpawner();
        }
        yPos += 30;
        GUIButton(new Rect(xPos, yPos, width, height), "New HordeComposition");
        yPos += 30;
        GUI.enabled = true;
    }

    private Vector3 getMyRayHit() {
        // Casts from the screen center, nudged 0.1 units forward along the camera view, up to 100
        // units through the voxel world. It returns the hit position, or Vector3.zero when nothing
        // is hit.
        var worldRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0.0f));
        worldRay.origin = worldRay.origin + (Camera.main.transform.forward * 0.1f);
        if (Voxel.Raycast(gameManager.World, worldRay, 100f, 4095, 0.0f)) {
            return Voxel.voxelRayHitInfo.hit.pos;
        }
        return Vector3.zero;
    }

    private void selEntityInstantiate(int _key) {
        var hitPos = getMyRayHit();
        // Vector3.zero is the no-hit value from getMyRayHit, so a hit exactly at the world origin
        // is also skipped, here and in the two placing methods below.
        if (hitPos.Equals(Vector3.zero)) {
            return;
        }

        var loops = 1;
        if (spawnCluster) {
            loops = 25;
        }

        for (int i = 0; i < loops; i++) {
            // Each entity is placed one unit above the hit point. Its yaw is the camera's yaw,
            // turned 180 degrees when spawnInFacingDirection is set, so the entity faces back
            // toward the viewer.
            Entity entity = EntityFactory.CreateEntity(_key, hitPos + Vector3.up, new Vector3(0f, spawnInFacingDirection ? (Camera.main.transform.eulerAngles.y + 180f) : Camera.main.transform.eulerAngles.y, 0f));
            switch (selSpawnSource) {
            case 0:
                entity.SetSpawnerSource(EnumSpawnerSource.Dynamic);
                break;
            case 1:
                entity.SetSpawnerSource(EnumSpawnerSource.StaticSpawner);
                break;
            case 2:
                entity.SetSpawnerSource(EnumSpawnerSource.Biome);
                break;
            }

            setupVehicle(entity);

            gameManager.World.SpawnEntityInWorld(entity);

            if (!spawnCluster) {
                break;
            }
        }
    }

    /// <summary>
    /// Fills in part data only for vehicle entities; null and non-vehicle entities are left
    /// untouched.
    /// </summary>
    private void setupVehicle(Entity _entity) {
        if (_entity == null) {
            return;
        }

        if (_entity is EntityVehicle) {
            ((EntityVehicle)_entity).PopulatePartData();
        }
    }

    private void newSpawnPoint() {
        var hitPos = getMyRayHit();
        if (hitPos.Equals(Vector3.zero)) {
            return;
        }

        // Snaps the hit to its block and registers a spawn point there. The selection box is named
        // after the block position string, and the start-point properties window later parses that
        // name to find the point again.
        var newPos = World.worldToBlockPos(hitPos);
        gameManager.GetSpawnPointList().Add(new SpawnPoint(newPos));
        var box = SelectionBoxManager.Instance.AddSelectionBox(Constants.cNameSpawnPoint, string.Empty + newPos, newPos, Vector3i.one, true);
        SelectionBoxManager.Instance.SetActive(Constants.cNameSpawnPoint, string.Empty + newPos, true);
    }

    private void newEntitySpawner() {
        var hitPos = getMyRayHit();
        if (hitPos.Equals(Vector3.zero)) {
            return;
        }

        var newPos = World.worldToBlockPos(hitPos);
        var chunk = gameManager.World.GetChunkFromWorldPos(newPos);
        // No spawner is created where the world returns no chunk for the block.
        if (chunk == null) {
            return;
        }

        // Uses the default spawner class with a fixed 11x7x11 size. The decorator returns the name
        // of the spawner's selection box, and only a non-null name gets that box activated.
        EntitySpawner spawner = new EntitySpawner(EntitySpawnerClass.DefaultClassName.name, newPos, new Vector3i(11, 7, 11), 11);
        string name = gameManager.GetDynamicEntitySpawnerDecorator().Add(spawner, true);
        if (name != null) {
            SelectionBoxManager.Instance.SetActive(Constants.cNameEntitySpawner, name, true);
        }
    }

    public override void OnOpen() {
        base.OnOpen();

        var visibleEntries = 0;
        foreach (var item in EntityClass.list.Values) {
            if (item.bAllowUserInstantiate) {
                visibleEntries += 1;
            }
        }
        // Pads the count by one before integer division by three. For example, 5 classes become 6,
        // which gives 2 rows and a height of 80 + 60 + 120 = 260.
        if (visibleEntries % 3 != 0) {
            visibleEntries += 1;
        }
        SetSize(450, (80 + (visibleEntries / 3 * 30)) + (120));
    }
}
