/*
 * Keeps spawned particle Transforms on a given position and rotation, and destroys them once they
 * stop. Add registers a Transform and emits a burst. Each Update moves every live entry to the
 * passed pose and destroys entries whose ParticleSystem is gone or no longer alive. It also drops
 * entries marked update-once after their first pass.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystemUpdater
{
    List<TrackedParticle> particles = new List<TrackedParticle>();

    /// <summary>
    /// Registers a particle, updated in the Update method.
    /// </summary>
    /// <param name="_newParticle"></param>
    /// <param name="_bUpdateOnlyOnce">The particle will only be updated in the next Update call.</param>
    public void Add(Transform _newParticle, bool _bUpdateOnlyOnce)
    {
        if (_newParticle == null) { return; }

        // An inactive object is destroyed at once and never tracked.
        if (!_newParticle.gameObject.activeInHierarchy)
        {
            GameObject.Destroy(_newParticle.gameObject);
            return;
        }

        particles.Add(new TrackedParticle(_newParticle, _bUpdateOnlyOnce));
        _newParticle.GetComponent<ParticleSystem>().Emit(10);
    }

    List<TrackedParticle> toRemove = new List<TrackedParticle>();
    public void Update(UnityEngine.Vector3 _pos, UnityEngine.Quaternion _rot)
    {
        // Prepare a list so we can remove finished or unlinked particles
        toRemove.Clear();

        for (int i = particles.Count - 1; i >= 0; i--)
        {
            TrackedParticle particle = particles[i];

            // Unity treats a destroyed Transform as null, so entries destroyed elsewhere are
            // dropped here.
            if (particle.transform == null || particle.transform.GetComponent<ParticleSystem>() == null)
            {
                if (particle.transform != null) { if (particle.transform.gameObject != null) { GameObject.Destroy(particle.transform.gameObject); } }
                toRemove.Add(particle);
                continue;
            }

            if (particle.transform.GetComponent<ParticleSystem>().IsAlive() == false)
            {
                if (particle.transform != null) { if (particle.transform.gameObject != null) { GameObject.Destroy(particle.transform.gameObject); } }
                toRemove.Add(particle);
            }
            else
            {
                // Every live entry gets the same pose, with no per-particle offset.
                particle.transform.position = _pos;
                particle.transform.rotation = _rot;
            }

            // Such an entry leaves the list after this call even when still alive, so it is no
            // longer followed and is not destroyed here.
            if (particle.bUpdateOnlyOnce)
                toRemove.Add(particle);
        }

        // Remove finished or unlinked particles to save memory
        for (int i = 0; i < toRemove.Count; i++)
        {
            var safetycheck = particles.Remove(toRemove[i]);
        }
    }

    struct TrackedParticle
    {
        public Transform transform;
        public bool bUpdateOnlyOnce;
        public TrackedParticle(Transform _transform, bool _bUpdateOnlyOnce)
        {
            transform = _transform;
            bUpdateOnlyOnce = _bUpdateOnlyOnce;
        }

        /// <summary>
        /// List.Remove uses this, so an entry is found by its Transform reference alone.
        /// </summary>
        public override bool Equals(object _other)
        {
            return _other is TrackedParticle && object.ReferenceEquals(((TrackedParticle)_other).transform, transform);
        }

        public override int GetHashCode()
        {
            return transform.GetHashCode();
        }
    }
}
