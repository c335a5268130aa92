/*
 * The settings of one body collider (a <collider> of a body in physics_bodies.xml, which
 * PhysicsBodyLayout keeps as read); a body collider instance hands its configuration out, and no
 * code reads into it.
 */
public class PhysicsBodyColliderConfiguration
{
}
