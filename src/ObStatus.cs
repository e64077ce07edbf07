/*
 * Marks an object whose state a tutorial manager looks up on its own object
 * (InteractiveTutManager.mStatus); it holds no state of its own.
 */
using UnityEngine;

public class ObStatus : MonoBehaviour
{
}
