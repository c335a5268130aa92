/*
 * Namespaces of the world generation editor that src/ names in using directives; none of their
 * types is used yet, so they are declared empty.
 */
namespace RWG2.Enumerations
{
}

namespace RWG2.Network
{
}

namespace RWG2.PathGenerators.ControlPoints
{
}

namespace RWG2.Rules.Actions
{
}

namespace RWG2.Rules.Behavior
{
}

namespace RWG2.Rules.Selectors
{
}

namespace RWG2.WorldGenerators
{
}
