/*
 * Keeps a list of map blip records made from noises and smells and ages them as time passes. Each
 * record is added with its clock at zero. The caller must call TickBlips each frame with the
 * elapsed seconds. Once a blip's time reaches its ttl, its alpha drops every tick, and at zero its
 * GameObject is destroyed and the record is dropped.
 */
using UnityEngine;
using System.Collections.Generic;


#region Blip Data Objects


public class BlipMapObject
{
	public Vector3 pos;
	public float range;
	public float ttl;
	public float time;
	public float speed;
	public float alpha;
	public float alphaSpeed;
	
	public GameObject go;
	public UISprite sprite;
	
	public string spriteName;
}

#endregion

public class BlipCollection
{
	public List<BlipMapObject> ActiveBlips = new List<BlipMapObject>();
	
	public BlipCollection () {}
	
	public void DisplaySoundBlip (AIDirectorData.Noise noise, Vector3 pos, bool muffled) {
		
		BlipMapObject blip = new BlipMapObject();
		blip.pos 	 = pos;
		blip.range   = noise.range;
		blip.ttl     = noise.ttl;
		// For example, a range of 12 gives a speed of 40 per second.
		blip.speed   = (blip.range / 0.3f); // 0.3 seconds to expand to full range
		blip.alpha 	 = 1f;
		blip.alphaSpeed = 10f;
		blip.spriteName = Options.MapSoundBlipName;
		
		// if muffled, decrease range by muffle factor
		if (muffled) {
			// Speed was already set from the full range, so a factor of 0.5 reaches the smaller
			// range in 0.15 seconds.
			blip.range *= noise.muffledWhenCrouched;
		}
		
		AddBlip(blip);
	}
	
	public void DisplaySmellBlip (Vector3 pos, float radius, float speed, float ttl) {
		
		BlipMapObject blip = new BlipMapObject();
		blip.pos 	 = pos;
		blip.range   = radius;
		blip.ttl     = ttl;
		blip.speed   = speed;
		blip.alpha 	 = 1f;
		blip.alphaSpeed = 2.5f;
		blip.spriteName = Options.MapSmellBlipName;
		
		// A zero or negative speed falls back to 100.
		if (blip.speed <= 0f) {
			blip.speed = 100f;
		}
		
		AddBlip(blip);
	}
	
	void AddBlip (BlipMapObject blip) {
		blip.time = 0f;
		
		ActiveBlips.Add(blip);
	}
	
	public void TickBlips (float dt) {
		
		// Walking backwards lets RemoveAt run without skipping the next blip.
		for (int i = ActiveBlips.Count-1; i >= 0; i--) {
			
			BlipMapObject blip = ActiveBlips[i];
			
			// update time
			blip.time += dt;
			
			// if expired, fadeout
			if (blip.time >= blip.ttl) {
				// An alphaSpeed of 10 fades out in 0.1 seconds, and 2.5 in 0.4 seconds.
				blip.alpha -= blip.alphaSpeed*dt;
				
				// remove and destroy if done fading
				if (blip.alpha <= 0f) {
					if (blip.go != null) {
						GameObject.Destroy(blip.go);
					}
					ActiveBlips.RemoveAt(i);
				}
			}
		}
	}
	
	/// <summary>
	/// This swaps in a new list, so a reference to the old list keeps the old records.
	/// </summary>
	public void ResetBlips () {
		
		// destroy all blip gameobjects
		foreach (BlipMapObject blip in ActiveBlips) {
			if (blip.go != null) {
				GameObject.Destroy(blip.go);
			}
		}
		// empty list
		ActiveBlips = new List<BlipMapObject>();
	}
}
