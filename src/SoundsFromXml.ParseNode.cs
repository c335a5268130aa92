/*
 * The elements of sounds.xml, each <sound> into Audio.Manager.audioData:
 *   <sounds> <sound name="keypad_locked"> <clip name="Sounds/keypad_locked" source="Interact" loop="false"/>
 *     <noise range="4" ttl="1" muffled="0.5"/> </sound> </sounds>
 * Nested elements belong to the sound around them.
 */
using System;
using System.Xml;

public partial class SoundsFromXml
{
	/// <summary>
	/// Walks the element children of _element; _group is the sound they belong to, null at the top,
	/// so a &lt;clip&gt; or &lt;noise&gt; there throws while a &lt;sound&gt; may sit at any depth.
	/// </summary>
	private static void ParseNode(Audio.SoundGroup _group, XmlElement _element)
	{
		foreach (XmlNode node in _element.ChildNodes)
		{
			XmlElement child = node as XmlElement;
			if (child == null)
			{
				continue;
			}
			switch (child.Name)
			{
				// A name already in audioData is replaced by the later sound; recursing with the
				// new group attaches the clips and noise inside it to that sound.
				case "sound":
					Audio.SoundGroup group = new Audio.SoundGroup();
					Audio.Manager.audioData[child.GetAttribute("name")] = group;
					SoundsFromXml.ParseNode(group, child);
					break;
				case "clip":
					if (_group == null)
					{
						throw new Exception("<clip> outside of a <sound>");
					}
					Audio.ClipSourceMap map = new Audio.ClipSourceMap();
					map.clipName = child.GetAttribute("name");
					map.audioSourceName = child.GetAttribute("source");
					// Only the exact text "true" loops; "True", "1" or a missing attribute give
					// false.
					map.forceLoop = child.GetAttribute("loop") == "true";
					_group.audioClipMap.Add(map);
					break;
				case "noise":
					if (_group == null)
					{
						throw new Exception("<noise> outside of a <sound>");
					}
					// A second <noise> in the same sound replaces the first; ttl and muffled
					// default to 1 when absent.
					_group.noiseData = new AIDirectorData.Noise();
					_group.noiseData.range = Utils.ParseFloat(child.GetAttribute("range"));
					_group.noiseData.ttl = child.HasAttribute("ttl") ? Utils.ParseFloat(child.GetAttribute("ttl")) : 1f;
					_group.noiseData.muffledWhenCrouched = child.HasAttribute("muffled") ? Utils.ParseFloat(child.GetAttribute("muffled")) : 1f;
					break;
			}
		}
	}
}
