/*
 * Adds decorations to a chunk using the given world and a System.Random; Cleanup is called once
 * decorating is finished.
 */
using System;

public interface IDynamicDecorator
{
	void DecorateChunk(World _world, Chunk _chunk, Random _random);

	void Cleanup();
}
