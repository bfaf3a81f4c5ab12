/*
 * A serializable UnityEvent carrying a Player, so it can be wired up in the inspector.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class PlayerEvent : UnityEvent<Player>
{
}
