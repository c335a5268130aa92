using UnityEngine;

public partial class XUiC_AssembleWindow
{
	/// <summary>
	/// A copy of the item's model to stage in the preview. It is kept in previewObject, which is
	/// destroyed once the render texture system has taken it.
	/// </summary>
	private GameObject GetItemRenderObject()
	{
		GameObject prefab = Resources.Load(itemClass.MeshFile, typeof(GameObject)) as GameObject;
		previewObject = (prefab != null) ? Object.Instantiate(prefab) : new GameObject(itemClass.Name);
		return previewObject;
	}
}
