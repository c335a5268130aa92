/*
 * Runs one night-horde party: it groups players who are near each other, works out a weighted
 * party difficulty stage and spawns waves of hostile creatures around the members. The first Tick
 * computes the stage and loads the first wave from the stage definition. Every later Tick prunes
 * dead creatures, retargets the rest and advances the wave timer. It then spawns at most one
 * creature, taking members in turn. The wave progress lives in the spawnState struct field, and
 * the list of live creatures is in zombies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIDirectorBloodMoonParty {
    private const float PARTY_JOIN_DISTANCE = 30f;
    /// <summary>
    /// Squared form of the 30-unit join radius, so TryAddPlayer can compare sqrMagnitude without a
    /// square root.
    /// </summary>
    private const float PARTY_JOIN_DISTANCE_SQ = 900f;
    private const float SPAWN_DELAY = 8f;
    private const float SPAWN_ANGLE_VARIANCE = 10f;
    private const float SPAWN_DISTANCE = 50f;
    public const float FERAL_SIGHT_DISTANCE = 100f;
    /// <summary>
    /// Equals 100 squared and is compared against sqrMagnitude in UpdateZombie.
    /// </summary>
    public const float FERAL_SIGHT_DISTANCE_SQ = 10000f;
    private AIDirectorBloodMoonComponent controller;
    /// <summary>
    /// A struct held in a field, so the spawnState.x = ... assignments change this party's state in
    /// place.
    /// </summary>
    private AIDirectorBloodMoonParty.SpawnState spawnState;
    private Vector3 spawnDirection;
    /// <summary>
    /// Round-robin cursor into players; it is reset to 0 whenever it runs past the end of the list.
    /// </summary>
    private int nextPlayerIndex;
    private List<EntityPlayer> players = new List<EntityPlayer>();
    /// <summary>
    /// Ids are only ever added, so a player who logged out still counts as a member for
    /// IsMemberOfParty.
    /// </summary>
    private HashSet<int> memberIds = new HashSet<int>();
    private List<AIDirectorBloodMoonParty.ZombieInfo> zombies = new List<AIDirectorBloodMoonParty.ZombieInfo>();
    /// <summary>
    /// -1 marks the stage as not yet computed. Players who join after the first Tick do not change
    /// it.
    /// </summary>
    private int partyGameStage = -1;
    public AIDirectorBloodMoonParty(EntityPlayer _initialPlayer, AIDirectorBloodMoonComponent _controller, int _day) {
        players.Add(_initialPlayer);
        memberIds.Add(_initialPlayer.entityId);
        _initialPlayer.bloodMoonParty = this;
        controller = _controller;
        // A horizontal vector of length 50 at a random yaw, fixed for the party's lifetime; each
        // spawn only jitters it.
        spawnDirection = Quaternion.AngleAxis(360f * UnityEngine.Random.value, Vector3.up) * Vector3.forward * SPAWN_DISTANCE;
    }
    /// <summary>
    /// Returns true when there is no current wave or its target count has been reached. Otherwise
    /// it returns true only if it spawned a creature or the wave's maxAlive cap was full. Pruning
    /// and timer updates run even when _canSpawn is false.
    /// </summary>
    public bool Tick(World _world, double _dt, bool _canSpawn) {
        if (partyGameStage == -1) {
            CalcPartyGameStage();
        }
        int i = 0;
        // i is not advanced after RemoveAt, so the element that shifts into slot i is checked too.
        while (i < zombies.Count) {
            if (UpdateZombie(zombies[i]) == false) {
                zombies.RemoveAt(i);
                continue;
            }
            i++;
        }
        // The timer runs before spawning, so a finished or expired wave is swapped for the next
        // one within the same Tick.
        UpdateSpawnTimer(_world, _dt);
        bool active = false;
        if (_canSpawn) {
            if (spawnState.spawn == null) {
                return true;
            }
            if (spawnState.spawnedCount >= spawnState.spawnCountTarget) {
                return true;
            }
            if (nextPlayerIndex >= players.Count) {
                nextPlayerIndex = 0;
            }
            if (nextPlayerIndex < players.Count) {
                EntityPlayer player = players[nextPlayerIndex];
                // maxAlive of 0 or less means no cap. A full cap reports activity but keeps the
                // same player next in turn.
                if (spawnState.spawn.maxAlive > 0 && zombies.Count >= spawnState.spawn.maxAlive) {
                    active = true;
                }
                else if (SpawnZombie(_world, player, player.GetPosition(), spawnDirection)) {
                    // The cursor moves on only after a successful spawn, so a failed spawn retries
                    // the same player next Tick.
                    nextPlayerIndex++;
                    active = true;
                }
            }
        }
        return active;
    }
    public void PlayerLoggedOut(EntityPlayer _player) {
        bool removed = players.Remove(_player);
        // Removing a player can leave the cursor past the end, so it is wrapped to 0.
        if (nextPlayerIndex >= players.Count) {
            nextPlayerIndex = 0;
        }
    }
    /// <summary>
    /// Kills every tracked creature that still exists and is alive, then forgets all of them,
    /// including ones already dead.
    /// </summary>
    public void KillPartyZombies() {
        int i = 0;
        while (i < zombies.Count) {
            AIDirectorBloodMoonParty.ZombieInfo zombieInfo = zombies[i];
            if (!(zombieInfo.zombie == null) && !zombieInfo.zombie.IsDead() && !zombieInfo.zombie.IsDespawned && !(zombieInfo.zombie.gameObject == null)) {
                zombieInfo.zombie.Kill(DamageResponse.New(true));
            }
            i++;
        }
        zombies.Clear();
    }
    public bool IsEmpty {
        get {
            return players.Count < 1;
        }
    }
    public bool IsMemberOfParty(int _entityID) {
        return memberIds.Contains(_entityID);
    }
    /// <summary>
    /// Joins the party if the new player is within 30 units of any current member, not just the
    /// first.
    /// </summary>
    public bool TryAddPlayer(EntityPlayer _player) {
        int i = 0;
        while (i < players.Count) {
            EntityPlayer member = players[i];
            if ((member.GetPosition() - _player.GetPosition()).sqrMagnitude <= PARTY_JOIN_DISTANCE_SQ) {
                AddPlayer(_player);
                return true;
            }
            i++;
        }
        return false;
    }
    /// <summary>
    /// Safe to call twice for the same player: both collections are guarded against duplicates.
    /// </summary>
    public void AddPlayer(EntityPlayer _player) {
        if (!memberIds.Contains(_player.entityId)) {
            bool added = memberIds.Add(_player.entityId);
        }
        if (!players.Contains(_player)) {
            players.Add(_player);
        }
        _player.bloodMoonParty = this;
    }
    /// <summary>
    /// Adopts an existing creature; it is retargeted and pruned like spawned ones on the next Tick.
    /// </summary>
    public void TakeoverZombie(EntityEnemy zombie, EntityPlayer target) {
        zombies.Add(new AIDirectorBloodMoonParty.ZombieInfo(zombie, target));
    }
    /// <summary>
    /// A positive forced stage overrides the calculation. Otherwise member stages are sorted
    /// ascending and the lowest five are weighted 1, 0.8, 0.6, 0.4 and 0.2. For example, stages 30,
    /// 10 and 20 sort to 10, 20, 30, giving 10 + 16 + 18 = 44.
    /// </summary>
    private void CalcPartyGameStage() {
        if (GameStageDefinition.ForceGameStage > 0) {
            partyGameStage = GameStageDefinition.ForceGameStage;
        }
        else {
            List<int> stages = new List<int>();
            int i = 0;
            EntityPlayer player;
            while (i < players.Count) {
                player = players[i];
                stages.Add(player.gameStage);
                i++;
            }
            stages.Sort();
            float weightedStage = 0f;
            int j = 0;
            while (j < 5 && j < stages.Count) {
                weightedStage += stages[j] * (1f - j * 0.2f);
                j++;
            }
            partyGameStage = Mathf.FloorToInt(weightedStage);
        }
        Log.Out(string.Concat(new object[]
        {
            A.IT.CC(161754),
            players.Count,
            A.IT.CC(161777),
            partyGameStage
        }));
        Log.Out(A.IT.CC(161858));
        for (int k = 0; k < players.Count; k++) {
            EntityPlayer player = players[k];
            Log.Out(string.Concat(new object[]
            {
                A.IT.CC(161889),
                player.entityId,
                A.IT.CC(161910),
                player.gameStage
            }));
        }
        // The spawn state depends on partyGameStage, so it must be set up after the stage is
        // known.
        InitSpawnState();
    }
    private void InitSpawnState() {
        spawnState.definition = GameStageDefinition.GetGameStage(A.IT.CC(161935));
        if (spawnState.definition != null) {
            spawnState.stage = spawnState.definition.GetStage(partyGameStage);
            if (spawnState.stage != null) {
                SetupSpawn(0);
            }
        }
    }
    /// <summary>
    /// When the stage has no spawn at _index, spawn stays null and Tick stops spawning.
    /// </summary>
    private void SetupSpawn(int _index) {
        spawnState.spawn = spawnState.stage.GetSpawn(_index);
        if (spawnState.spawn != null) {
            spawnState.intervalRemaining = spawnState.spawn.interval;
            // A duration of 0 means no time limit (endTime 0). Otherwise duration is scaled by
            // 1000 world-time units, so duration 5 at worldTime 2000 ends at 7000.
            spawnState.endTime = ((spawnState.spawn.duration <= 0UL) ? 0UL : (controller.Director.World.worldTime + spawnState.spawn.duration * 1000UL));
            spawnState.spawnCountTarget = EntitySpawner.ModifySpawnCountByGameDifficulty(spawnState.spawn.spawnCount);
            spawnState.spawnedCount = 0;
        }
    }
    private void NextSpawn() {
        SetupSpawn(++spawnState.spawnIndex);
    }
    /// <summary>
    /// Moves to the next wave once its end time passes. If the wave has reached its count first, it
    /// waits out the wave's interval before moving on.
    /// </summary>
    private void UpdateSpawnTimer(World _world, double _dt) {
        if (spawnState.spawn != null) {
            bool advance = false;
            if (spawnState.endTime > 0UL && _world.worldTime >= spawnState.endTime) {
                advance = true;
            }
            else if (spawnState.spawnedCount >= spawnState.spawnCountTarget) {
                spawnState.intervalRemaining = spawnState.intervalRemaining - _dt;
                if (spawnState.intervalRemaining <= 0.0) {
                    advance = true;
                }
            }
            if (advance) {
                NextSpawn();
            }
        }
    }
    /// <summary>
    /// Fails without side effects when the global enemy cap is reached, the target is not alive and
    /// spawned, or no ground position is found.
    /// </summary>
    private bool SpawnZombie(World _world, EntityPlayer _target, Vector3 _targetPos, Vector3 _direction) {
        if (GameStats.GetInt(EnumGameStats.EnemyCount) >= GamePrefs.GetInt(EnumGamePrefs.MaxSpawnedZombies)) {
            return false;
        }
        if (_target.IsDead() || !_target.IsSpawned() || _target.entityId == -1) {
            return false;
        }
        // Adds up to ±10 degrees of yaw. _direction is a Vector3 copy, so the party's
        // spawnDirection is not changed.
        _direction = Quaternion.AngleAxis((UnityEngine.Random.value * 2f - 1f) * SPAWN_ANGLE_VARIANCE, Vector3.up) * _direction;
        Vector3 outPos;
        // Searches 30 to 40 units around the point 50 units from the target along the jittered
        // direction.
        if (!_world.GetRandomSpawnPositionMinMaxToPosition(_targetPos + _direction, 30, 40, true, out outPos, false)) {
            return false;
        }
        Log.Out(A.IT.CC(161964) + spawnState.spawn.groupName);
        int entityClassId = EntityGroups.GetRandomFromGroup(spawnState.spawn.groupName);
        EntityEnemy entityEnemy = (EntityEnemy)EntityFactory.CreateEntity(entityClassId, outPos);
        _world.SpawnEntityInWorld(entityEnemy);
        entityEnemy.SetSpawnerSource(EnumSpawnerSource.Dynamic);
        int day = GameUtils.WorldTimeToDays(_world.worldTime);
        int hour = GameUtils.WorldTimeToHours(_world.worldTime);
        int min = GameUtils.WorldTimeToMinutes(_world.worldTime);
        Log.Out(string.Concat(new object[]
        {
            A.IT.CC(162027),
            zombies.Count + 1,
            A.IT.CC(162090),
            _target.entityId,
            A.IT.CC(162121)
        }), new object[]
        {
            day,
            hour,
            min
        });
        entityEnemy.IsHordeZombie = true;
        entityEnemy.isFeral = true;
        entityEnemy.bIsChunkObserver = true;
        AIDirectorBloodMoonParty.ZombieInfo zombieInfo = new AIDirectorBloodMoonParty.ZombieInfo(entityEnemy, _target);
        zombies.Add(zombieInfo);
        // Gives the new creature its attack or investigate order at once instead of waiting for
        // the next Tick.
        UpdateZombie(zombieInfo);
        spawnState.spawnedCount++;
        return true;
    }
    /// <summary>
    /// Skips dead, unspawned and id -1 players; returns null if no member qualifies.
    /// </summary>
    private EntityPlayer FindClosestPlayer(Vector3 _position) {
        float closestDistSq = float.MaxValue;
        EntityPlayer closest = null;
        int i = 0;
        while (i < players.Count) {
            EntityPlayer candidate = players[i];
            if (!candidate.IsDead() && candidate.IsSpawned() && candidate.entityId != -1) {
                float distSq = (_position - candidate.GetPosition()).sqrMagnitude;
                if (distSq < closestDistSq) {
                    closestDistSq = distSq;
                    closest = candidate;
                }
            }
            i++;
        }
        return closest;
    }
    /// <summary>
    /// Returns false when the creature is gone or was killed because no live member is left, and
    /// the caller then drops it. A creature whose target is no longer valid is moved to the nearest
    /// live member.
    /// </summary>
    private bool UpdateZombie(AIDirectorBloodMoonParty.ZombieInfo _info) {
        if (_info.zombie == null || _info.zombie.IsDead() || _info.zombie.IsDespawned || _info.zombie.gameObject == null) {
            return false;
        }
        if (_info.target == null || _info.target.IsDead() || !_info.target.IsSpawned() || _info.target.entityId == -1) {
            _info.target = FindClosestPlayer(_info.zombie.GetPosition());
        }
        if (_info.target != null) {
            // Within 100 units the creature attacks directly; farther away it only moves to
            // investigate the target's current position.
            if ((_info.zombie.GetPosition() - _info.target.GetPosition()).sqrMagnitude <= FERAL_SIGHT_DISTANCE_SQ) {
                _info.zombie.SetAttackTarget(_info.target, 1200);
            }
            else {
                _info.zombie.SetInvestigatePosition(_info.target.GetPosition(), 1200);
            }
        }
        else {
            _info.zombie.Kill(DamageResponse.New(true));
            return false;
        }
        return true;
    }
    /// <summary>
    /// A class rather than a struct, so UpdateZombie's target reassignment is kept in the zombies
    /// list.
    /// </summary>
    private class ZombieInfo {
        public EntityPlayer target;
        public EntityEnemy zombie;
        public ZombieInfo(EntityEnemy _zombie, EntityPlayer _target) {
            zombie = _zombie;
            target = _target;
        }
    }
    /// <summary>
    /// spawnIndex starts at 0 and only grows through NextSpawn; spawnedCount is reset for each
    /// wave.
    /// </summary>
    private struct SpawnState {
        public GameStageDefinition definition;
        public GameStageDefinition.Stage stage;
        public GameStageDefinition.Spawn spawn;
        public int spawnIndex;
        public int spawnedCount;
        public int spawnCountTarget;
        public double intervalRemaining;
        public ulong endTime;
        public bool IsDone(ulong _worldTime) {
            return spawnedCount >= spawn.spawnCount || (endTime > 0 && !(_worldTime < endTime));
        }
    }
}
