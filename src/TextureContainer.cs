/*
 * Exposes a public texture array on a game object, with no behaviour.
 */
using UnityEngine;

public class TextureContainer : MonoBehaviour {
    public Texture2D[] textures;
}
