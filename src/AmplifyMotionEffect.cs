/*
 * Concrete effect component whose static accessors cast the base instances to this type, so a cast
 * throws InvalidCastException when the base returns another subclass.
 */
using UnityEngine;

[AddComponentMenu( "Image Effects/Amplify Motion" )]
[RequireComponent( typeof( Camera ) )]
public class AmplifyMotionEffect : AmplifyMotionEffectBase
{
	public new static AmplifyMotionEffect FirstInstance { get { return (AmplifyMotionEffect)AmplifyMotionEffectBase.FirstInstance; } }
	public new static AmplifyMotionEffect Instance { get { return (AmplifyMotionEffect)AmplifyMotionEffectBase.Instance; } }
}
