/*
 * A buff attachment in place: its descriptor and the object made from the prefab.
 */
using UnityEngine;

public class ActiveMultiBuffAttachment
{
	public MultiBuffPrefabAttachmentDescriptor Descriptor;

	public GameObject Object;

	public ActiveMultiBuffAttachment(MultiBuffPrefabAttachmentDescriptor _descriptor, GameObject _object)
	{
		this.Descriptor = _descriptor;
		this.Object = _object;
	}
}
