/*
 * Quest event callback that passes an entity id and the position of the container.
 */
using UnityEngine;

public delegate void QuestEvent_OpenContainer(int entityId, Vector3i containerLocation);
