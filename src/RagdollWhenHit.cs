/*
 * Sweeps this part's collider shape along the path it moved since the last check and, on the first
 * hit, disables itself and sends the root entity's model into ragdoll. Start reads the sweep
 * radius and centre from the collider once, OnEnable sets the starting point, and LateUpdate tests
 * the motion against it.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class RagdollWhenHit : RootTransformRefEntity
{
    // Data members.
    private Entity m_Entity = null;
    private SphereCollider m_SphereCollider = null;
    private BoxCollider m_BoxCollider = null;
    private CapsuleCollider m_CapsuleCollider = null;
    private bool m_IsEnabled = false;
    private Vector3 m_PrevPos = new Vector3();
    private Vector3 m_Center = new Vector3();
    private float m_Radius;

    // Properties.
    private Entity m_ThisEntity
    {
        // Looks the entity up on the root transform on first use and caches it; while none is
        // found, the lookup repeats on every access.
        get
        {
            if (m_Entity == null)
            {
                if (RootTransform != null)
                    m_Entity = RootTransform.GetComponent<Entity>();
            }
            return m_Entity;
        }
    }

    // Methods.
    protected override void Start()
    {
        base.Start();

        // A capsule takes priority over a sphere, and a sphere over a box.
        m_CapsuleCollider = this.GetComponent<CapsuleCollider>();
        if (m_CapsuleCollider != null)
        {
            m_Radius = m_CapsuleCollider.radius;
            m_Center = m_CapsuleCollider.center;
            return;
        }

        m_SphereCollider = this.GetComponent<SphereCollider>();
        if (m_SphereCollider != null)
        {
            m_Radius = m_SphereCollider.radius;
            m_Center = m_SphereCollider.center;
            return;
        }

        m_BoxCollider = this.GetComponent<BoxCollider>();
        // The box's largest dimension becomes the sweep radius, so size (1, 2, 0.5) gives a radius
        // of 2.
        m_Radius = Mathf.Max(m_BoxCollider.size[0], m_BoxCollider.size[1], m_BoxCollider.size[2]);
        m_Center = m_BoxCollider.center;
    }

    void OnEnable()
    {
        // Resetting here keeps a re-enabled part from sweeping across ground it passed while
        // disabled.
        m_PrevPos = this.transform.position;
    }

    void LateUpdate()
    {
        // Calculate the moved amount.
        Vector3 moved_amount = this.transform.position - m_PrevPos;
        // Moves under about 0.03 units leave the start point unchanged, so slow motion builds up
        // until it passes the threshold.
        if (moved_amount.sqrMagnitude > 0.001f)
        {
            float distance = moved_amount.magnitude;
            moved_amount.Normalize();

            RaycastHit hit = new RaycastHit();
            // The sweep covers exactly the distance moved, so only contacts along this stretch of
            // path count.
            if (Physics.SphereCast(m_PrevPos + m_Center, m_Radius, moved_amount, out hit, distance, 65536))
            {
                this.enabled = false;       // This script is only needed until it hits something so disable it.
                if (m_ThisEntity != null)
                {
                    DamageResponse dmResponse = DamageResponse.New(false);
                    dmResponse.ImpulseScale = 0.0f;
                    m_ThisEntity.emodel.DoRagdoll(dmResponse);
                }
            }
            else
                // Save this position for the next check.
                m_PrevPos = this.transform.position;
        }
    }
}
