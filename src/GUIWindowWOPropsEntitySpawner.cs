/*
 * The properties window for the selected entity spawner. OnOpen fills a list with each spawner
 * class that is not flagged dynamic, looks up the selected spawner by its selection-box name and
 * preselects its class. OnGUI then edits that spawner directly: a diameter slider also resizes its
 * selection box, and the class chosen in the list is written back on every frame. Below these it
 * shows read-only values from Day(0) of the chosen class. Nothing is drawn while no spawner has
 * been found.
 */
using UnityEngine;

public class GUIWindowWOPropsEntitySpawner : GUIWindow {
    public static string ID = typeof(GUIWindowWOPropsEntitySpawner).Name;

    GUICompList compES;

    private GUICompList compST;

    private GameManager gameManager;

    private EntitySpawner es;

    public GUIWindowWOPropsEntitySpawner(GameManager _gm) : base(ID, 580, 430, true) {
        gameManager = _gm;
    }

    public override void OnGUI (bool _inputActive) {
        base.OnGUI(_inputActive);
        if (es == null) {
            return;
        }

        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Space(10);
        GUILayout.Label("propWindow_entityspawner");
        GUILayout.EndHorizontal();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Diameter: " + es.triggerDiameter + " Blocks", GUILayout.Width(180f));
        GUILayout.Space(5);

        // The slider runs from 1 to 320 blocks and the cast truncates its value. A change to 20,
        // for a size.y of 7, gives a 20x9x20 box offset by half its size from the spawner
        // position. The box key is the position string, matching how spawners are named when
        // placed.
        var newinput = (int)GUILayout.HorizontalSlider((float)es.triggerDiameter, 1,  320, GUILayout.Width(350f));
        if (newinput != es.triggerDiameter) {
            var size = new Vector3i(newinput, es.size.y + 2, newinput);
            SelectionBoxManager.Instance.SetPositionAndScale(Constants.cNameEntitySpawner, string.Empty + es.position, es.position - size * 0.5f, size);
            es.triggerDiameter = newinput;
        }

        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("propWindow_entityspawner_class", GUILayout.Width(180f));
        GUILayout.Space(5);
        compES.OnGUILayout();
        // The list choice is written back every frame, and each label below looks up
        // EntitySpawnerClass.list with this name.
        es.entitySpawnerClassName = compES.SelectedEntry;
        GUILayout.EndHorizontal();
        GUILayout.Space(10);

        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Radial maskable: " + EntitySpawnerClass.list[es.entitySpawnerClassName].Day(0).bTerritorial);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Bubble Size: " + EntitySpawnerClass.list[es.entitySpawnerClassName].Day(0).territorialRange);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Entity Group: " + EntitySpawnerClass.list[es.entitySpawnerClassName].Day(0).entityGroupName);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Time of day: " + EntitySpawnerClass.list[es.entitySpawnerClassName].Day(0).spawnAtTimeOfDay);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Attack Player immediate: " + EntitySpawnerClass.list[es.entitySpawnerClassName].Day(0).bAttackPlayerImmediately);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Delay between spawns: " + EntitySpawnerClass.list[es.entitySpawnerClassName].Day(0).delayBetweenSpawns);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Max Alive at time: " + EntitySpawnerClass.list[es.entitySpawnerClassName].Day(0).totalAlive);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Delay to next wave: " + EntitySpawnerClass.list[es.entitySpawnerClassName].Day(0).delayToNextWave);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Total spawn per Wave: " + EntitySpawnerClass.list[es.entitySpawnerClassName].Day(0).totalPerWaveMin + "-" + EntitySpawnerClass.list[es.entitySpawnerClassName].Day(0).totalPerWaveMax);
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    public override void OnOpen() {
        // A new list is built on every opening, so the previous list selection is discarded.
        compES = new GUICompList(new Rect(0f, 0f, 350f, 100f));

        foreach (var item in EntitySpawnerClass.list.Keys) {
            if (!EntitySpawnerClass.list[item].bDynamicSpawner) {
                compES.AddLine(item);
            }
        }

        string cat, name;
        if (SelectionBoxManager.Instance.GetSelected(out cat, out name)) {
            // find the entity spawner
            StaticEntitySpawnerDecorator ds = gameManager.GetDynamicEntitySpawnerDecorator();
            // The selection name is the decorator key. If nothing is selected on open, es keeps
            // whatever spawner the previous opening found.
            es = ds.Get(name);
            if (es != null) {
                var found = compES.SelectEntry(es.entitySpawnerClassName);
            }
        }
    }

    public override void OnClose() {
       
    }
}
