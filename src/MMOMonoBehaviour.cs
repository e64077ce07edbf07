/*
 * The base of the game's behaviours that use the engine's shortcuts to their own components
 * (animation, rigidbody, camera, collider); the engine's Component already holds them.
 */
using UnityEngine;

public class MMOMonoBehaviour : MonoBehaviour
{
}
