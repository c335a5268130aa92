// The game's path-finding namespace: AIHordeSpawner names it in a using and takes nothing from it.
namespace GamePath
{
}
