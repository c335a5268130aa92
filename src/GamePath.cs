// The game's path-finding namespace: AIHordeSpawner (Core.XLML.cs) names it in a using and takes nothing from it yet.
namespace GamePath
{
}
