/*
 * A model's ragdoll as an asset: for each bone, its collider, mass, hit tag and the bone its joint
 * hangs from. AddRagdollComponents puts them on the bones found under a root, kinematic until the
 * ragdoll turns on, with a RagdollWhenHit on each part. Bones are listed parents first.
 */
using System;
using UnityEngine;

public class RagdollAsset : UnityEngine.Object
{
	[Serializable]
	public class BodyPart
	{
		public string BoneName;

		public string ParentBoneName;

		public string Tag;

		public float Radius = 0.1f;

		public float Height = 0.3f;

		public float Mass = 1f;
	}

	public BodyPart[] BodyParts = new BodyPart[0];

	public void AddRagdollComponents(Transform _root)
	{
		foreach (BodyPart part in BodyParts)
		{
			Transform bone = _root.FindInChilds(part.BoneName);
			if (bone == null)
			{
				continue;
			}
			if (!string.IsNullOrEmpty(part.Tag))
			{
				bone.tag = part.Tag;
			}
			CapsuleCollider collider = bone.gameObject.AddComponent<CapsuleCollider>();
			collider.radius = part.Radius;
			collider.height = part.Height;
			Rigidbody body = bone.gameObject.AddComponent<Rigidbody>();
			body.mass = part.Mass;
			body.isKinematic = true;
			Transform parent = string.IsNullOrEmpty(part.ParentBoneName) ? null : _root.FindInChilds(part.ParentBoneName);
			if (parent != null && parent.GetComponent<Rigidbody>() != null)
			{
				bone.gameObject.AddComponent<CharacterJoint>().connectedBody = parent.GetComponent<Rigidbody>();
			}
			bone.gameObject.AddComponent<RagdollWhenHit>();
		}
	}
}
