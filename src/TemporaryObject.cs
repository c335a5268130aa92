/*
 * Destroys its object after life seconds. When destroyMaterials is set, a coroutine waits the same
 * time, destroys the materials of every child renderer, then the object itself.
 */
using UnityEngine;
using System.Collections;

public class TemporaryObject : MonoBehaviour
{
    public float life = 2.0f;
    public bool destroyMaterials;
    public bool isDestroyed = false;

    protected void Start()
    {
        if (!destroyMaterials)
        {
            Destroy( gameObject, life );
        }
        else
        {
            StartCoroutine( __DestroyMaterial() );
        }
    }

    IEnumerator __DestroyMaterial()
    {
        yield return new WaitForSeconds( life );

        var renderers = transform.GetComponentsInChildren< Renderer >();
        for (int r = 0; r < renderers.Length; r++)
        {
            // Each renderer's materials array is destroyed one entry at a time before the object
            // goes.
            var materials = renderers[ r ].materials;

            for (int i = 0; i < materials.Length; i++)
            {
                Destroy( materials[ i ] );
            }
        }

        Destroy( gameObject );
    }

    void OnDestroy()
    {
        // Set however the object is destroyed, by either path or by other code.
        isDestroyed = true;
    }
}
