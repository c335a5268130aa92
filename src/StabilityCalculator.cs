/*
 * Recomputes block stability after world edits and turns unsupported block groups into falling
 * blocks. BlockRemovedAt and BlockPlacedAt update stability values at once through
 * StabilityParent, then queue positions for a slower check. Blocks already at zero stability go to
 * BreakingFailedCheckStability and are collected by IslandFloodFill, while other affected blocks
 * go to FailedCheckStability and are weighed by DifficultBlockCheck. The UpdatePhysics coroutine
 * started by Init drains both queues between waits of m_physicsTick seconds, within a time budget,
 * and hands each group it finds to the world's AddFallingBlocks. Init must run before the Block
 * methods, since it creates the queues and the StabilityParent; Cleanup stops the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class StabilityCalculator
{
	/// <summary>
	/// Upper bound on how many rings DifficultBlockCheck expands outward from its start block
	/// before giving up without a result.
	/// </summary>
	private const int c_iMaxSecondaries = 20;

	/// <summary>
	/// Seconds the coroutine waits between passes, whether or not chunk stability is enabled.
	/// </summary>
	private float m_physicsTick = 0.1f;

	private WorldBase world;

	private StabilityParent m_physicialParent;

	private bool running;

	private IEnumerator m_physics;

	/// <summary>
	/// IslandFloodFill abandons an island that reaches this many blocks and returns null, so
	/// nothing falls for it.
	/// </summary>
	private int m_maxFloodfillSize = 1000;

	/// <summary>
	/// Cap on FailedCheckStability length; positions offered while the queue is this full are
	/// dropped. The breaking queue has no cap.
	/// </summary>
	private int m_maxIsolationFillSize = 200;

	/// <summary>
	/// Time budget for one coroutine pass, shared by both queues: 10000 microseconds is 10 ms, and
	/// whatever is still queued waits for the next pass.
	/// </summary>
	private int m_microsecondsPerLoop = 10000;

	/// <summary>
	/// Positions to be weighed by DifficultBlockCheck.
	/// </summary>
	private Queue<Vector3i> FailedCheckStability;

	/// <summary>
	/// Positions whose stability is already 0, expanded by IslandFloodFill; drained before
	/// FailedCheckStability in each pass.
	/// </summary>
	private Queue<Vector3i> BreakingFailedCheckStability;

	public StabilityCalculator()
	{
	}

	public void Init(WorldBase _world)
	{
		this.running = true;
		this.world = _world;
		this.m_physicialParent = new StabilityParent(this.world);
		this.FailedCheckStability = new Queue<Vector3i>();
		this.BreakingFailedCheckStability = new Queue<Vector3i>();
		// The iterator is kept so Cleanup can stop this exact coroutine.
		this.m_physics = this.UpdatePhysicsIterator();
		Coroutine coroutine = ThreadManager.StartCoroutine(this.m_physics);
	}

	public void Cleanup()
	{
		this.running = false;
		if (this.m_physics != null)
		{
			ThreadManager.StopCoroutine(this.m_physics);
			this.m_physics = null;
		}
		this.m_physicialParent = null;
	}

	/// <summary>
	/// StabilityParent first zeroes and re-spreads stability around _pos, and only then are the
	/// neighbours read, so their values already reflect the removal. A solid non-liquid neighbour
	/// left at 0 is queued to fall as an island, one at 1 to 14 is queued for the mass check, and
	/// one at 15 is grounded and skipped.
	/// </summary>
	public void BlockRemovedAt(Vector3i _pos)
	{
		this.m_physicialParent.AddBlockRemoved(_pos);
		Vector3i[] allDirections = Vector3i.AllDirections;
		for (int i = 0; i < allDirections.Length; i++)
		{
			Vector3i neighbor = _pos + allDirections[i];
			BlockValue block;
			BlockValue blockValue2;
			if ((block = (blockValue2 = this.world.GetBlock(neighbor))).type != 0 && !Block.list[block.type].blockMaterial.IsLiquid)
			{
				int stability = this.world.GetStability(neighbor);
				if (stability == 0)
				{
					this.BreakingFailedCheckStability.Enqueue(neighbor);
				}
				else if (stability < 15 && this.FailedCheckStability.Count < this.m_maxIsolationFillSize)
				{
					this.FailedCheckStability.Enqueue(neighbor);
				}
			}
		}
	}

	/// <summary>
	/// The placed block itself is queued for the mass check, so a block hung off a weak overhang
	/// can still fall.
	/// </summary>
	public void BlockPlacedAt(Vector3i _pos, bool _bForceFullStabe = false)
	{
		this.m_physicialParent.AddBlockPlaced(_pos, _bForceFullStabe);
		if (this.FailedCheckStability.Count < this.m_maxIsolationFillSize)
		{
			this.FailedCheckStability.Enqueue(_pos);
		}
	}

	/// <summary>
	/// A new value of 0 is handled like a removal at _pos; any other value re-runs placement for
	/// the block above, so its stability is recomputed from the one just changed.
	/// </summary>
	public void BlockSetStabilityAt(Vector3i _pos, byte _newStab)
	{
		this.world.SetStability(_pos.x, _pos.y, _pos.z, _newStab);
		if (_newStab == 0)
		{
			this.BlockRemovedAt(_pos);
		}
		else
		{
			this.BlockPlacedAt(_pos + Vector3i.up, false);
		}
	}

	/// <summary>
	/// Breadth-first search from _start over solid, non-liquid neighbours whose stability is 0 or
	/// less; _start itself is added without checks. Returns every block reached, or null as soon as
	/// the set hits m_maxFloodfillSize.
	/// </summary>
	private List<Vector3i> IslandFloodFill(Vector3i _start)
	{
		List<Vector3i> result;
		using (ProfilerUsingFactory.Profile("StabilityCalculator.IslandFloodFill"))
		{
			HashSet<Vector3i> islandBlocks = new HashSet<Vector3i>();
			Queue<Vector3i> queue = new Queue<Vector3i>();
			queue.Enqueue(_start);
			bool added = islandBlocks.Add(_start);
			while (queue.Any<Vector3i>())
			{
				Vector3i pos = queue.Dequeue();
				Vector3i[] allDirections = Vector3i.AllDirections;
				for (int i = 0; i < allDirections.Length; i++)
				{
					Vector3i neighbor = pos + allDirections[i];
					BlockValue block = this.world.GetBlock(neighbor);
					if (block.type != 0 && !Block.list[block.type].blockMaterial.IsLiquid && !islandBlocks.Contains(neighbor) && this.world.GetStability(neighbor) <= 0)
					{
						if (islandBlocks.Add(neighbor))
						{
							if (islandBlocks.Count >= this.m_maxFloodfillSize)
							{
								return null;
							}
							queue.Enqueue(neighbor);
						}
					}
				}
			}
			result = islandBlocks.Distinct<Vector3i>().ToList<Vector3i>();
		}
		return result;
	}

	/// <summary>
	/// Weighs blocks ring by ring: each pass adds the mass of the current ring to the running total
	/// and recounts support. Grounded (15) neighbours add their force to stableSupport, which
	/// carries into later rings; a grounded or newly reached block directly below adds 100000 for
	/// this ring only, so such a block falls only if the total mass exceeds that. Newly reached
	/// neighbours at stability 2 to 14, or at 1 if they are support blocks, form the next ring.
	/// </summary>
	private List<Vector3i> DifficultBlockCheck(Vector3i _start)
	{
		List<Vector3i> fallingBlocks = null;
		using (ProfilerUsingFactory.Profile("StabilityCalculator.DifficultBlockCheck"))
		{
			HashSet<Vector3i> reachedBlocks = new HashSet<Vector3i>();
			bool added = reachedBlocks.Add(_start);
			HashSet<Vector3i> prevIterationPosSet = reachedBlocks;
			Queue<Vector3i> queue = new Queue<Vector3i>();
			queue.Enqueue(_start);
			Queue<Vector3i> nextQueue = new Queue<Vector3i>();
			int stableSupport = 0;
			int mass = 0;
			for (int i = 0; i < c_iMaxSecondaries; i++)
			{
				int support = stableSupport;
				foreach (Vector3i pos in queue)
				{
					BlockValue block = this.world.GetBlock(pos);
					mass += ((Block.list != null) ? Block.list[block.type].blockMaterial.Mass.Value : 0);
					Vector3i[] allDirectionsShuffled = Vector3i.AllDirectionsShuffled;
					for (int j = 0; j < allDirectionsShuffled.Length; j++)
					{
						Vector3i other = pos + allDirectionsShuffled[j];
						BlockValue otherBlock = this.world.GetBlock(other);
						int stability = this.world.GetStability(other);
						if (stability == 15)
						{
							int forceToOtherBlock = block.GetForceToOtherBlock(otherBlock);
							if (allDirectionsShuffled[j].Equals(Vector3i.down))
							{
								support += 100000;
							}
							else
							{
								support += forceToOtherBlock;
							}
							stableSupport += forceToOtherBlock;
						}
						else if ((stability > 0 && Block.list[otherBlock.type].StabilitySupport) || stability > 1)
						{
							if (reachedBlocks.Add(other))
							{
								nextQueue.Enqueue(other);
								if (allDirectionsShuffled[j].Equals(Vector3i.down))
								{
									support += 100000;
								}
								else
								{
									support += block.GetForceToOtherBlock(this.world.GetBlock(other));
								}
							}
						}
					}
				}
				// The falling set is everything reached except the ring just queued. Example: a
				// lone start block of mass 10 whose only grounded neighbour is beside it with
				// force 5 gets support 5, which is less than 10, so only the start block is
				// returned.
				if (mass > support)
				{
					fallingBlocks = reachedBlocks.Except(nextQueue).ToList<Vector3i>();
					break;
				}
				// No further ring means the group held up; the result stays null, as it also does
				// when all c_iMaxSecondaries rings pass.
				if (!nextQueue.Any<Vector3i>())
				{
					break;
				}
				queue.Clear();
				foreach (Vector3i item in nextQueue)
				{
					queue.Enqueue(item);
				}
				nextQueue.Clear();
			}
		}
		return fallingBlocks;
	}

	private HashSet<Vector3i> increaseRadius(HashSet<Vector3i> _blocksToFallSet)
	{
		HashSet<Vector3i> nextRing = new HashSet<Vector3i>();
		if (!_blocksToFallSet.Any<Vector3i>())
		{
			return nextRing;
		}
		int stability = this.world.GetStability(_blocksToFallSet.First<Vector3i>());
		foreach (Vector3i pos in _blocksToFallSet)
		{
			Vector3i[] allDirectionsShuffled = Vector3i.AllDirectionsShuffled;
			for (int i = 0; i < allDirectionsShuffled.Length; i++)
			{
				Vector3i other = pos + allDirectionsShuffled[i];
				int otherStability = this.world.GetStability(other);
				if (otherStability == stability - 1)
				{
					bool added = nextRing.Add(other);
				}
			}
		}
		return nextRing;
	}

	private int getTotalMass(HashSet<Vector3i> _blocksToFallSet)
	{
		int totalMass = 0;
		if (!_blocksToFallSet.Any<Vector3i>())
		{
			return totalMass;
		}
		HashSet<Vector3i> ring = _blocksToFallSet;
		while (ring.Any<Vector3i>())
		{
			HashSet<Vector3i> nextRing = this.increaseRadius(ring);
			totalMass += this.getTotalMass(nextRing);
			ring = nextRing;
		}
		return totalMass;
	}

	private int getTotalMass(IEnumerable<Vector3i> _blockList)
	{
		return _blockList.Sum(new Func<Vector3i, int>(this.getBlockMass));
	}

	private int getBlockMass(Vector3i _vec)
	{
		return (Block.list == null) ? 0 : Block.list[this.world.GetBlock(_vec).type].blockMaterial.Mass.Value;
	}

	private void SpawnFallingIslands(IList<Vector3i> _fallingBlocks)
	{
		this.world.AddFallingBlocks(_fallingBlocks);
	}

	protected IEnumerator UpdatePhysicsIterator()
	{
		return new UpdatePhysics(this);
	}

	/// <summary>
	/// Iterator that drives the coroutine: state 0 is the first call, 1 means resumed after a wait,
	/// and anything else ends it. Reset is not supported, so Init builds a fresh instance.
	/// </summary>
	public class UpdatePhysics : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal MicroStopwatch stopwatch;

		internal Vector3i first;

		internal List<Vector3i> island;

		internal int state;

		internal object current;

		internal StabilityCalculator calculator;

		public UpdatePhysics(StabilityCalculator _calculator)
		{
			this.calculator = _calculator;
			this.stopwatch = new MicroStopwatch();
		}

		object IEnumerator<object>.Current
		{
			get
			{
				return this.current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return this.current;
			}
		}

		public bool MoveNext()
		{
			uint previousState = (uint)this.state;
			// Set to -1 before any work, so a call after the iterator has ended returns false.
			this.state = -1;
			switch (previousState)
			{
			case 0U:
			case 1U:
				break;
			default:
				return false;
			}
			// With stability disabled the queues are left untouched and the coroutine just keeps
			// waiting.
			if (!GameStats.GetBool(EnumGameStats.ChunkStabilityEnabled))
			{
				this.current = new WaitForSeconds(this.calculator.m_physicsTick);
				this.state = 1;
				return true;
			}
			if (this.calculator.running)
			{
				this.stopwatch.Reset();
				this.stopwatch.Start();
				// Breaking positions are handled first, since those blocks are already known to be
				// unsupported.
				while (this.stopwatch.ElapsedMicroseconds < this.calculator.m_microsecondsPerLoop && this.calculator.BreakingFailedCheckStability.Count > 0 && this.calculator.BreakingFailedCheckStability.Any<Vector3i>())
				{
					this.first = this.calculator.BreakingFailedCheckStability.Dequeue();
					this.island = this.calculator.IslandFloodFill(this.first);
					if (this.island != null)
					{
						this.calculator.SpawnFallingIslands(this.island);
					}
				}
				while (this.stopwatch.ElapsedMicroseconds < this.calculator.m_microsecondsPerLoop && this.calculator.FailedCheckStability.Count > 0 && this.calculator.FailedCheckStability.Any<Vector3i>())
				{
					this.first = this.calculator.FailedCheckStability.Dequeue();
					this.island = this.calculator.DifficultBlockCheck(this.first);
					if (this.island != null)
					{
						this.calculator.SpawnFallingIslands(this.island);
					}
				}
				this.stopwatch.Stop();
				this.current = new WaitForSeconds(this.calculator.m_physicsTick);
				this.state = 1;
				return true;
			}
			// Once Cleanup clears running, the next call ends the coroutine.
			this.state = -1;
			return false;
		}

		public void Dispose()
		{
			this.state = -1;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	public class IsolatedBlock
	{
		public Vector3i position;

		/// <summary>
		/// Only the position is kept; the chunk cluster argument is not stored.
		/// </summary>
		public IsolatedBlock(ChunkCluster _cc, Vector3i _pos)
		{
			this.position = _pos;
		}
	}

	public class FallingBlock
	{
		public Vector3i initialPosition;
	}
}
