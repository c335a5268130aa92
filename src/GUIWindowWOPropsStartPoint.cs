/*
 * The properties window for the selected spawn point. OnOpen finds the point by parsing the
 * selection-box name as a block position. OnGUI shows its position and edits its heading with a
 * slider, copying the heading to the selected box on every frame.
 */
using UnityEngine;

public class GUIWindowWOPropsStartPoint : GUIWindow {
    public static string ID = typeof(GUIWindowWOPropsStartPoint).Name;

    GUICompList compES;

    private GUICompList compST;

    private GameManager gameManager;

    private SpawnPoint sp;

    public GUIWindowWOPropsStartPoint(GameManager _gm) : base(ID, 580, 150, true) {
        gameManager = _gm;
    }

    /// <summary>
    /// Maps degrees to a compass letter in 90-degree sectors: 45 up to 135 is N, 135 up to 225 is
    /// E, and 225 up to 315 is S. Anything else, including negative values and 315 or more, is W,
    /// so 180 gives E and 10 gives W.
    /// </summary>
    private string heading2direction(float _heading) {
        if (_heading >= 45f && _heading < 135f) {
            return "N";
        }
        if (_heading >= 135f && _heading < 225f) {
            return "E";
        }
        if (_heading >= 225f && _heading < 315f) {
            return "S";
        }
        return "W";
    }

    public override void OnGUI (bool _inputActive) {
        base.OnGUI(_inputActive);
        if (sp == null) {
            return;
        }

        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Space(10);
        GUILayout.Label("Properties selected spawnpoint");
        GUILayout.EndHorizontal();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Position:" + sp.spawnPosition.position, GUILayout.Width(180f));
        GUILayout.EndHorizontal();
        GUILayout.Space(5);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Heading: " + sp.spawnPosition.heading + " facing " + heading2direction(sp.spawnPosition.heading) + " Degree", GUILayout.Width(180f));
        GUILayout.Space(5);
        // The slider value is truncated to whole degrees from 0 to 359 and stored straight into
        // the spawn point.
        sp.spawnPosition.heading = (int)GUILayout.HorizontalSlider(sp.spawnPosition.heading, 0, 359, GUILayout.Width(350f));
        string cat, name;
        if (SelectionBoxManager.Instance.GetSelected(out cat, out name)) {
            SelectionBoxManager.Instance.SetFacingDirection(cat, name, sp.spawnPosition.heading);
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }


    public override void OnOpen() {
        string cat, name;
        if (SelectionBoxManager.Instance.GetSelected(out cat, out name)) {
            sp = gameManager.GetSpawnPointList().Find(Vector3i.Parse(name));
        }
    }

    public override void OnClose() {
       
    }
}
