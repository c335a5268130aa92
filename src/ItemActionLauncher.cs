/*
 * A launcher (bow, rocket launcher): a ranged weapon whose ammo items are its projectiles; each
 * shot is traced like a bullet.
 */
public class ItemActionLauncher : ItemActionRanged
{
}
